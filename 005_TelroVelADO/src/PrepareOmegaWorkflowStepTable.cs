/*
 * Provides the DDL for the workflow step table, whose rows hang off one VALNEVO_OMEGA_WORKFLOW
 * record through MOTHER_UUID. The constructor passes connection string, schema and table name to
 * the base class. GetCreationScript returns the table, a cascading foreign key, a statement
 * enabling it by name and a MOTHER_UUID index, in that order.
 */
using PelvatraOmega_DATA.Models;
using TelroVel.Common;
using System.Collections.Generic;
using System.Linq;

namespace TelroVel.ADO
{
    /// <summary>
    /// Steps of a workflow, removed with their VALNEVO_OMEGA_WORKFLOW record by ON DELETE CASCADE.
    /// </summary>
    public class PrepareOmegaWorkflowStepTable : PrepareSqlTables
    {
        /// <summary>
        /// The table name here must match the literal name in every script statement. The scripts
        /// are fixed strings and do not use this argument.
        /// </summary>
        public PrepareOmegaWorkflowStepTable(string connectionString) : base(connectionString,  "dbo",  "VALNEVO_OMEGA_WORKFLOW_STEP")
        {

        }
        /// <summary>
        /// Yields "OmegaWorkflowStepTable", the model class name without namespace.
        /// </summary>
        public override string GetSchemaCheckObjectName() => typeof(OmegaWorkflowStepTable).Name;


        /// <summary>
        /// The foreign key needs VALNEVO_OMEGA_WORKFLOW to exist, so PrepareOmegaWorkflowTable must
        /// run first.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // Of the 26 columns, 18 are NOT NULL and none has a DEFAULT, so every insert must
            // supply all 18. MGROUP is required nvarchar(max) here, unlike the 256-character
            // MGROUP of the relator table. RULE is nullable while ACTION is required. STEP is in
            // no key or unique index, so the database does not enforce distinct STEP values within
            // one workflow.
            return new List<string> {
    
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_WORKFLOW_STEP](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[STEP] [int] NOT NULL,
	[RULE] [nvarchar](256) NULL,
	[ASSEMBLY_PREFIX] [nvarchar](256) NULL,
	[PARAMETERS] [nvarchar](max) NULL,
	[MGROUP] [nvarchar](max) NOT NULL,
	[ONE_UP_ALL_UP] [bit] NOT NULL,
	[SUCCESS_RATIO] [int] NULL,
	[RUN_ACTION_OPTION] [int] NOT NULL,
	[SET_AS_SUCCESS] [bit] NULL,
	[ACTION] [nvarchar](256) NOT NULL,
	[ACTION_PARAMETERS] [nvarchar](max) NULL,
	[DO_WHEN_SUCCESS] [int] NOT NULL,
	[DO_WHEN_FAIL] [int] NOT NULL,
	[SHUTDOWN_VM] [bit] NOT NULL,
	[CREATE_OS_SNAPSHOT] [bit] NOT NULL,
	[IGNORE_SNAPSHOT_FAILURE] [bit] NOT NULL,
	[STOP_VM_AFTER] [bit] NOT NULL,
	[USE_WINDOWS_SHUTDOWN] [bit] NOT NULL,
	[RDP_AFTER_UPDATE] [bit] NOT NULL,
	[STOP_ONLY_IF_UPDATED] [bit] NOT NULL,
	[OS_METHOD] [int] NOT NULL,
	[INSTALL_PS_MODULE] [bit] NOT NULL,
	[USE_PS_MODULE] [nvarchar](256) NULL,
	[PAUSE_BEFORE_ACTION] [int] NULL
)
",


@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_WORKFLOW_STEP] WITH CHECK ADD CONSTRAINT [FK_ARGENTOMEGA_OMEGAWORKFLOWSTEP_OMEGAWORKFLOW_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
REFERENCES [dbo].[VALNEVO_OMEGA_WORKFLOW] ([UUID])
ON DELETE CASCADE
",

@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_WORKFLOW_STEP] CHECK CONSTRAINT [FK_ARGENTOMEGA_OMEGAWORKFLOWSTEP_OMEGAWORKFLOW_MOTHER_UUID]
",


     @"
CREATE INDEX [MOTHER_UUID] ON [dbo].[VALNEVO_OMEGA_WORKFLOW_STEP] ([MOTHER_UUID] ASC)
"         }.ToArray();
        }
    }
}
