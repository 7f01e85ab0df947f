using PelvatraOmega_DATA.Models;
using TelroVel.Common;
using System.Collections.Generic;
using System.Linq;

namespace TelroVel.ADO
{
    /// <summary>
    /// Alerts of a relator, removed with their VALNEVO_OMEGA_RELATOR record by ON DELETE CASCADE.
    /// </summary>
    public class PrepareOmegaRelatorAlertTable : PrepareSqlTables
    {
        public PrepareOmegaRelatorAlertTable(string connectionString) : base(connectionString,  "dbo",  "VALNEVO_OMEGA_RELATOR_ALERT")
        {

        }
        public override string GetSchemaCheckObjectName() => typeof(OmegaRelatorAlertTable).Name;


        /// <summary>
        /// The ADD CONSTRAINT step fails unless VALNEVO_OMEGA_RELATOR already exists, so that table
        /// must be prepared before this one.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // The foreign key is added WITH CHECK and then enabled, so every inserted row must
            // name an existing relator.
            return new List<string> {
    
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_RELATOR_ALERT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[ALERT] [nvarchar](256) NOT NULL,
	[RANK] [int] NOT NULL,
	[MONITORING_GROUP] [nvarchar](256) NULL,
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
ALTER TABLE [dbo].[VALNEVO_OMEGA_RELATOR_ALERT] WITH CHECK ADD CONSTRAINT [FK_ARGENTOMEGA_OMEGARELATORALERT_OMEGARELATOR_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
REFERENCES [dbo].[VALNEVO_OMEGA_RELATOR] ([UUID])
ON DELETE CASCADE
",

@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_RELATOR_ALERT] CHECK CONSTRAINT [FK_ARGENTOMEGA_OMEGARELATORALERT_OMEGARELATOR_MOTHER_UUID]
",


     @"
CREATE INDEX [MOTHER_UUID] ON [dbo].[VALNEVO_OMEGA_RELATOR_ALERT] ([MOTHER_UUID] ASC)
"         }.ToArray();
        }
    }
}
