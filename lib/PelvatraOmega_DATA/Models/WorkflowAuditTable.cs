/*
 * Top of a three-level audit tree: a workflow audit lists step audits, which list machine audits,
 * which list update audits. Each level's mother_uuid points to the level above with cascade
 * delete, so deleting this row removes the whole tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_WORKFLOW_AUDIT")]
    public class WorkflowAuditTable : DbRow
    {
        public string workflow { get; set; }
        public int? job_number { get; set; }
        public string generator { get; set; }
        public DateTime? start_time_utc { get; set; }
        public DateTime? end_time_utc { get; set; }
        public string status { get; set; }
        public string notifications { get; set; }
        public string warnings_and_errors { get; set; }
        public string task_log { get; set; }
        public virtual List<WorkflowStepAuditTable> workflowstepaudits { get; set; }
    }
}
