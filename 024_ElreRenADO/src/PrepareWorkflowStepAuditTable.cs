/*
 * Describes the workflow step audit table, a child of the workflow audit table, to the shared
 * preparation logic: a fixed table name with no schema, the model type name for the schema check,
 * and statements that create the table and its MOTHER_UUID index.
 */
using System.Collections.Generic;
using ElreRen.Common;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
	#region Prepare Database 
	public class PrepareWorkflowStepAuditTable : PrepareSqlTables
	{
		#region Constructor 
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="connectionString">Connection string.</param>
		public PrepareWorkflowStepAuditTable(string connectionString)
			: base(connectionString, null, "VALNEVO_OMEGA_WORKFLOW_STEP_AUDIT")
		{
		}
		#endregion
		/// <summary>
		/// Gets the name of the schema object.
		/// </summary>
		/// <returns>The schema object name.</returns>
		public override string GetSchemaCheckObjectName()
		{
			return typeof(WorkflowStepAuditTable).Name;
		}
		/// <summary>
		/// Creation scripts.
		/// </summary>
		/// <returns>Create scripts</returns>
		protected override string[] GetCreationScript()
		{
			// MOTHER_UUID must match a UUID in VALNEVO_OMEGA_WORKFLOW_AUDIT, which must exist
			// first. Removing that parent row cascades to these step rows and on to the machine
			// audit rows that reference them.
			return new List<string> { @"
CREATE TABLE [VALNEVO_OMEGA_WORKFLOW_STEP_AUDIT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[STEP] [int] NOT NULL,
	[STATUS] [nvarchar](256) NULL,
	[LOGIC] [nvarchar](256) NULL,
	[SUCCESS] [int] NOT NULL,
	[FAILURE] [int] NOT NULL,

	CONSTRAINT [FK_ARGENTOMEGA_WORKFLOWSTEPAUDIT_WORKFLOWAUDIT_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_WORKFLOW_AUDIT] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_27B069E7-DA92-471F-BD9E-49B41294AD45] ON [VALNEVO_OMEGA_WORKFLOW_STEP_AUDIT] ([MOTHER_UUID] ASC)
"}.ToArray();
		}

	}
	#endregion
}
