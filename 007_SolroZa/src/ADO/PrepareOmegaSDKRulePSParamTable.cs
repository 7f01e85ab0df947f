using System.Collections.Generic;

namespace SolroZa.ADO
{
    /// <summary>
    /// Creates the table of script parameters. Each row belongs to one parent rule through
    /// MOTHER_UUID, and deleting the rule cascades to its parameters. The parent rule table must
    /// already exist for the foreign key to be created.
    /// </summary>
    public class PrepareOmegaSDKRulePSParamTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// Initializes the preparation of the script parameter table
        /// </summary>
        /// <param name="connectionString">Connection String</param>
        public PrepareOmegaSDKRulePSParamTable(string connectionString) :
            base(connectionString, null, "VALNEVO_OMEGA_SQLSERVER_RULE_PS_PARAM")
        {
        }

        /// <summary>
        /// Name of the object used for the schema check
        /// </summary>
        public override string GetSchemaCheckObjectName() => typeof(PelvatraDataCommon.OmegaSDKRulePSParamTable).Name;

        /// <summary>
        /// Return the array of string with SQL Scripts for constructing the tables
        /// </summary>
        /// <returns>Array of string with scripts</returns>
        protected override string[] GetCreationScript() => new List<string>()
        {
            @"
CREATE TABLE [VALNEVO_OMEGA_SQLSERVER_RULE_PS_PARAM](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NULL,
	[TYPE] [int] NOT NULL,
	[VALUE] [nvarchar](1024) NULL,

	CONSTRAINT [FK_ARGENTOMEGAFORSQLSERVER_OMEGASDKRULEPSPARAM_OMEGASDKRULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_SQLSERVER_RULE] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_324EA6E4-249D-469D-9EB8-731AFA2A8282] ON [VALNEVO_OMEGA_SQLSERVER_RULE_PS_PARAM] ([MOTHER_UUID] ASC)
"
        }.ToArray();
    }
}
