/*
 * Gives the PrepareSqlTables base the exec-job table, whose MOTHER_UUID is a foreign key into
 * VALNEVO_OMEGA_JOBWATERMARK. The watermark table must therefore exist before this script runs.
 * The four statements build the table first and then three non-unique indexes on it.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using ElreRen.Common;
using PelvatraOmega_DATA.ADO;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
    public class PrepareOmegaExecJobTable
        : PrepareSqlTables
    {
        public PrepareOmegaExecJobTable(
            string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_EXECJOBS")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaExecJobTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // Wherever the database enforces foreign keys, each row needs an existing watermark
            // UUID, and ON DELETE CASCADE removes a watermark's exec jobs when that watermark is
            // deleted. The separate indexes on MOTHER_UUID, EXECUTETIME and TASKSTATUS each serve
            // lookups on one column.
            return new List<string>() { @"
CREATE TABLE [VALNEVO_OMEGA_EXECJOBS](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[SUBMITTER] [nvarchar](256) NULL,
	[TE] [nvarchar](256) NULL,
	[EXECUTOR] [nvarchar](256) NULL,
	[POOL_ID] [int] NULL,
	[EXECUTETIME] [datetime] NULL,
	[TASKSTATUS] [int] NULL,
	[ADHOC] [int] NOT NULL,
	[JOB_NUMBER] [int] NULL,
	[WATERFALL] [bit] NULL,

	CONSTRAINT [FK_ARGENTOMEGA_OMEGAEXECJOB_OMEGAJOBWATERMARK_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_JOBWATERMARK] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_C17FAB5F-DFB0-41C7-8870-50781A6786D3] ON [VALNEVO_OMEGA_EXECJOBS] ([MOTHER_UUID] ASC)
",
@"
CREATE INDEX [IX_EXECUTETIME_1269FCF7-3644-48EF-BB59-75D03FB9B6C3] ON [VALNEVO_OMEGA_EXECJOBS] ([EXECUTETIME] ASC)
",
@"
CREATE INDEX [IX_TASKSTATUS_FF3019A3-296E-41FE-8B47-075BFFC8E52F] ON [VALNEVO_OMEGA_EXECJOBS] ([TASKSTATUS] ASC)
"
            }.ToArray();
        }
    }
}
