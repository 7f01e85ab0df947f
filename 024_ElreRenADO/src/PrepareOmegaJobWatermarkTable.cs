/*
 * Supplies the job-watermark table to the PrepareSqlTables base. VALNEVO_OMEGA_EXECJOBS references
 * this table's UUID, so it has to be created before that one. The script builds the table, then a
 * unique index and a plain index.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using ElreRen.Common;
using PelvatraOmega_DATA.ADO;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
    public class PrepareOmegaJobWatermarkTable
        : PrepareSqlTables
    {
        public PrepareOmegaJobWatermarkTable(
            string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_JOBWATERMARK")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaJobWatermarkTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The unique (RELATOR, MACHINE) index lets one relator appear on machines A and B, but
            // a second row for the same relator on machine A is rejected. TASKSTATUS has its own
            // non-unique index.
            return new List<string>() { @"
CREATE TABLE [VALNEVO_OMEGA_JOBWATERMARK](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[RELATOR] [nvarchar](256) NOT NULL,
	[MACHINE] [nvarchar](256) NOT NULL,
	[SUBMITTER] [nvarchar](256) NULL,
	[TE] [nvarchar](256) NULL,
	[EXECUTOR] [nvarchar](256) NULL,
	[TASKSTATUS] [int] NULL,
	[LASTRUNTIME] [datetime] NULL,
	[NEXTRUNTIME] [datetime] NULL,
	[TASKSTATE] [int] NOT NULL,
	[MACHINES_OF_WORKFLOW] [ntext] NULL
)
",
@"
CREATE UNIQUE INDEX [IX_NAME_6508AE40-20BE-4970-ACEB-83FBCE68337A] ON [VALNEVO_OMEGA_JOBWATERMARK] ([RELATOR] ASC, [MACHINE] ASC)
",
@"
CREATE INDEX [IX_TASKSTATUS_4097D5B1-4BC8-4370-B7F2-FDD86D2C2583] ON [VALNEVO_OMEGA_JOBWATERMARK] ([TASKSTATUS] ASC)
"
            }.ToArray();
        }
    }
}
