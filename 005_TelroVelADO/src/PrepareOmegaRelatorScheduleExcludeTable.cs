/*
 * Supplies creation DDL for the relator schedule-exclusion table and names the model type for the
 * schema check. The returned statements create the table, attach a cascading foreign key to
 * VALNEVO_OMEGA_RELATOR, enable that key by name and index MOTHER_UUID. Each statement after the
 * first needs the table to exist already.
 */
using PelvatraOmega_DATA.Models;
using TelroVel.Common;
using System.Collections.Generic;
using System.Linq;

namespace TelroVel.ADO
{
    /// <summary>
    /// Schedule exclusions of a relator. Each row names one VALNEVO_OMEGA_RELATOR record, not a
    /// schedule row.
    /// </summary>
    public class PrepareOmegaRelatorScheduleExcludeTable : PrepareSqlTables
    {
        public PrepareOmegaRelatorScheduleExcludeTable(string connectionString) : base(connectionString,  "dbo",  "VALNEVO_OMEGA_RELATOR_SCHEDULE_EXCLUDE")
        {

        }
        public override string GetSchemaCheckObjectName() => typeof(OmegaRelatorScheduleExcludeTable).Name;


        /// <summary>
        /// The foreign key step needs VALNEVO_OMEGA_RELATOR to exist already.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // START_TIME and END_TIME are text of at most 8 characters, not datetime2 as in the
            // relator alert table. The database therefore does not check that they hold a valid
            // time, and a longer value fails on insert. RANK is required with no default.
            return new List<string> {
    
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_RELATOR_SCHEDULE_EXCLUDE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[CALENDAR] [nvarchar](256) NULL,
	[RANK] [int] NOT NULL,
	[START_TIME] [nvarchar](8) NULL,
	[END_TIME] [nvarchar](8) NULL
)
",


@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_RELATOR_SCHEDULE_EXCLUDE] WITH CHECK ADD CONSTRAINT [FK_ARGENTOMEGA_OMEGARELATORSCHEDULEEXCLUDE_OMEGARELATOR_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
REFERENCES [dbo].[VALNEVO_OMEGA_RELATOR] ([UUID])
ON DELETE CASCADE
",

@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_RELATOR_SCHEDULE_EXCLUDE] CHECK CONSTRAINT [FK_ARGENTOMEGA_OMEGARELATORSCHEDULEEXCLUDE_OMEGARELATOR_MOTHER_UUID]
",


     @"
CREATE INDEX [MOTHER_UUID] ON [dbo].[VALNEVO_OMEGA_RELATOR_SCHEDULE_EXCLUDE] ([MOTHER_UUID] ASC)
"         }.ToArray();
        }
    }
}
