/*
 * Describes one logon or logoff audit record in the compliancelogonlogoffs set: the shared event
 * columns, the account and client that logged on, the caller that requested it, and an error code
 * with its text.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_COMPLIANCE_AUDIT_LOGON_LOGOFF")]
    public class ComplianceLogonLogoffTable : DbRow
    {
        public Guid? core_uuid { get; set; }
        public string machine_vc256 { get; set; }
        public DateTime? event_time_utc { get; set; }
        public int? event_id_int { get; set; }
        public int? event_severity_int { get; set; }
        public string source_vc256 { get; set; }
        public string remarks_tx1024 { get; set; }
        public string username_vc256 { get; set; }
        public string client_mc_name_vc256 { get; set; }
        public string client_host_name_vc256 { get; set; }
        public string user_sid_vc256 { get; set; }
        public string logon_id_vc256 { get; set; }
        public string domain_vc256 { get; set; }
        public string logon_type_vc256 { get; set; }
        public string logon_process_vc256 { get; set; }
        public string authentication_package_vc256 { get; set; }
        public string caller_user_name_vc256 { get; set; }
        public string caller_user_domain_vc256 { get; set; }
        public string caller_logon_id_vc256 { get; set; }
        public string caller_user_sid_vc256 { get; set; }
        public string source_port_vc256 { get; set; }
        /// <summary>
        /// The error code and its text are separate strings, so a lookup by code compares text
        /// values.
        /// </summary>
        public string error_code_vc256 { get; set; }
        public string error_code_text_vc256 { get; set; }
        /// <summary>
        /// Both are nullable, so a row can lack a status or a logoff time.
        /// </summary>
        public int? logon_status_int { get; set; }
        public DateTime? logoff_event_time_utc { get; set; }
    }
}
