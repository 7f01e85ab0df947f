using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PelvatraDataCommon
{
    /// <summary>
    /// A rule of an Omega SDK product, with the columns that every product's rule table shares.
    /// Each product keeps its rules in a table of its own: its context maps this class to that
    /// table as a hierarchy over DISCRIMINATOR, and the product's own columns sit on the rule
    /// kinds that its data library derives from this class.
    /// </summary>
    public abstract class OmegaSDKRuleTable : DbObject, IRuleBaseInfo
    {
        public string name { get; set; }
        public Guid rule_type { get; set; }
        public int? group_access { get; set; }
        public int? other_access { get; set; }
        public bool bundled { get; set; }
        public bool no_raise_event { get; set; }
        public string description { get; set; }
        public string rule_category { get; set; }
        public string subcategory { get; set; }
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
        public string console_comment { get; set; }
        public bool save_to_apu { get; set; }
        public string data_store { get; set; }
        public bool logeach { get; set; }
        public int? logeach_after { get; set; }
        public bool check_occurrence { get; set; }
        public int? occurrence { get; set; }
        public int? reset_after { get; set; }
        public int? ignore_same_event_lookback { get; set; }
        public string url { get; set; }
        public string runbook { get; set; }
        public string application { get; set; }
    }
}
