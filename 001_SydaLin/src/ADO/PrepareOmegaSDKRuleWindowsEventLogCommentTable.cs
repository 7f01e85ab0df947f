/*
 * Describes the SQL table that holds comments keyed by event ID for compliance rules, and gives
 * the inherited base class the creation script and the name to check for existence. The
 * constructor passes the connection string, a null schema and the table name, which matches the
 * CREATE TABLE statement.
 */
using System.Collections.Generic;
using System.Linq;
using PelvatraComplianceAutomator_DATA.Models;
using SydaLin.Common;

namespace SydaLin.ADO
{
    public class PrepareOmegaSDKRuleWindowsEventLogCommentTable : PrepareSqlTables
    {
        public PrepareOmegaSDKRuleWindowsEventLogCommentTable(string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_ARGENTCOMPLIANCEAUTOMATOR_RULE_COMMENT")
        { }

        /// <summary>
        /// Returns the Schema Name Object to check for existence
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            // Yields the model type's simple name, "OmegaSDKRuleWindowsEventLogCommentTable",
            // which differs from the SQL table name.
            return typeof(OmegaSDKRuleWindowsEventLogCommentTable).Name;
        }

        /// <summary>
        /// Returns the Sql Create Script used for creation
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // The table statement comes before the index on MOTHER_UUID, which names that table.
            // Rows must reference an existing compliance rule UUID and are deleted along with that
            // rule.
            List<string> cmd = new List<string>
            {
                string.Format(@"
CREATE TABLE [VALNEVO_OMEGA_ARGENTCOMPLIANCEAUTOMATOR_RULE_COMMENT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[EVENT_ID] [nvarchar](256) NULL,
	[COMMENT] [nvarchar](256) NULL,

	CONSTRAINT [FK_ARGENTCOMPLIANCEAUTOMATOR_OMEGASDKRULEWINDOWSEVENTLOGCOMMENT_OMEGASDKRULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_COMPLIANCE_RULE] ([UUID])
	ON DELETE CASCADE
)
"),

                string.Format(@"
CREATE INDEX [MOTHER_UUID_390B5446-6347-4C26-AE3A-B2ECEA806668] ON [VALNEVO_OMEGA_ARGENTCOMPLIANCEAUTOMATOR_RULE_COMMENT] ([MOTHER_UUID] ASC)
"),
            };

            return cmd.ToArray();
        }
    }
}
