/*
 * Creates the per-report counter selection table. Object and counter names are required and the
 * instance is optional, alongside flags and integers such as USE_REGEX, EXCLUDED, SCALE and
 * THRESHOLD. The class and foreign key names say Perf, while the table itself is
 * VALNEVO_OMEGA_REPORT_PERF_OBJECT.
 */
using System.Collections.Generic;
using System.Linq;
using TelroVel.Common;
using TelroVel.Utility;
using PelvatraOmega_DATA.Models;

namespace TelroVel.ADO
{
    /// <summary>
    /// Performance counters chosen for a report, stored in VALNEVO_OMEGA_REPORT_PERF_OBJECT.
    /// </summary>
    public class PrepareOmegaReportPerfTable : PrepareSqlTables
    {
        public PrepareOmegaReportPerfTable(string connectionString)
            : base(connectionString, "dbo", "VALNEVO_OMEGA_REPORT_PERF_OBJECT")
        { }

        public override string GetSchemaCheckObjectName()
        { return typeof(OmegaReportPerfTable).Name; }

        /// <summary>
        /// As with the other child tables, the foreign key to VALNEVO_OMEGA_REPORT cascades
        /// deletes, is checked against existing rows when added, and needs the report table to
        /// exist. The MOTHER_UUID index comes after it.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string>
            {
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_REPORT_PERF_OBJECT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[PERF_OBJECT] [nvarchar](256) NOT NULL,
	[PERF_COUNTER] [nvarchar](256) NOT NULL,
	[PERF_INSTANCE] [nvarchar](256) NULL,
	[USE_REGEX] [bit] NOT NULL,
	[EXCLUDED] [bit] NOT NULL,
	[SCALE] [int] NULL,
	[THRESHOLD] [int] NULL,
	[FILTER_UPPER] [bit] NULL,
	[FILTER_VALUE] [int] NULL
)
",
@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_REPORT_PERF_OBJECT] WITH CHECK ADD CONSTRAINT [FK_ARGENTOMEGA_OMEGAREPORTPERF_OMEGAREPORT_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
REFERENCES [dbo].[VALNEVO_OMEGA_REPORT] ([UUID])
ON DELETE CASCADE
",
@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_REPORT_PERF_OBJECT] CHECK CONSTRAINT [FK_ARGENTOMEGA_OMEGAREPORTPERF_OMEGAREPORT_MOTHER_UUID]
",
@"
CREATE INDEX [MOTHER_UUID] ON [dbo].[VALNEVO_OMEGA_REPORT_PERF_OBJECT] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }
}
