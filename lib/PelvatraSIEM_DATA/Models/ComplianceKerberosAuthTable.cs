/*
 * Describes one Kerberos authentication audit record as an Entity Framework entity in the
 * compliancekerberosauths set, with the shared event columns followed by the ticket, client and
 * certificate details.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_COMPLIANCE_AUDIT_KERBEROS_AUTH")]
    public class ComplianceKerberosAuthTable : DbRow
    {
        public Guid? core_uuid { get; set; }
        public string machine_vc256 { get; set; }
        public DateTime? event_time_utc { get; set; }
        public int? event_id_int { get; set; }
        public int? event_severity_int { get; set; }
        public string source_vc256 { get; set; }
        public string remarks_tx1024 { get; set; }
        public string username_vc256 { get; set; }
        public string realm_name_vc256 { get; set; }
        public string user_id_vc256 { get; set; }
        public string service_name_vc256 { get; set; }
        public string service_id_vc256 { get; set; }
        public string client_hostname_vc256 { get; set; }
        public string client_address_vc256 { get; set; }
        /// <summary>
        /// The client port is kept as text, whereas the share-access table stores its port as a
        /// nullable int, so the two cannot be compared without conversion.
        /// </summary>
        public string client_port_vc256 { get; set; }
        public string ticket_options_vc256 { get; set; }
        /// <summary>
        /// The result code and its text are separate columns; either can be set without the other.
        /// </summary>
        public string result_code_vc256 { get; set; }
        public string result_code_text_vc256 { get; set; }
        public string encryption_type_vc256 { get; set; }
        public string pre_auth_type_vc256 { get; set; }
        public string cert_issuer_vc256 { get; set; }
        public string cert_sn_vc256 { get; set; }
        public string cert_thumbprint_vc256 { get; set; }
    }
}
