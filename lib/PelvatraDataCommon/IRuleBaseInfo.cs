using System;

namespace PelvatraDataCommon
{
    /// <summary>
    /// The columns that the rules of the baseline and of the SDK products share, which an import
    /// fills alike.
    /// </summary>
    public interface IRuleBaseInfo
    {
        Guid rule_type { get; set; }
        string description { get; set; }
        string folderPath { get; set; }
        string console_comment { get; set; }
        bool save_to_apu { get; set; }
        bool logeach { get; set; }
        int? logeach_after { get; set; }
        bool check_occurrence { get; set; }
        int? occurrence { get; set; }
        int? reset_after { get; set; }
    }
}
