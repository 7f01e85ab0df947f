/*
 * Middle level of the workflow audit tree, owned by a WorkflowAuditTable through mother_uuid. It
 * keeps a step's status, logic, and success and failure counts, and it owns machine audit rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_WORKFLOW_STEP_AUDIT")]
    public class WorkflowStepAuditTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public int step { get; set; }
        public string status { get; set; }
        public string logic { get; set; }
        public int success { get; set; }
        public int failure { get; set; }
        public virtual List<WorkflowStepMachineAuditTable> workflowstepmachineaudits { get; set; }
    }
}
