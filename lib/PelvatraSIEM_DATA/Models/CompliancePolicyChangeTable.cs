/*
 * Describes one policy-change audit record in the compliancepolicychanges set: the shared event
 * columns, the caller who made the change, and the changed domain policy values.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_COMPLIANCE_AUDIT_POLICY_CHANGE")]
    public class CompliancePolicyChangeTable : DbRow
    {
        public Guid? core_uuid { get; set; }
        public string machine_vc256 { get; set; }
        public DateTime? event_time_utc { get; set; }
        public int? event_id_int { get; set; }
        public int? event_severity_int { get; set; }
        public string source_vc256 { get; set; }
        public string remarks_tx1024 { get; set; }
        public string caller_user_name_vc256 { get; set; }
        public string caller_user_domain_vc256 { get; set; }
        public string caller_logon_id_vc256 { get; set; }
        public string caller_user_sid_vc256 { get; set; }
        public string privileges_vc256 { get; set; }
        /// <summary>
        /// The password, lockout and domain settings are all strings, so ordering or comparing them
        /// in a query works on text, not numbers: "9" sorts after "10".
        /// </summary>
        public string min_password_age_vc256 { get; set; }
        public string max_password_age_vc256 { get; set; }
        public string force_logoff_vc256 { get; set; }
        public string lockout_threshold_vc256 { get; set; }
        public string lockout_observ_window_vc256 { get; set; }
        public string lockout_duration_vc256 { get; set; }
        public string password_prop_vc256 { get; set; }
        public string min_password_length_vc256 { get; set; }
        public string password_hist_length_vc256 { get; set; }
        public string mach_account_quota_vc256 { get; set; }
        public string mixed_domain_mode_vc256 { get; set; }
        public string domain_behav_version_vc256 { get; set; }
        public string oem_info_vc256 { get; set; }
        /// <summary>
        /// The modified properties are one text value; nothing here splits them into separate rows.
        /// </summary>
        public string modified_props_tx1024 { get; set; }
    }
}
