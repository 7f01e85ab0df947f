/*
 * Creates VALNEVO_OMEGA_REPORT_COLUMN, whose rows each point to a VALNEVO_OMEGA_REPORT row through
 * MOTHER_UUID. The script adds the table, then a cascading foreign key, then enables that key,
 * then indexes MOTHER_UUID. The foreign key statement fails unless VALNEVO_OMEGA_REPORT already
 * exists.
 */
using System.Collections.Generic;
using System.Linq;
using TelroVel.Common;
using TelroVel.Utility;
using PelvatraOmega_DATA.Models;

namespace TelroVel.ADO
{
    public class PrepareOmegaReportColumnTable : PrepareSqlTables
    {
        public PrepareOmegaReportColumnTable(string connectionString)
            : base(connectionString, "dbo", "VALNEVO_OMEGA_REPORT_COLUMN")
        { }

        public override string GetSchemaCheckObjectName()
        { return typeof(OmegaReportColumnTable).Name; }

        /// <summary>
        /// WITH CHECK validates any rows already present against the parent table, and ON DELETE
        /// CASCADE deletes a report's columns together with the report. THRESHOLD_VALUE is NOT
        /// NULL, while THRESHOLD_LESS_THAN may be null.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string>
            {
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_REPORT_COLUMN](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[RANK] [int] NOT NULL,
	[HIDE] [bit] NOT NULL,
	[REMOVE_HTML_TAG] [bit] NOT NULL,
	[COLUMN_FONT_UNDERLINE] [bit] NOT NULL,
	[COLUMN_FONT_ITALIC] [bit] NOT NULL,
	[COLUMN_FONT_COLOR] [nvarchar](256) NULL,
	[COLUMN_HEADER_TEXT] [nvarchar](256) NULL,
	[WIDTH] [float] NULL,
	[COLUMN_DISPLAY_FORMAT] [nvarchar](256) NULL,
	[THRESHOLD_LESS_THAN] [bit] NULL,
	[THRESHOLD_VALUE] [float] NOT NULL
)
",
@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_REPORT_COLUMN] WITH CHECK ADD CONSTRAINT [FK_ARGENTOMEGA_OMEGAREPORTCOLUMN_OMEGAREPORT_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
REFERENCES [dbo].[VALNEVO_OMEGA_REPORT] ([UUID])
ON DELETE CASCADE
",
@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_REPORT_COLUMN] CHECK CONSTRAINT [FK_ARGENTOMEGA_OMEGAREPORTCOLUMN_OMEGAREPORT_MOTHER_UUID]
",
@"
CREATE INDEX [MOTHER_UUID] ON [dbo].[VALNEVO_OMEGA_REPORT_COLUMN] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }
}
