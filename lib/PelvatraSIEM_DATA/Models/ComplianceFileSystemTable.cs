/*
 * Maps one row of VALNEVO_COMPLIANCE_AUDIT_FILE_SYSTEM to an object, with no logic of its own. It
 * opens with the seven columns every compliance table here shares.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_COMPLIANCE_AUDIT_FILE_SYSTEM")]
    public class ComplianceFileSystemTable : DbRow
    {
        public Guid? core_uuid { get; set; }
        public string machine_vc256 { get; set; }
        public DateTime? event_time_utc { get; set; }
        public int? event_id_int { get; set; }
        public int? event_severity_int { get; set; }
        public string source_vc256 { get; set; }
        public string remarks_tx1024 { get; set; }
        public string object_server_vc256 { get; set; }
        public string operation_type_vc256 { get; set; }
        public string object_type_vc256 { get; set; }
        public string object_name_vc256 { get; set; }
        public string handle_id_vc256 { get; set; }
        public string operation_id_vc256 { get; set; }
        /// <summary>
        /// Two parallel sets of user, domain and login id columns, primary_ and client_, are kept
        /// side by side, and either set can be null independently of the other.
        /// </summary>
        public string primary_user_name_vc256 { get; set; }
        public string primary_domain_vc256 { get; set; }
        public string primary_login_id_vc256 { get; set; }
        public string client_user_name_vc256 { get; set; }
        public string client_domain_vc256 { get; set; }
        public string client_login_id_vc256 { get; set; }
        /// <summary>
        /// restricted_sid_count_vc256, process_id_vc256 and access_mask_vc256 are strings, so
        /// sorting or comparing them gives text order, not numeric order.
        /// </summary>
        public string restricted_sid_count_vc256 { get; set; }
        public string accesses_tx1024 { get; set; }
        public string process_id_vc256 { get; set; }
        public string process_name_vc256 { get; set; }
        public string privileges_vc256 { get; set; }
        public string transaction_id_vc256 { get; set; }
        public string client_mc_name_vc256 { get; set; }
        public string client_host_name_vc256 { get; set; }
        public string access_mask_vc256 { get; set; }
    }
}
