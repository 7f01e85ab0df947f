/*
 * Declares VALNEVO_OMEGA_REPORT_NODE, with a NAME and an integer TYPE per row, plus a foreign key
 * on MOTHER_UUID and an index on that column for lookups by report.
 */
using System.Collections.Generic;
using System.Linq;
using TelroVel.Common;
using TelroVel.Utility;
using PelvatraOmega_DATA.Models;

namespace TelroVel.ADO
{
    /// <summary>
    /// Nodes listed for a report. They are tied to VALNEVO_OMEGA_REPORT by MOTHER_UUID and removed
    /// with it by cascade.
    /// </summary>
    public class PrepareOmegaReportNodeTable : PrepareSqlTables
    {
        public PrepareOmegaReportNodeTable(string connectionString)
            : base(connectionString, "dbo", "VALNEVO_OMEGA_REPORT_NODE")
        { }

        public override string GetSchemaCheckObjectName()
        { return typeof(OmegaReportNodeTable).Name; }

        /// <summary>
        /// SQL Server scopes index names per table, so reusing the index name MOTHER_UUID across
        /// several child tables does not clash. Running these statements a second time fails at
        /// CREATE TABLE because the table already exists.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string>
            {
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_REPORT_NODE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[TYPE] [int] NOT NULL
)
",
@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_REPORT_NODE] WITH CHECK ADD CONSTRAINT [FK_ARGENTOMEGA_OMEGAREPORTNODE_OMEGAREPORT_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
REFERENCES [dbo].[VALNEVO_OMEGA_REPORT] ([UUID])
ON DELETE CASCADE
",
@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_REPORT_NODE] CHECK CONSTRAINT [FK_ARGENTOMEGA_OMEGAREPORTNODE_OMEGAREPORT_MOTHER_UUID]
",
@"
CREATE INDEX [MOTHER_UUID] ON [dbo].[VALNEVO_OMEGA_REPORT_NODE] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }
}
