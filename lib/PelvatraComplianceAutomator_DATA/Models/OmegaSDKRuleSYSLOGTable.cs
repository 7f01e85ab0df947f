/*
 * Holds the columns that a syslog rule adds to the shared rule row. These are facility and
 * priority text, archive options, and three parallel filter sets named alert, correct and archive.
 */
using PelvatraDataCommon;

namespace PelvatraComplianceAutomator_DATA.Models
{
    /// <summary>
    /// A syslog rule: the messages of the facilities and priorities named that it reports, clears or archives.
    /// </summary>
    public class OmegaSDKRuleSYSLOGTable : OmegaSDKRuleTable
    {
        /// <summary>
        /// Facility and priority are free text in nvarchar(256) columns, and this class enforces no
        /// list of allowed values.
        /// </summary>
        public string message_facility { get; set; }
        public string message_priority { get; set; }
        public int? ignore_past { get; set; }
        public int? past_unit { get; set; }
        public string repository { get; set; }
        public bool save_archive_only { get; set; }
        public bool save_archive_all { get; set; }
        /// <summary>
        /// StartTime and EndTime are stored as nvarchar(256) text, not datetime, so the database
        /// does not check their format.
        /// </summary>
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string advanced_filter { get; set; }
        public string alert_contain_value { get; set; }
        /// <summary>
        /// The condition codes are nullable ints, so an unset code is stored as NULL.
        /// </summary>
        public int? alert_if_condition { get; set; }
        public bool alert_contain_value_match_case { get; set; }
        public bool alert_contain_value_match_whole_word { get; set; }
        public string correct_advanced_filter { get; set; }
        public string correct_contain_value { get; set; }
        public int? correct_if_condition { get; set; }
        public bool correct_contain_value_match_case { get; set; }
        public bool correct_contain_value_match_whole_word { get; set; }
        public string archive_advanced_filter { get; set; }
        public string archive_contain_value { get; set; }
        public int? archive_if_condition { get; set; }
        public bool archive_contain_value_match_case { get; set; }
        public bool archive_contain_value_match_whole_word { get; set; }
    }
}
