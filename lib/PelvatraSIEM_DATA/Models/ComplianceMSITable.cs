/*
 * Describes one installed program per row for the compliancemsis set.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_COMPLIANCE_AUDIT_INSTALLED_MSI")]
    public class ComplianceMSITable : DbRow
    {
        public string machine_vc256 { get; set; }
        public string display_name_vc256 { get; set; }
        public string display_version_vc256 { get; set; }
        public string install_location_vc256 { get; set; }
        public string publisher_vc256 { get; set; }
        public DateTime? installed_on_utc { get; set; }
        /// <summary>
        /// msi is a non-nullable bool, so every row records true or false; a new instance starts as
        /// false.
        /// </summary>
        public bool msi { get; set; }
    }
}
