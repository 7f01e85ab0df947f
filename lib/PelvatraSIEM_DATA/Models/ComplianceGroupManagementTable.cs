/*
 * Describes one group-management audit record as an Entity Framework entity, reached through the
 * compliancegroupmanagements set of the SIEM data context; any columns beyond those declared here
 * can only come from DbRow.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    /// <summary>
    /// The attribute fixes the table name, so renaming the class leaves the data where it is.
    /// </summary>
    [Table("VALNEVO_COMPLIANCE_AUDIT_GROUP_MANAGEMENT")]
    public class ComplianceGroupManagementTable : DbRow
    {
        /// <summary>
        /// All value-type columns are nullable, so a record lacking an id, time or severity stores
        /// NULL, not zero.
        /// </summary>
        public Guid? core_uuid { get; set; }
        public string machine_vc256 { get; set; }
        public DateTime? event_time_utc { get; set; }
        public int? event_id_int { get; set; }
        public int? event_severity_int { get; set; }
        public string source_vc256 { get; set; }
        public string remarks_tx1024 { get; set; }
        public string group_mgmt_type_vc256 { get; set; }
        public string group_type_vc256 { get; set; }
        public string group_scope_vc256 { get; set; }
        public string privileges_vc256 { get; set; }
        public string account_name_vc256 { get; set; }
        public string account_domain_vc256 { get; set; }
        public string account_sid_vc256 { get; set; }
        public string caller_user_name_vc256 { get; set; }
        public string caller_user_domain_vc256 { get; set; }
        public string caller_logon_id_vc256 { get; set; }
        public string caller_user_sid_vc256 { get; set; }
        public string sam_account_name_vc256 { get; set; }
        public string sid_history_vc256 { get; set; }
        public string logon_hours_vc256 { get; set; }
        public string member_name_vc256 { get; set; }
        public string member_sid_vc256 { get; set; }
        public string attributes_text_tx1024 { get; set; }
        /// <summary>
        /// New and old values sit in separate columns of the same row, and either may be null on
        /// its own.
        /// </summary>
        public string attributes_new_value_tx1024 { get; set; }
        public string attributes_old_value_tx1024 { get; set; }
    }
}
