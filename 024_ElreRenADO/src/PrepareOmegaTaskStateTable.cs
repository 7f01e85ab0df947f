/*
 * Supplies a task-state table to the PrepareSqlTables base, with a JSON text column and a unique
 * index on the rule and machine pair.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using ElreRen.Common;
using PelvatraOmega_DATA.ADO;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
    public class PrepareOmegaTaskStateTable
        : PrepareSqlTables
    {
        public PrepareOmegaTaskStateTable(
            string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_TASK_STATE")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaTaskStateTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The unique (RULE, MACHINE) index allows one state row for each rule on each machine.
            // TASK_STATE_JSON and LASTRUNTIME may be NULL.
            return new List<string>() { @"
CREATE TABLE [VALNEVO_OMEGA_TASK_STATE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[RULE] [nvarchar](256) NOT NULL,
	[MACHINE] [nvarchar](256) NOT NULL,
	[LASTRUNTIME] [datetime] NULL,
	[TASK_STATE_JSON] [ntext] NULL
)
",
@"
CREATE UNIQUE INDEX [IX_NAME_15A4ABDA-C820-488D-BE63-88E37797C06F] ON [VALNEVO_OMEGA_TASK_STATE] ([RULE] ASC, [MACHINE] ASC)
"
            }.ToArray();
        }
    }
}
