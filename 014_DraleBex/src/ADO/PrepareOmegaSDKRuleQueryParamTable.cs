/*
 * Defines the creation SQL for VALNEVO_OMEGA_ORACLE_RULE_QUERY_PARAM, whose rows belong to a
 * VALNEVO_OMEGA_ORACLE_RULE row through MOTHER_UUID. It also provides the type name used by the
 * schema check in the shared base class.
 */
using System.Collections.Generic;
using System.Linq;
using TormeZa_DATA.Models;
using DraleBex.Common;

namespace DraleBex.ADO
{
    public class PrepareOmegaSDKRuleQueryParamTable : PrepareSqlTables
    {
        public PrepareOmegaSDKRuleQueryParamTable(string connectionString) :
            base(connectionString, null, "VALNEVO_OMEGA_ORACLE_RULE_QUERY_PARAM")
        {

        }

        public override string GetSchemaCheckObjectName()
        {
            // Type.Name gives "OmegaSDKRuleQueryParamTable", without its namespace.
            return typeof(OmegaSDKRuleQueryParamTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // CREATE TABLE precedes the index that depends on it. Compared with the PS parameter
            // table, this one adds a required DIRECTION column and limits VALUE to 256 characters,
            // and a cascade deletes these rows with their parent rule.
            return new List<string>
            {
@"
CREATE TABLE [VALNEVO_OMEGA_ORACLE_RULE_QUERY_PARAM](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NULL,
	[TYPE] [int] NOT NULL,
	[VALUE] [nvarchar](256) NULL,
	[DIRECTION] [int] NOT NULL,

	CONSTRAINT [FK_TORMEZA_OMEGASDKRULEQUERYPARAM_OMEGASDKRULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_ORACLE_RULE] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_50C791AD-C65D-4597-8C69-C7B48D849252] ON [VALNEVO_OMEGA_ORACLE_RULE_QUERY_PARAM] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }
}
