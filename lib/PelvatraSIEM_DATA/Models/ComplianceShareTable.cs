/*
 * Describes one network share per row for the complianceshares set, with its DACL entries as child
 * rows.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_COMPLIANCE_AUDIT_SHARE")]
    public class ComplianceShareTable : DbRow
    {
        public string machine_vc256 { get; set; }
        public string share_name_vc256 { get; set; }
        public string share_path_vc256 { get; set; }
        public string status { get; set; }
        public string max_allowed { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Filled from ShareDACLTable rows whose mother_uuid points at this share, as the data
        /// context sets up.
        /// </summary>
        public virtual List<ShareDACLTable> sharedacls { get; set; }
    }
}
