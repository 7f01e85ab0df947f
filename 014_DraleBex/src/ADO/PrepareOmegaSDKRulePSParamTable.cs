/*
 * Builds the VALNEVO_OMEGA_ORACLE_RULE_PS_PARAM table as a child of VALNEVO_OMEGA_ORACLE_RULE
 * keyed by MOTHER_UUID. It also names the type used for the schema check run through the inherited
 * TestSqlTable.
 */
using System.Collections.Generic;
using System.Linq;
using PelvatraDataCommon;
using DraleBex.Common;

namespace DraleBex.ADO
{
    public class PrepareOmegaSDKRulePSParamTable : PrepareSqlTables
    {
        public PrepareOmegaSDKRulePSParamTable(string connectionString) :
            base(connectionString, null, "VALNEVO_OMEGA_ORACLE_RULE_PS_PARAM")
        {

        }

        public override string GetSchemaCheckObjectName()
        {
            // Gives the bare class name "OmegaSDKRulePSParamTable" from Type.Name.
            return typeof(OmegaSDKRulePSParamTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // Array order matters, since the index needs the table. Rows are removed with their
            // parent rule by ON DELETE CASCADE, and VALUE here allows up to 1024 characters.
            return new List<string>
            {
@"
CREATE TABLE [VALNEVO_OMEGA_ORACLE_RULE_PS_PARAM](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NULL,
	[TYPE] [int] NOT NULL,
	[VALUE] [nvarchar](1024) NULL,

	CONSTRAINT [FK_TORMEZA_OMEGASDKRULEPSPARAM_OMEGASDKRULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_ORACLE_RULE] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_A009FC43-E0D1-48E1-AA70-27482E5E3449] ON [VALNEVO_OMEGA_ORACLE_RULE_PS_PARAM] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }
}
