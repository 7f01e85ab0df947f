/*
 * Describes one archived event-log entry for the compliancelogarchives set; it uses its own column
 * names such as event_source_vc256, and has no source_vc256 or core_uuid like the audit tables.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_COMPLIANCE_LOG_ARCHIVE")]
    public class ComplianceLogArchiveTable : DbRow
    {
        public string machine_vc256 { get; set; }
        public string log_name_vc256 { get; set; }
        public DateTime? event_time_utc { get; set; }
        public int? event_recnum_int { get; set; }
        public int? event_id_int { get; set; }
        public string log_type_vc256 { get; set; }
        /// <summary>
        /// Severity is stored both as a nullable int and as text, and nothing here keeps the two in
        /// step.
        /// </summary>
        public int? event_severity_int { get; set; }
        public string event_severity_vc256 { get; set; }
        public string event_source_vc256 { get; set; }
        public string event_category_vc256 { get; set; }
        public string event_user_vc256 { get; set; }
        public string user_data_tx1024 { get; set; }
        public string description_tx1024 { get; set; }
    }
}
