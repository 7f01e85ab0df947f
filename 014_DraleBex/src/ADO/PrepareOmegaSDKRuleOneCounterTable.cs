/*
 * Supplies the SQL that creates the VALNEVO_OMEGA_ORACLE_RULE_ONE_COUNTER table, whose rows hang
 * off VALNEVO_OMEGA_ORACLE_RULE through MOTHER_UUID, and the type name used to check its schema.
 * The inherited TestSqlTable uses both, first through CreateTable and then through
 * CheckTableStructure.
 */
using System.Collections.Generic;
using System.Linq;
using PelvatraDataCommon;
using DraleBex.Common;

namespace DraleBex.ADO
{
    public class PrepareOmegaSDKRuleOneCounterTable : PrepareSqlTables
    {
        /// <summary>
        /// Passes no schema, only the fixed table name, to the base class.
        /// </summary>
        public PrepareOmegaSDKRuleOneCounterTable(string connectionString) :
            base(connectionString, null, "VALNEVO_OMEGA_ORACLE_RULE_ONE_COUNTER")
        {

        }

        public override string GetSchemaCheckObjectName()
        {
            // Type.Name yields the bare class name, "OmegaSDKRuleOneCounterTable", with no
            // namespace.
            return typeof(OmegaSDKRuleOneCounterTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // CREATE TABLE stays first because the index statement after it needs the table. The
            // foreign key needs VALNEVO_OMEGA_ORACLE_RULE to exist already, and ON DELETE CASCADE
            // removes counter rows when their parent rule row is deleted.
            return new List<string>
            {
@"
CREATE TABLE [VALNEVO_OMEGA_ORACLE_RULE_ONE_COUNTER](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[RANK] [int] NOT NULL,
	[SUBRULE_TYPE] [int] NOT NULL,
	[FORMULA] [ntext] NULL,
	[PERF_OBJECT] [nvarchar](256) NULL,
	[PERF_COUNTER] [nvarchar](256) NULL,
	[PERF_INSTANCE_INCLUDE] [bit] NOT NULL,
	[PERF_INSTANCE] [nvarchar](256) NULL,
	[INSTANCE_USE_REGEXP] [bit] NOT NULL,
	[ALGORITHM] [int] NOT NULL,
	[CALCULATION] [int] NOT NULL,
	[DELTA_INTERVAL] [int] NULL,
	[SCALE] [int] NULL,
	[COMPARE] [int] NOT NULL,
	[VALUE_1] [int] NULL,
	[VALUE_2] [int] NULL,
	[VAR_NAME] [nvarchar](256) NULL,

	CONSTRAINT [FK_TORMEZA_OMEGASDKRULEONECOUNTER_OMEGASDKRULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_ORACLE_RULE] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_04771A24-7CBD-455C-B47A-AB58119D6040] ON [VALNEVO_OMEGA_ORACLE_RULE_ONE_COUNTER] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }
}
