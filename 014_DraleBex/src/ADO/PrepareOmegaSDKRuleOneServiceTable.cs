/*
 * Supplies the creation SQL for VALNEVO_OMEGA_ORACLE_RULE_ONE_SERVICE, a child table of
 * VALNEVO_OMEGA_ORACLE_RULE joined on MOTHER_UUID. It also supplies the type name that the
 * inherited schema check compares against.
 */
using System.Collections.Generic;
using System.Linq;
using PelvatraDataCommon;
using DraleBex.Common;

namespace DraleBex.ADO
{
    public class PrepareOmegaSDKRuleOneServiceTable : PrepareSqlTables
    {
        public PrepareOmegaSDKRuleOneServiceTable(string connectionString) :
            base(connectionString, null, "VALNEVO_OMEGA_ORACLE_RULE_ONE_SERVICE")
        {

        }

        public override string GetSchemaCheckObjectName()
        {
            // Returns the simple name "OmegaSDKRuleOneServiceTable", without its namespace.
            return typeof(OmegaSDKRuleOneServiceTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The table is created before its MOTHER_UUID index. The cascade on the foreign key
            // deletes service rows along with their parent rule, and the index speeds lookups by
            // parent.
            return new List<string>
            {
@"
CREATE TABLE [VALNEVO_OMEGA_ORACLE_RULE_ONE_SERVICE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[DISPLAY_NAME] [nvarchar](256) NULL,
	[SERVICE_NAME] [nvarchar](256) NULL,
	[USE_REGEXP] [bit] NOT NULL,
	[USE_MACRO] [bit] NOT NULL,

	CONSTRAINT [FK_TORMEZA_OMEGASDKRULEONESERVICE_OMEGASDKRULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_ORACLE_RULE] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_E1A08FCD-795C-4DFE-9F67-534DC5CB4D6D] ON [VALNEVO_OMEGA_ORACLE_RULE_ONE_SERVICE] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }
}
