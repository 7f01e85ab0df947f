/*
 * Describes one scheduled-task audit record in the compliancetaskevents set: the shared event
 * columns, the account, and the task's name, content, file, command, trigger and schedule.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_COMPLIANCE_AUDIT_TASK_EVENT")]
    public class ComplianceTaskEventTable : DbRow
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
        public string task_name_vc256 { get; set; }
        public string task_content_tx1024 { get; set; }
        public string file_name_vc1024 { get; set; }
        public string command_vc1024 { get; set; }
        public string trigger_vc256 { get; set; }
        /// <summary>
        /// The task's date and time are two separate strings, not a DateTime, so they are neither
        /// parsed nor sorted as dates here.
        /// </summary>
        public string date_vc256 { get; set; }
        public string time_vc256 { get; set; }
        public string flags_vc256 { get; set; }
        public string target_user_vc256 { get; set; }
    }
}
