/*
 * Sets up VALNEVO_OMEGA_REPORT_GROUP_ITEM, the member rows of a report group. Each row is keyed
 * back to VALNEVO_OMEGA_REPORT_GROUP by MOTHER_UUID, with cascading delete and an index on that
 * column.
 */
using System.Collections.Generic;
using System.Linq;
using TelroVel.Common;
using TelroVel.Utility;
using PelvatraOmega_DATA.Models;

namespace TelroVel.ADO
{
    public class PrepareOmegaReportGroupItemTable : PrepareSqlTables
    {
        public PrepareOmegaReportGroupItemTable(string connectionString)
            : base(connectionString, "dbo", "VALNEVO_OMEGA_REPORT_GROUP_ITEM")
        { }

        public override string GetSchemaCheckObjectName()
        { return typeof(OmegaReportGroupItemTable).Name; }

        /// <summary>
        /// The four statements depend on their order: the table first, then the constraint, then
        /// CHECK CONSTRAINT to keep it enabled, then the index. NAME and RANK have no unique index,
        /// so one group may hold repeated names or ranks.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string>
            {
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_REPORT_GROUP_ITEM](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[RANK] [int] NOT NULL
)
",
@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_REPORT_GROUP_ITEM] WITH CHECK ADD CONSTRAINT [FK_ARGENTOMEGA_OMEGAREPORTGROUPITEM_OMEGAREPORTGROUP_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
REFERENCES [dbo].[VALNEVO_OMEGA_REPORT_GROUP] ([UUID])
ON DELETE CASCADE
",
@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_REPORT_GROUP_ITEM] CHECK CONSTRAINT [FK_ARGENTOMEGA_OMEGAREPORTGROUPITEM_OMEGAREPORTGROUP_MOTHER_UUID]
",
@"
CREATE INDEX [MOTHER_UUID] ON [dbo].[VALNEVO_OMEGA_REPORT_GROUP_ITEM] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }
}
