/*
 * Maps one row of VALNEVO_COMPLIANCE_AUDIT_DS_OBJECT to an object. It opens with the seven columns
 * the other compliance tables share, followed by user, directory, object and attribute columns,
 * all nullable strings.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_COMPLIANCE_AUDIT_DS_OBJECT")]
    public class ComplianceDSObjectTable : DbRow
    {
        public Guid? core_uuid { get; set; }
        public string machine_vc256 { get; set; }
        public DateTime? event_time_utc { get; set; }
        public int? event_id_int { get; set; }
        public int? event_severity_int { get; set; }
        public string source_vc256 { get; set; }
        public string remarks_tx1024 { get; set; }
        public string ds_mgmt_type_vc256 { get; set; }
        public string user_sid_vc256 { get; set; }
        public string user_name_vc256 { get; set; }
        public string user_domain_vc256 { get; set; }
        public string logon_id_vc256 { get; set; }
        public string ds_name_vc256 { get; set; }
        public string ds_type_vc256 { get; set; }
        /// <summary>
        /// object_dn_vc256 and object_old_dn_vc256 sit side by side as independent strings, and
        /// nothing here ties one to the other.
        /// </summary>
        public string object_dn_vc256 { get; set; }
        public string object_old_dn_vc256 { get; set; }
        public string object_guid_vc256 { get; set; }
        public string object_class_vc256 { get; set; }
        public string attrib_ldap_display_vc256 { get; set; }
        public string attrib_syntax_oid_vc256 { get; set; }
        public string attrib_value_vc256 { get; set; }
        public string operation_type_vc256 { get; set; }
        /// <summary>
        /// Like object_guid_vc256, these are strings rather than Guid, so they are read back
        /// exactly as written, with no parsing or format check.
        /// </summary>
        public string correlation_id_vc256 { get; set; }
        public string app_correlation_id_vc256 { get; set; }
        public string tree_delete_vc256 { get; set; }
    }
}
