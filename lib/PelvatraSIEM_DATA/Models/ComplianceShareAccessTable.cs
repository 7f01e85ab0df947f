/*
 * Describes one share-access audit record in the complianceshareaccesss set: the shared event
 * columns, the user, the source address and port, the share and target, and the access requested
 * with its result.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_COMPLIANCE_AUDIT_SHARE_ACCESS")]
    public class ComplianceShareAccessTable : DbRow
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
        public string login_id_vc256 { get; set; }
        public string operation_type_vc256 { get; set; }
        public string source_address_vc256 { get; set; }
        /// <summary>
        /// The source port is the only numeric field after the shared columns, a nullable int, so a
        /// missing port is NULL rather than 0.
        /// </summary>
        public int? source_port_int { get; set; }
        public string share_name_vc256 { get; set; }
        public string share_path_tx1024 { get; set; }
        public string relative_target_name_vc256 { get; set; }
        public string accesses_tx1024 { get; set; }
        public string access_mask_vc256 { get; set; }
        public string result_vc256 { get; set; }
    }
}
