using PelvatraOmega_DATA.Models;
using TelroVel.Common;
using System.Collections.Generic;
using System.Linq;

namespace TelroVel.ADO
{
    /// <summary>
    /// Escalation rows of a relator: one VALNEVO_OMEGA_RELATOR record to many rows through
    /// MOTHER_UUID.
    /// </summary>
    public class PrepareOmegaRelatorEscalationTable : PrepareSqlTables
    {
        public PrepareOmegaRelatorEscalationTable(string connectionString) : base(connectionString,  "dbo",  "VALNEVO_OMEGA_RELATOR_ESCALATION")
        {

        }
        /// <summary>
        /// Returns the model class name, so renaming OmegaRelatorEscalationTable changes this
        /// value.
        /// </summary>
        public override string GetSchemaCheckObjectName() => typeof(OmegaRelatorEscalationTable).Name;


        /// <summary>
        /// Order matters. The table comes first, then the foreign key to VALNEVO_OMEGA_RELATOR,
        /// which must already exist, then the index used by lookups and cascade deletes on
        /// MOTHER_UUID.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string> {
    
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_RELATOR_ESCALATION](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[ALERT] [nvarchar](256) NOT NULL,
	[RANK] [int] NOT NULL,
	[PARAM_1] [nvarchar](256) NULL,
	[PARAM_2] [nvarchar](256) NULL,
	[FIRE_AFTER_MINUTES] [int] NOT NULL,
	[REPEAT_EVERY_MINUTES] [int] NULL,
	[WITHIN_TIME_RANGE] [bit] NULL,
	[START_TIME] [datetime2](7) NULL,
	[END_TIME] [datetime2](7) NULL,
	[FIRE_LATER] [bit] NOT NULL,
	[CALENDAR] [nvarchar](256) NULL,
	[USE_UTC] [bit] NOT NULL
)
",


@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_RELATOR_ESCALATION] WITH CHECK ADD CONSTRAINT [FK_ARGENTOMEGA_OMEGARELATORESCALATION_OMEGARELATOR_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
REFERENCES [dbo].[VALNEVO_OMEGA_RELATOR] ([UUID])
ON DELETE CASCADE
",

@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_RELATOR_ESCALATION] CHECK CONSTRAINT [FK_ARGENTOMEGA_OMEGARELATORESCALATION_OMEGARELATOR_MOTHER_UUID]
",


     @"
CREATE INDEX [MOTHER_UUID] ON [dbo].[VALNEVO_OMEGA_RELATOR_ESCALATION] ([MOTHER_UUID] ASC)
"         }.ToArray();
        }
    }
}
