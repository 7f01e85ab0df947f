/*
 * Describes one installed hotfix per row for the compliancehotfixs set; unlike the event tables it
 * has no core_uuid or event columns, and its only date, installed_on_utc, may be null.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_COMPLIANCE_AUDIT_INSTALLED_HOTFIX")]
    public class ComplianceHotfixTable : DbRow
    {
        public string machine_vc256 { get; set; }
        public string hotfix_id_vc256 { get; set; }
        public string installed_by_vc256 { get; set; }
        public DateTime? installed_on_utc { get; set; }
        public string description_tx1024 { get; set; }
    }
}
