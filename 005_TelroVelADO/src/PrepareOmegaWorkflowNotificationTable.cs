/*
 * Produces the creation DDL for the workflow resolution-notice table, a child of
 * VALNEVO_OMEGA_WORKFLOW linked through MOTHER_UUID. Its four statements create the table, add the
 * cascading foreign key, enable that key by name and index MOTHER_UUID. The columns match the
 * workflow alert table.
 */
using PelvatraOmega_DATA.Models;
using TelroVel.Common;
using System.Collections.Generic;
using System.Linq;

namespace TelroVel.ADO
{
    /// <summary>
    /// Resolution notices of a workflow, stored in VALNEVO_OMEGA_WORKFLOW_RESOLUTE_NOTIFICATION.
    /// </summary>
    public class PrepareOmegaWorkflowNotificationTable : PrepareSqlTables
    {
        public PrepareOmegaWorkflowNotificationTable(string connectionString) : base(connectionString,  "dbo",  "VALNEVO_OMEGA_WORKFLOW_RESOLUTE_NOTIFICATION")
        {

        }
        /// <summary>
        /// Returns "OmegaWorkflowNotificationTable", the model class name, which differs from the
        /// SQL table name used in the scripts.
        /// </summary>
        public override string GetSchemaCheckObjectName() => typeof(OmegaWorkflowNotificationTable).Name;


        /// <summary>
        /// The foreign key step fails unless VALNEVO_OMEGA_WORKFLOW exists, so create that table
        /// first.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // WITH CHECK makes SQL Server validate any rows already present when the key is added
            // and mark the key trusted. The following statement refers to the same constraint
            // name, so a rename must touch both.
            return new List<string> {
    
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_WORKFLOW_RESOLUTE_NOTIFICATION](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[ALERT] [nvarchar](256) NOT NULL,
	[RANK] [int] NOT NULL,
	[PARAM_1] [nvarchar](256) NULL,
	[PARAM_2] [nvarchar](256) NULL
)
",


@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_WORKFLOW_RESOLUTE_NOTIFICATION] WITH CHECK ADD CONSTRAINT [FK_ARGENTOMEGA_OMEGAWORKFLOWNOTIFICATION_OMEGAWORKFLOW_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
REFERENCES [dbo].[VALNEVO_OMEGA_WORKFLOW] ([UUID])
ON DELETE CASCADE
",

@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_WORKFLOW_RESOLUTE_NOTIFICATION] CHECK CONSTRAINT [FK_ARGENTOMEGA_OMEGAWORKFLOWNOTIFICATION_OMEGAWORKFLOW_MOTHER_UUID]
",


     @"
CREATE INDEX [MOTHER_UUID] ON [dbo].[VALNEVO_OMEGA_WORKFLOW_RESOLUTE_NOTIFICATION] ([MOTHER_UUID] ASC)
"         }.ToArray();
        }
    }
}
