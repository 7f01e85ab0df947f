using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    /// <summary>
    /// A baseline rule. The rule kinds share one table, told apart by its DISCRIMINATOR column
    /// (the kind's class name); a column that several kinds use holds each kind's value.
    /// </summary>
    [Table("VALNEVO_OMEGA_BASELINE_RULE")]
    public abstract class OmegaBaselineRuleTable : DbObject, IRuleBaseInfo
    {
        public string name { get; set; }
        public Guid rule_type { get; set; }
        public string description { get; set; }
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
        public string console_comment { get; set; }
        public bool save_to_apu { get; set; }
        public bool logeach { get; set; }
        public int? logeach_after { get; set; }
        public bool check_occurrence { get; set; }
        public int? occurrence { get; set; }
        public int? reset_after { get; set; }
    }
}
