/*
 * Describes one NPS operation audit record as an Entity Framework entity in the
 * compliancenpsoperations set. After the shared event columns it keeps the caller, the account,
 * the network access server, the client, the policies and provider used, and the result with its
 * reason.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_COMPLIANCE_AUDIT_NPS_OPERATION")]
    public class ComplianceNPSOperationTable : DbRow
    {
        /// <summary>
        /// Every column here is a string or a nullable value, so any field an event lacks is stored
        /// as NULL.
        /// </summary>
        public Guid? core_uuid { get; set; }
        public string machine_vc256 { get; set; }
        public DateTime? event_time_utc { get; set; }
        public int? event_id_int { get; set; }
        public int? event_severity_int { get; set; }
        public string source_vc256 { get; set; }
        public string remarks_tx1024 { get; set; }
        public string caller_user_name_vc256 { get; set; }
        public string caller_user_sid_vc256 { get; set; }
        public string caller_canonical_name_vc256 { get; set; }
        public string account_name_vc256 { get; set; }
        public string account_domain_vc256 { get; set; }
        public string account_sid_vc256 { get; set; }
        public string canonical_name_vc256 { get; set; }
        public string os_version_vc256 { get; set; }
        public string called_station_vc256 { get; set; }
        public string calling_station_vc256 { get; set; }
        /// <summary>
        /// The server's IPv4 and IPv6 addresses have separate text columns, so a reader has to
        /// check both.
        /// </summary>
        public string nas_ipv4_address_vc256 { get; set; }
        public string nas_ipv6_address_vc256 { get; set; }
        public string nas_identifier_vc256 { get; set; }
        public string nas_port_type_vc256 { get; set; }
        public string nas_port_vc256 { get; set; }
        public string client_mc_name_vc256 { get; set; }
        public string client_host_name_vc256 { get; set; }
        public string request_policy_name_vc256 { get; set; }
        public string network_policy_name_vc256 { get; set; }
        public string authentication_provider_vc256 { get; set; }
        public string authentication_server_vc256 { get; set; }
        public string authentication_type_vc256 { get; set; }
        public string eap_type_vc256 { get; set; }
        public string account_session_id_vc256 { get; set; }
        public string result_vc256 { get; set; }
        public string session_identifier_vc256 { get; set; }
        /// <summary>
        /// The reason code and the reason text are separate columns, with the text in a tx1024
        /// column.
        /// </summary>
        public string reason_code_vc256 { get; set; }
        public string reason_tx1024 { get; set; }
        public string extended_result_vc256 { get; set; }
        public string help_url_tx1024 { get; set; }
        public string system_health_vld_result_vc256 { get; set; }
        public string quarantine_grace_time_vc256 { get; set; }
    }
}
