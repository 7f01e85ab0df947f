/*
 * Describes one process audit record in the complianceprocessevents set, with the shared event
 * columns, the account and logon that ran the process, and its image, elevation and exit status.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_COMPLIANCE_AUDIT_PROCESS_EVENT")]
    public class ComplianceProcessEventTable : DbRow
    {
        public Guid? core_uuid { get; set; }
        public string machine_vc256 { get; set; }
        public DateTime? event_time_utc { get; set; }
        public int? event_id_int { get; set; }
        public int? event_severity_int { get; set; }
        public string source_vc256 { get; set; }
        public string remarks_tx1024 { get; set; }
        public string account_name_vc256 { get; set; }
        public string account_domain_vc256 { get; set; }
        public string logon_id_vc256 { get; set; }
        /// <summary>
        /// Process ids are text, so matching a process to its creator compares strings.
        /// </summary>
        public string process_id_vc256 { get; set; }
        public string creator_process_id_vc256 { get; set; }
        public string image_file_name_vc1024 { get; set; }
        public string token_elevation_type_vc256 { get; set; }
        public string exit_status_vc256 { get; set; }
    }
}
