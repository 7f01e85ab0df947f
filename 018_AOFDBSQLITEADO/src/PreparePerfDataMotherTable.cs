/*
 * Defines a table of per-counter performance summaries. GetCreationScript returns the table
 * statement and then an index on MACHINE, which comes after the table it names.
 */
using System.Collections.Generic;
using System.Linq;
using AOF_DB_SQLITE.Common;

using AOF_DATA.Models;
using log4net;

namespace AOF_DB_SQLITE.ADO
{
    public class PreparePerfDataMotherTable : PrepareSqlTables
    {
        public PreparePerfDataMotherTable(string connectionString)
            : base(connectionString, null, "PELVATRA_FORECASTER_PRD_MOTHER")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(PerfDataMotherTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The index on MACHINE is not unique, so many rows may share a machine. MACHINE,
            // OBJECT and COUNTER are required, while the snapshot times, TOTAL and the float
            // statistics may all be null.
            return new List<string>() { @"
CREATE TABLE [PELVATRA_FORECASTER_PRD_MOTHER](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MACHINE] [nvarchar](256) NOT NULL,
	[PORT] [nvarchar](256) NULL,
	[OBJECT] [nvarchar](256) NOT NULL,
	[COUNTER] [nvarchar](256) NOT NULL,
	[INSTANCE] [nvarchar](256) NULL,
	[DATASTORE] [nvarchar](256) NULL,
	[VENDOR] [nvarchar](256) NULL,
	[START_SNAP_TIME_UTC] [datetime] NULL,
	[END_SNAP_TIME_UTC] [datetime] NULL,
	[TOTAL] [int] NULL,
	[AVERVAL] [float] NULL,
	[MAXVAL] [float] NULL,
	[MINVAL] [float] NULL,
	[LASTVAL] [float] NULL
)
", @"
CREATE INDEX [IX_NAME_9DC31F02-E63F-4668-8F5C-A52645ABF0DF] ON [PELVATRA_FORECASTER_PRD_MOTHER] ([MACHINE] ASC)
"}.ToArray();
        }
    }
}
