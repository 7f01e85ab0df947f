/*
 * Maps one row of VALNEVO_COMPLIANCE_AUDIT_COMPUTER_MANAGEMENT to an object, with no logic of its
 * own. Its properties repeat those of ComplianceAccountManagementTable one for one, except that
 * comp_mgmt_type_vc256 takes the place of account_mgmt_type_vc256. It also adds
 * dns_host_name_vc256 and service_principal_name_vc256 at the end.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_COMPLIANCE_AUDIT_COMPUTER_MANAGEMENT")]
    public class ComplianceComputerManagementTable : DbRow
    {
        /// <summary>
        /// The two management classes share no base beyond DbRow, so a column added to one must be
        /// added to the other by hand if the two are to stay alike.
        /// </summary>
        public Guid? core_uuid { get; set; }
        public string machine_vc256 { get; set; }
        public DateTime? event_time_utc { get; set; }
        public int? event_id_int { get; set; }
        public int? event_severity_int { get; set; }
        public string source_vc256 { get; set; }
        public string remarks_tx1024 { get; set; }
        public string comp_mgmt_type_vc256 { get; set; }
        public string account_name_vc256 { get; set; }
        public string account_domain_vc256 { get; set; }
        public string account_sid_vc256 { get; set; }
        public string caller_user_name_vc256 { get; set; }
        public string caller_user_domain_vc256 { get; set; }
        public string caller_logon_id_vc256 { get; set; }
        public string caller_user_sid_vc256 { get; set; }
        public string caller_machine_name_vc256 { get; set; }
        public string sam_account_name_vc256 { get; set; }
        public string sid_history_vc256 { get; set; }
        public string old_account_name_vc256 { get; set; }
        public string logon_hours_vc256 { get; set; }
        public string user_principal_name_vc256 { get; set; }
        public string display_name_vc256 { get; set; }
        public string privileges_vc256 { get; set; }
        public string home_directory_tx1024 { get; set; }
        public string home_drive_vc256 { get; set; }
        public string script_path_tx1024 { get; set; }
        public string profile_path_tx1024 { get; set; }
        public string pwd_last_set_vc256 { get; set; }
        public string account_expiry_date_vc256 { get; set; }
        public string primary_group_id_vc256 { get; set; }
        public string allowed_to_delegate_to_vc256 { get; set; }
        public string old_uac_value_vc256 { get; set; }
        public string new_uac_value_vc256 { get; set; }
        public string user_account_control_vc256 { get; set; }
        public string logon_to_vc256 { get; set; }
        public string user_parameters_vc256 { get; set; }
        /// <summary>
        /// These two columns exist only in this table, so code that handles both management tables
        /// through their common properties cannot reach them.
        /// </summary>
        public string dns_host_name_vc256 { get; set; }
        public string service_principal_name_vc256 { get; set; }
    }
}
