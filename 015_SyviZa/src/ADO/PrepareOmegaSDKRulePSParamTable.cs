namespace SyviZa.ADO
{
    using System.Collections.Generic;

    using PelvatraDataCommon;
    using SyviZa.Common;

    /// <summary>
    /// Prepare SQL table for Omega SDK - Rule's Powershell Script Parameter
    /// </summary>
    public class PrepareOmegaSDKRulePSParamTable : PrepareSqlTables
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrepareOmegaSDKRulePSParamTable"/> class.
        /// </summary>
        /// <param name="connectionString">
        /// Connection string
        /// </param>
        public PrepareOmegaSDKRulePSParamTable(string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_MICROSOFT365_RULE_PS_PARAM")
        {
        }

        #region implementation of interface ISQLiteSchemaCheck

        /// <summary>
        /// Get object name used to check SQL Table Schema version.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/> - object name
        /// </returns>
        public override string GetSchemaCheckObjectName()
        {
            // The schema version of this table is checked under the name of the
            // OmegaSDKRulePSParamTable type, so renaming that class changes this value.
            return typeof(OmegaSDKRulePSParamTable).Name;
        }

        /// <summary>
        /// Get table creation script which include column list.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        protected override string[] GetCreationScript()
        {
            // Each parameter row belongs to one rule through MOTHER_UUID, so the rule table must
            // already exist when this script runs. Deleting a rule deletes its parameters, but
            // SQLite applies the cascade only on connections that have foreign keys turned on. The
            // index on MOTHER_UUID serves lookups of a rule's parameters as well as the cascading
            // delete.
            return new List<string>
                   {
                       @"
CREATE TABLE [VALNEVO_OMEGA_MICROSOFT365_RULE_PS_PARAM](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NULL,
	[TYPE] [int] NOT NULL,
	[VALUE] [nvarchar](1024) NULL,

	CONSTRAINT [FK_ARGENTOMEGAFORMICROSOFT365_OMEGASDKRULEPSPARAM_OMEGASDKRULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_MICROSOFT365_RULE] ([UUID])
	ON DELETE CASCADE
)
",
                       @"
CREATE INDEX [MOTHER_UUID_1B150BC5-A86B-4CFA-9A91-E566E0F2DD10] ON [VALNEVO_OMEGA_MICROSOFT365_RULE_PS_PARAM] ([MOTHER_UUID] ASC)
"
                   }.ToArray();
        }

        #endregion
    }
}
