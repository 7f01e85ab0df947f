/*
 * Workflow definition row in its own table and the parent of six child collections: steps, alerts,
 * escalations, notifications, schedules and schedule exclusions. The context links each list
 * through the child's mother_uuid as a required key with cascade delete, so removing a workflow
 * removes all of them. The lists are virtual so EF can lazy-load them when that is enabled.
 * Otherwise they stay null unless loaded explicitly or with Include.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_WORKFLOW")]
    public class OmegaWorkflowTable : DbObject
    {
        public string name { get; set; }
        public int? group_access { get; set; }
        public int? other_access { get; set; }
        public bool bundled { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Binds this property to the FOLDER_PATH column instead of a column named after the
        /// property.
        /// </summary>
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
        public string engine { get; set; }
        public string assign_to { get; set; }
        public string console_comment { get; set; }
        public string url { get; set; }
        public string runbook { get; set; }
        public string application { get; set; }
        public bool testmode { get; set; }
        public int max_repition { get; set; }
        public int max_step_execution { get; set; }
        public int max_quiet_time { get; set; }
        public int step_timeout { get; set; }
        public int timeout { get; set; }
        public DateTime? suspend_start_time_utc { get; set; }
        public int? suspend_minutes { get; set; }
        public int? priority { get; set; }
        public string custom_priority_text { get; set; }
        public int trace_flag { get; set; }
        public string time_zone { get; set; }
        public bool dst { get; set; }
        public bool rerun_if_cancelled { get; set; }
        /// <summary>
        /// Nullable, so unlike the per-step one_up_all_up flag this one also has an unset state.
        /// </summary>
        public bool? final_status_one_up_all_up { get; set; }
        public string ps { get; set; }
        public bool no_audit_database { get; set; }
        public string run_use_mgroups { get; set; }
        public string associate_node { get; set; }
        public bool save_sla { get; set; }
        public string category { get; set; }
        public string subcategory { get; set; }
        public virtual List<OmegaWorkflowStepTable> omegaworkflowsteps { get; set; }
        public virtual List<OmegaWorkflowAlertTable> omegaworkflowalerts { get; set; }
        public virtual List<OmegaWorkflowEscalationTable> omegaworkflowescalations { get; set; }
        public virtual List<OmegaWorkflowNotificationTable> omegaworkflownotifications { get; set; }
        public virtual List<OmegaWorkflowScheduleTable> omegaworkflowschedules { get; set; }
        public virtual List<OmegaWorkflowScheduleExcludeTable> omegaworkflowscheduleexcludes { get; set; }
    }
}
