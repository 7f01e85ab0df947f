/*
 * Defines the table for excessive audit-failure events and hands it to the PrepareSqlTables base,
 * together with the model type name used for its schema check. Unlike the agent table, it has no
 * create/modify audit columns.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using ElreRen.Common;
using PelvatraOmega_DATA.ADO;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
    public class PrepareOmegaExcessiveAuditFailureTable
        : PrepareSqlTables
    {
        public PrepareOmegaExcessiveAuditFailureTable(
            string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_EXCESSIVE_AUDIT_FAILURE")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaExcessiveAuditFailureTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The index is not unique, so several rows may share a MACHINE, EVENT_ID and
            // EVENT_DATE_UTC. Its column order serves lookups by MACHINE alone, by MACHINE and
            // EVENT_ID, or by all three.
            return new List<string>() { @"
CREATE TABLE [VALNEVO_OMEGA_EXCESSIVE_AUDIT_FAILURE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MACHINE] [nvarchar](256) NOT NULL,
	[EVENT_ID] [int] NOT NULL,
	[EVENT_DATE_UTC] [datetime] NOT NULL,
	[EVENT_SOURCE] [nvarchar](256) NULL,
	[EVENT_CATEGORY] [nvarchar](256) NULL,
	[MESSAGE] [ntext] NULL,
	[COMPARE] [ntext] NULL,
	[TOTAL] [int] NOT NULL,
	[FIRST_EVENT_TIME_UTC] [datetime] NOT NULL,
	[LAST_EVENT_TIME_UTC] [datetime] NOT NULL
)
",
@"
CREATE INDEX [IX_NAME_3140D1E1-9B1B-4003-A16D-A42D6F30A6D0] ON [VALNEVO_OMEGA_EXCESSIVE_AUDIT_FAILURE] ([MACHINE] ASC, [EVENT_ID] ASC, [EVENT_DATE_UTC] ASC)
"
            }.ToArray();
        }
    }
}
