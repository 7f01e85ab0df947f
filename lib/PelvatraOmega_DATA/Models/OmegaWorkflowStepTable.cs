/*
 * One step of a workflow, owned through mother_uuid by an OmegaWorkflowTable and deleted with it.
 * It names the rule and mgroup to run against, success settings, an optional action with
 * parameters, and what to do on success and on failure. It also carries VM and PowerShell options.
 * Among its value-type columns, only success_ratio, set_as_success and pause_before_action are
 * nullable.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_WORKFLOW_STEP")]
    public class OmegaWorkflowStepTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public int step { get; set; }
        public string rule { get; set; }
        public string assembly_prefix { get; set; }
        public string parameters { get; set; }
        public string mgroup { get; set; }
        public bool one_up_all_up { get; set; }
        public int? success_ratio { get; set; }
        public int run_action_option { get; set; }
        public bool? set_as_success { get; set; }
        public string action { get; set; }
        public string action_parameters { get; set; }
        public int do_when_success { get; set; }
        public int do_when_fail { get; set; }
        public bool shutdown_vm { get; set; }
        public bool create_os_snapshot { get; set; }
        public bool ignore_snapshot_failure { get; set; }
        public bool stop_vm_after { get; set; }
        public bool use_windows_shutdown { get; set; }
        public bool rdp_after_update { get; set; }
        public bool stop_only_if_updated { get; set; }
        public int os_method { get; set; }
        public bool install_ps_module { get; set; }
        public string use_ps_module { get; set; }
        public int? pause_before_action { get; set; }
    }
}
