/*
 * Holds the columns that a Linux/Unix text-log rule adds to the shared rule row. It is stored in
 * the same table as every other rule kind, under its own DISCRIMINATOR value.
 */
using PelvatraDataCommon;

namespace PelvatraComplianceAutomator_DATA.Models
{
    /// <summary>
    /// A Linux/Unix text-log rule: the lines of a log file that it reports, clears or archives.
    /// </summary>
    public class OmegaSDKRuleLINUXUnixFileLogTable : OmegaSDKRuleTable
    {
        /// <summary>
        /// The bool properties are not nullable, but their bit columns are. A row of this kind must
        /// hold 0 or 1 in them, or it cannot be loaded into this class.
        /// </summary>
        public bool log_path_is_regex { get; set; }
        /// <summary>
        /// LOG_PATH is nvarchar(512), twice the 256 characters of most text columns, so a longer
        /// path does not fit.
        /// </summary>
        public string log_path { get; set; }
        public bool is_utc { get; set; }
        public string time_format { get; set; }
        public int? scan_option { get; set; }
        public int? dt_variable_hour_bias { get; set; }
        public bool dt_variable_use_yesterday { get; set; }
        public bool alert_if_no_event { get; set; }
        public int? alert_if_more_than { get; set; }
        public int? event_format { get; set; }
        public int? include_lines_before { get; set; }
        public int? include_lines_after { get; set; }
        public int? ignore_past { get; set; }
        public int? past_unit { get; set; }
        public string repository { get; set; }
        public bool save_archive_only { get; set; }
        public bool save_archive_all { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        /// <summary>
        /// The advanced, correct and archive filters are ntext columns with no length limit. The
        /// contain values beside them are capped at 256 characters.
        /// </summary>
        public string advanced_filter { get; set; }
        public string alert_contain_value { get; set; }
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
