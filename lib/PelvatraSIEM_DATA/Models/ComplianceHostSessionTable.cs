/*
 * Describes one host-session audit record as an Entity Framework entity in the
 * compliancehostsessions set; it has the leading event columns shared with the other audit tables,
 * then who logged on and from which client.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_COMPLIANCE_AUDIT_HOST_SESSION")]
    public class ComplianceHostSessionTable : DbRow
    {
        public Guid? core_uuid { get; set; }
        public string machine_vc256 { get; set; }
        public DateTime? event_time_utc { get; set; }
        public int? event_id_int { get; set; }
        public int? event_severity_int { get; set; }
        public string source_vc256 { get; set; }
        public string remarks_tx1024 { get; set; }
        public string user_name_vc256 { get; set; }
        public string domain_vc256 { get; set; }
        public string logon_id_vc256 { get; set; }
        public string session_name_vc256 { get; set; }
        public string client_name_vc256 { get; set; }
        /// <summary>
        /// The client address is plain text, so no address format is checked here.
        /// </summary>
        public string client_address_vc256 { get; set; }
    }
}
