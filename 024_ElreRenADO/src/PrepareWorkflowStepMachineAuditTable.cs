/*
 * Describes the per-machine audit table that sits under the workflow step audit table. It gives
 * the shared preparation logic a fixed table name with no schema, the model type name for the
 * schema check, and statements that create the table and its MOTHER_UUID index.
 */
using System.Collections.Generic;
using ElreRen.Common;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
	#region Prepare Database 
	public class PrepareWorkflowStepMachineAuditTable : PrepareSqlTables
	{
		#region Constructor 
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="connectionString">Connection string.</param>
		public PrepareWorkflowStepMachineAuditTable(string connectionString)
			: base(connectionString, null, "VALNEVO_OMEGA_WORKFLOW_MACHINE_AUDIT")
		{
		}
		#endregion
		/// <summary>
		/// Gets the name of the schema object.
		/// </summary>
		/// <returns>The schema object name.</returns>
		public override string GetSchemaCheckObjectName()
		{
			// Returns the simple name "WorkflowStepMachineAuditTable", without its namespace.
			return typeof(WorkflowStepMachineAuditTable).Name;
		}
		/// <summary>
		/// Creation scripts.
		/// </summary>
		/// <returns>Create scripts</returns>
		protected override string[] GetCreationScript()
		{
			// The foreign key needs VALNEVO_OMEGA_WORKFLOW_STEP_AUDIT to exist. Deleting a step
			// row removes its machine rows, and that in turn removes their update rows in
			// VALNEVO_OMEGA_WORKFLOW_WUS_AUDIT.
			return new List<string> { @"
CREATE TABLE [VALNEVO_OMEGA_WORKFLOW_MACHINE_AUDIT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[MACHINE] [nvarchar](256) NULL,
	[ACTION] [nvarchar](256) NULL,
	[STATUS] [nvarchar](256) NULL,
	[START_TIME_UTC] [datetime] NULL,
	[END_TIME_UTC] [datetime] NULL,
	[SUMMARY] [ntext] NULL,

	CONSTRAINT [FK_ARGENTOMEGA_WORKFLOWSTEPMACHINEAUDIT_WORKFLOWSTEPAUDIT_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_WORKFLOW_STEP_AUDIT] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_F918BC8A-47D8-40C1-AEBA-A35B16745160] ON [VALNEVO_OMEGA_WORKFLOW_MACHINE_AUDIT] ([MOTHER_UUID] ASC)
"}.ToArray();
		}

	}
	#endregion
}
