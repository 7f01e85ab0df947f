/*
 * Gives the base class the connection string, schema and table name for the relator schedule
 * table, along with its creation DDL. The statements run from CREATE TABLE through a cascading
 * foreign key to VALNEVO_OMEGA_RELATOR and its re-enabling by name, and end with a non-unique
 * index on MOTHER_UUID.
 */
using PelvatraOmega_DATA.Models;
using TelroVel.Common;
using System.Collections.Generic;
using System.Linq;

namespace TelroVel.ADO
{
    /// <summary>
    /// Schedule rows of a relator, removed with their VALNEVO_OMEGA_RELATOR record.
    /// </summary>
    public class PrepareOmegaRelatorScheduleTable : PrepareSqlTables
    {
        public PrepareOmegaRelatorScheduleTable(string connectionString) : base(connectionString,  "dbo",  "VALNEVO_OMEGA_RELATOR_SCHEDULE")
        {

        }
        public override string GetSchemaCheckObjectName() => typeof(OmegaRelatorScheduleTable).Name;


        /// <summary>
        /// Needs VALNEVO_OMEGA_RELATOR to exist before the foreign key step runs.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // REPEAT_EVERY may be NULL while REPEAT_EVERY_UNIT is NOT NULL with no default, so an
            // insert must give a unit even when no interval is set. START_TIME and REPEAT_UNTIL
            // are 8-character text that SQL Server does not validate as times.
            return new List<string> {
    
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_RELATOR_SCHEDULE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[CALENDAR] [nvarchar](256) NULL,
	[RANK] [int] NOT NULL,
	[DYNAMIC] [bit] NOT NULL,
	[START_TIME] [nvarchar](8) NULL,
	[REPEAT_EVERY] [int] NULL,
	[REPEAT_EVERY_UNIT] [int] NOT NULL,
	[REPEAT_UNTIL] [nvarchar](8) NULL
)
",


@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_RELATOR_SCHEDULE] WITH CHECK ADD CONSTRAINT [FK_ARGENTOMEGA_OMEGARELATORSCHEDULE_OMEGARELATOR_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
REFERENCES [dbo].[VALNEVO_OMEGA_RELATOR] ([UUID])
ON DELETE CASCADE
",

@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_RELATOR_SCHEDULE] CHECK CONSTRAINT [FK_ARGENTOMEGA_OMEGARELATORSCHEDULE_OMEGARELATOR_MOTHER_UUID]
",


     @"
CREATE INDEX [MOTHER_UUID] ON [dbo].[VALNEVO_OMEGA_RELATOR_SCHEDULE] ([MOTHER_UUID] ASC)
"         }.ToArray();
        }
    }
}
