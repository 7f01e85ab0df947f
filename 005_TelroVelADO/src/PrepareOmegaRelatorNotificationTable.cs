/*
 * Builds the creation script for the relator resolution-notice child table and gives its
 * connection string, schema and table name to the base class. The statements create the table, add
 * a foreign key to VALNEVO_OMEGA_RELATOR so that deleting a parent also deletes these rows, enable
 * that key by name, and index MOTHER_UUID.
 */
using PelvatraOmega_DATA.Models;
using TelroVel.Common;
using System.Collections.Generic;
using System.Linq;

namespace TelroVel.ADO
{
    /// <summary>
    /// Resolution notices of a relator. The table is VALNEVO_OMEGA_RELATOR_RESOLUTE_NOTIFICATION,
    /// though the class and model names omit RESOLUTE.
    /// </summary>
    public class PrepareOmegaRelatorNotificationTable : PrepareSqlTables
    {
        /// <summary>
        /// The third argument must match the table name written literally into every statement
        /// below. Changing it here alone leaves the scripts pointing at the old name.
        /// </summary>
        public PrepareOmegaRelatorNotificationTable(string connectionString) : base(connectionString,  "dbo",  "VALNEVO_OMEGA_RELATOR_RESOLUTE_NOTIFICATION")
        {

        }
        /// <summary>
        /// typeof(...).Name gives the bare class name without its namespace, here
        /// "OmegaRelatorNotificationTable", not the SQL table name.
        /// </summary>
        public override string GetSchemaCheckObjectName() => typeof(OmegaRelatorNotificationTable).Name;


        protected override string[] GetCreationScript()
        {
            // SQL Server only needs index names to be unique within one table, so the sibling
            // tables can all reuse [MOTHER_UUID]. If the constraint is renamed, both the ADD and
            // the CHECK CONSTRAINT statements must change together.
            return new List<string> {
    
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_RELATOR_RESOLUTE_NOTIFICATION](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[ALERT] [nvarchar](256) NOT NULL,
	[RANK] [int] NOT NULL,
	[PARAM_1] [nvarchar](256) NULL,
	[PARAM_2] [nvarchar](256) NULL,
	[WITHIN_TIME_RANGE] [bit] NULL,
	[START_TIME] [datetime2](7) NULL,
	[END_TIME] [datetime2](7) NULL,
	[FIRE_LATER] [bit] NOT NULL,
	[CALENDAR] [nvarchar](256) NULL,
	[USE_UTC] [bit] NOT NULL
)
",


@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_RELATOR_RESOLUTE_NOTIFICATION] WITH CHECK ADD CONSTRAINT [FK_ARGENTOMEGA_OMEGARELATORNOTIFICATION_OMEGARELATOR_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
REFERENCES [dbo].[VALNEVO_OMEGA_RELATOR] ([UUID])
ON DELETE CASCADE
",

@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_RELATOR_RESOLUTE_NOTIFICATION] CHECK CONSTRAINT [FK_ARGENTOMEGA_OMEGARELATORNOTIFICATION_OMEGARELATOR_MOTHER_UUID]
",


     @"
CREATE INDEX [MOTHER_UUID] ON [dbo].[VALNEVO_OMEGA_RELATOR_RESOLUTE_NOTIFICATION] ([MOTHER_UUID] ASC)
"         }.ToArray();
        }
    }
}
