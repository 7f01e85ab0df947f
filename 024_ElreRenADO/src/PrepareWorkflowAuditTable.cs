/*
 * Describes the workflow audit table to the shared preparation logic: a fixed table name with no
 * schema, the model type name for the schema check, and statements that create the table and an
 * index on WORKFLOW.
 */
using System.Collections.Generic;
using ElreRen.Common;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
	#region Prepare Database 
	public class PrepareWorkflowAuditTable : PrepareSqlTables
	{
		#region Constructor 
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="connectionString">Connection string.</param>
		public PrepareWorkflowAuditTable(string connectionString)
			: base(connectionString, null, "VALNEVO_OMEGA_WORKFLOW_AUDIT")
		{
		}
		#endregion
		/// <summary>
		/// Gets the name of the schema object.
		/// </summary>
		/// <returns>The schema object name.</returns>
		public override string GetSchemaCheckObjectName()
		{
			return typeof(WorkflowAuditTable).Name;
		}
		/// <summary>
		/// Creation scripts.
		/// </summary>
		/// <returns>Create scripts</returns>
		protected override string[] GetCreationScript()
		{
			// This table is the root of the audit chain. The step audit table references its UUID
			// with cascading delete, so this table must be prepared first, and deleting a workflow
			// row removes its steps, their machine rows and their update rows.
			return new List<string> { @"
CREATE TABLE [VALNEVO_OMEGA_WORKFLOW_AUDIT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[WORKFLOW] [nvarchar](256) NOT NULL,
	[JOB_NUMBER] [int] NULL,
	[GENERATOR] [nvarchar](256) NULL,
	[START_TIME_UTC] [datetime] NULL,
	[END_TIME_UTC] [datetime] NULL,
	[STATUS] [nvarchar](256) NOT NULL,
	[NOTIFICATIONS] [ntext] NULL,
	[WARNINGS_AND_ERRORS] [ntext] NULL,
	[TASK_LOG] [ntext] NULL
)
",
@"
CREATE INDEX [IX_WORKFLOW_0CC4DCF9-DF89-470F-AFD0-F3A96AD5C097] ON [VALNEVO_OMEGA_WORKFLOW_AUDIT] ([WORKFLOW] ASC)
"}.ToArray();
		}

	}
	#endregion
}
