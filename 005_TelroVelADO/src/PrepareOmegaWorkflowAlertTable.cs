using PelvatraOmega_DATA.Models;
using TelroVel.Common;
using System.Collections.Generic;
using System.Linq;

namespace TelroVel.ADO
{
    /// <summary>
    /// Alerts of a workflow, each tied to one VALNEVO_OMEGA_WORKFLOW record by MOTHER_UUID and
    /// deleted with it.
    /// </summary>
    public class PrepareOmegaWorkflowAlertTable : PrepareSqlTables
    {
        public PrepareOmegaWorkflowAlertTable(string connectionString) : base(connectionString,  "dbo",  "VALNEVO_OMEGA_WORKFLOW_ALERT")
        {

        }
        public override string GetSchemaCheckObjectName() => typeof(OmegaWorkflowAlertTable).Name;


        /// <summary>
        /// Statement order matters. The table comes first, then the foreign key, which fails if
        /// VALNEVO_OMEGA_WORKFLOW is absent, then the index.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string> {
    
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_WORKFLOW_ALERT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[ALERT] [nvarchar](256) NOT NULL,
	[RANK] [int] NOT NULL,
	[PARAM_1] [nvarchar](256) NULL,
	[PARAM_2] [nvarchar](256) NULL
)
",


@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_WORKFLOW_ALERT] WITH CHECK ADD CONSTRAINT [FK_ARGENTOMEGA_OMEGAWORKFLOWALERT_OMEGAWORKFLOW_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
REFERENCES [dbo].[VALNEVO_OMEGA_WORKFLOW] ([UUID])
ON DELETE CASCADE
",

@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_WORKFLOW_ALERT] CHECK CONSTRAINT [FK_ARGENTOMEGA_OMEGAWORKFLOWALERT_OMEGAWORKFLOW_MOTHER_UUID]
",


     @"
CREATE INDEX [MOTHER_UUID] ON [dbo].[VALNEVO_OMEGA_WORKFLOW_ALERT] ([MOTHER_UUID] ASC)
"         }.ToArray();
        }
    }
}
