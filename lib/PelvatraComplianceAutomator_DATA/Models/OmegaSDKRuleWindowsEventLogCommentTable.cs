using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraComplianceAutomator_DATA.Models
{
    /// <summary>
    /// A comment on an event id of a rule (child of the compliance rule table).
    /// </summary>
    [Table("VALNEVO_OMEGA_ARGENTCOMPLIANCEAUTOMATOR_RULE_COMMENT")]
    public class OmegaSDKRuleWindowsEventLogCommentTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string event_id { get; set; }
        public string comment { get; set; }
    }
}
