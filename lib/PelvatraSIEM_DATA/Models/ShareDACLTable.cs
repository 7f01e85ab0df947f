/*
 * Holds one access-control entry of a share; mother_uuid names its ComplianceShareTable row, and
 * the entry is deleted with that share.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_COMPLIANCE_AUDIT_SHARE_DACL")]
    public class ShareDACLTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string account { get; set; }
        public string permission { get; set; }
        public bool directory { get; set; }
        public int acetype { get; set; }
        public int aceflags { get; set; }
        public int accessmask { get; set; }
    }
}
