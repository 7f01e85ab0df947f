/*
 * Hands the PrepareSqlTables base a per-rule execution statistics table named
 * VALNEVO_OMEGA_BAD_RULE_STAT, with a unique four-column index built after the table.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using ElreRen.Common;
using PelvatraOmega_DATA.ADO;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
    public class PrepareOmegaRuleExecutionTable
        : PrepareSqlTables
    {
        public PrepareOmegaRuleExecutionTable(
            string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_BAD_RULE_STAT")
        { }

        public override string GetSchemaCheckObjectName()
        {
            // The value returned, "OmegaRuleExecutionTable", differs in wording from the SQL table
            // name VALNEVO_OMEGA_BAD_RULE_STAT.
            return typeof(OmegaRuleExecutionTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The unique index allows one row per MACHINE, VENDOR, RULE and DATE. Rows for the
            // same rule on two different dates are allowed, but two rows on the same date are
            // rejected.
            return new List<string>() { @"
CREATE TABLE [VALNEVO_OMEGA_BAD_RULE_STAT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MACHINE] [nvarchar](256) NOT NULL,
	[VENDOR] [nvarchar](256) NOT NULL,
	[RULE] [nvarchar](256) NULL,
	[DATE] [datetime] NOT NULL,
	[FAILURE] [int] NULL,
	[LAST_SUCCESS_TIME_UTC] [datetime] NULL,
	[LAST_FAILURE_TIME_UTC] [datetime] NULL,
	[FINA_ENGINE] [nvarchar](256) NULL,
	[FINA_REASON] [ntext] NULL
)
",
@"
CREATE UNIQUE INDEX [IX_NAME_C32CE562-19D7-4682-85E8-FA4B043F8A13] ON [VALNEVO_OMEGA_BAD_RULE_STAT] ([MACHINE] ASC, [VENDOR] ASC, [RULE] ASC, [DATE] ASC)
"
            }.ToArray();
        }
    }
}
