/*
 * Supplies DDL for the workflow escalation table. The constructor fixes connection string, schema
 * and table. GetSchemaCheckObjectName returns the model class name. GetCreationScript lists the
 * table, a cascading foreign key to VALNEVO_OMEGA_WORKFLOW, a statement enabling that key, and an
 * index on MOTHER_UUID.
 */
using PelvatraOmega_DATA.Models;
using TelroVel.Common;
using System.Collections.Generic;
using System.Linq;

namespace TelroVel.ADO
{
    /// <summary>
    /// Unlike the relator escalation table, this one has no time-window, calendar or UTC columns,
    /// only the fire-after and repeat intervals.
    /// </summary>
    public class PrepareOmegaWorkflowEscalationTable : PrepareSqlTables
    {
        public PrepareOmegaWorkflowEscalationTable(string connectionString) : base(connectionString,  "dbo",  "VALNEVO_OMEGA_WORKFLOW_ESCALATION")
        {

        }
        public override string GetSchemaCheckObjectName() => typeof(OmegaWorkflowEscalationTable).Name;


        /// <summary>
        /// VALNEVO_OMEGA_WORKFLOW must exist before this runs, since the foreign key step
        /// references it.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // FIRE_AFTER_MINUTES is required and REPEAT_EVERY_MINUTES is nullable. Neither has a
            // default or a CHECK range, so the database accepts zero or negative values.
            return new List<string> {
    
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_WORKFLOW_ESCALATION](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[ALERT] [nvarchar](256) NOT NULL,
	[RANK] [int] NOT NULL,
	[PARAM_1] [nvarchar](256) NULL,
	[PARAM_2] [nvarchar](256) NULL,
	[FIRE_AFTER_MINUTES] [int] NOT NULL,
	[REPEAT_EVERY_MINUTES] [int] NULL
)
",


@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_WORKFLOW_ESCALATION] WITH CHECK ADD CONSTRAINT [FK_ARGENTOMEGA_OMEGAWORKFLOWESCALATION_OMEGAWORKFLOW_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
REFERENCES [dbo].[VALNEVO_OMEGA_WORKFLOW] ([UUID])
ON DELETE CASCADE
",

@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_WORKFLOW_ESCALATION] CHECK CONSTRAINT [FK_ARGENTOMEGA_OMEGAWORKFLOWESCALATION_OMEGAWORKFLOW_MOTHER_UUID]
",


     @"
CREATE INDEX [MOTHER_UUID] ON [dbo].[VALNEVO_OMEGA_WORKFLOW_ESCALATION] ([MOTHER_UUID] ASC)
"         }.ToArray();
        }
    }
}
