/*
 * Prepares the runtime statistics table through PrepareSqlTables. The constructor names
 * VALNEVO_SIEM_RUNTIME_STAT, the schema check uses the SIEMCompleteRuntimeTable type name, and the
 * script creates the table and then a unique index on machine and date.
 */
using PelvatraSIEM_DATA.Models;
using SolvaTia.Common;
using System.Collections.Generic;
using System.Linq;

namespace SolvaTia.ADO
{
    public class PrepareSIEMCompleteRuntimeTable : PrepareSqlTables
    {
        public PrepareSIEMCompleteRuntimeTable(string connectionString) :
            base(connectionString, null, "VALNEVO_SIEM_RUNTIME_STAT")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(SIEMCompleteRuntimeTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // DATE is datetime, so the unique (MACHINE, DATE) pair allows one row per machine per
            // exact value. Two rows for one machine whose DATE values differ by one second both
            // insert, while repeating an identical value fails.
            return new List<string>(new string[] {
                @"
CREATE TABLE [VALNEVO_SIEM_RUNTIME_STAT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MACHINE] [nvarchar](256) NOT NULL,
	[DATE] [datetime] NOT NULL,
	[EVENT_COUNT] [int] NULL
)
",
                @"
CREATE UNIQUE INDEX [IX_NAME_6DFEC3BC-3465-481C-85C7-DA25CD509B2D] ON [VALNEVO_SIEM_RUNTIME_STAT] ([MACHINE] ASC, [DATE] ASC)
"
            }).ToArray();
        }
    }
}
