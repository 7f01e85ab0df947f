/*
 * Describes one system audit record in the compliancesystemevents set: the shared event columns
 * plus a single text field for the kind of system event, which may be null.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_COMPLIANCE_AUDIT_SYSTEM_EVENT")]
    public class ComplianceSystemEventTable : DbRow
    {
        public Guid? core_uuid { get; set; }
        public string machine_vc256 { get; set; }
        public DateTime? event_time_utc { get; set; }
        public int? event_id_int { get; set; }
        public int? event_severity_int { get; set; }
        public string source_vc256 { get; set; }
        public string remarks_tx1024 { get; set; }
        public string system_event_type_vc256 { get; set; }
    }
}
