/*
 * Describes the SQL table that holds named, typed parameter values for compliance rules, and gives
 * the inherited base class the table's creation script and the name to check for existence. The
 * constructor passes the connection string, a null schema and the table name to the base.
 */
using System.Collections.Generic;
using System.Linq;
using SydaLin.Common;

namespace SydaLin.ADO
{
    public class PrepareOmegaSDKRulePSParamTable : PrepareSqlTables
    {
        public PrepareOmegaSDKRulePSParamTable(string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_ARGENTCOMPLIANCEAUTOMATOR_RULE_PS_PARAM")
        { }

        /// <summary>
        /// Returns the Schema Name Object to check for existence
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            // Yields the type's simple name, "OmegaSDKRulePSParamTable", not the SQL table name.
            return typeof(PelvatraDataCommon.OmegaSDKRulePSParamTable).Name;
        }

        /// <summary>
        /// Returns the Sql Create Script used for creation
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // The CREATE TABLE statement comes before the index that names the table, and deleting
            // a parent rule cascades to its parameter rows; string.Format has no placeholders
            // here, so each script is returned unchanged.
            List<string> cmd = new List<string>
            {
                string.Format(@"
CREATE TABLE [VALNEVO_OMEGA_ARGENTCOMPLIANCEAUTOMATOR_RULE_PS_PARAM](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NULL,
	[TYPE] [int] NOT NULL,
	[VALUE] [nvarchar](1024) NULL,

	CONSTRAINT [FK_ARGENTCOMPLIANCEAUTOMATOR_OMEGASDKRULEPSPARAM_OMEGASDKRULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_COMPLIANCE_RULE] ([UUID])
	ON DELETE CASCADE
)
"),

                string.Format(@"
CREATE INDEX [MOTHER_UUID_EBC2FB49-A340-4083-A228-DC68452255EE] ON [VALNEVO_OMEGA_ARGENTCOMPLIANCEAUTOMATOR_RULE_PS_PARAM] ([MOTHER_UUID] ASC)
"),
            };

            return cmd.ToArray();
        }
    }
}
