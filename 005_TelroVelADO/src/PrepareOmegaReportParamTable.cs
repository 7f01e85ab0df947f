/*
 * Writes the four-statement script for VALNEVO_OMEGA_REPORT_PARAM. Its rows are name/value pairs
 * with an optional display name and a TYPE of up to 16 characters, constrained to their report and
 * indexed on MOTHER_UUID.
 */
using System.Collections.Generic;
using System.Linq;
using TelroVel.Common;
using TelroVel.Utility;
using PelvatraOmega_DATA.Models;

namespace TelroVel.ADO
{
    /// <summary>
    /// Parameters of a report. Each row belongs to one VALNEVO_OMEGA_REPORT row through
    /// MOTHER_UUID.
    /// </summary>
    public class PrepareOmegaReportParamTable : PrepareSqlTables
    {
        public PrepareOmegaReportParamTable(string connectionString)
            : base(connectionString, "dbo", "VALNEVO_OMEGA_REPORT_PARAM")
        { }

        public override string GetSchemaCheckObjectName()
        { return typeof(OmegaReportParamTable).Name; }

        /// <summary>
        /// Because of ON DELETE CASCADE, deleting a report removes its parameters too. Once the
        /// constraint is in place, inserting a parameter whose MOTHER_UUID matches no report fails.
        /// VALUE is nvarchar(max), so values have no length limit.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string>
            {
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_REPORT_PARAM](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[DISPLAY_NAME] [nvarchar](256) NULL,
	[TYPE] [nvarchar](16) NULL,
	[VALUE] [nvarchar](max) NULL
)
",
@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_REPORT_PARAM] WITH CHECK ADD CONSTRAINT [FK_ARGENTOMEGA_OMEGAREPORTPARAM_OMEGAREPORT_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
REFERENCES [dbo].[VALNEVO_OMEGA_REPORT] ([UUID])
ON DELETE CASCADE
",
@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_REPORT_PARAM] CHECK CONSTRAINT [FK_ARGENTOMEGA_OMEGAREPORTPARAM_OMEGAREPORT_MOTHER_UUID]
",
@"
CREATE INDEX [MOTHER_UUID] ON [dbo].[VALNEVO_OMEGA_REPORT_PARAM] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }
}
