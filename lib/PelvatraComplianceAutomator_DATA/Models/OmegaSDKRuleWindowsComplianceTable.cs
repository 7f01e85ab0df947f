/*
 * Holds the columns that a Windows compliance rule adds to the shared rule row. These are an event
 * id, four archive filters on category, source, user and message, and repository and method
 * settings.
 */
using PelvatraDataCommon;

namespace PelvatraComplianceAutomator_DATA.Models
{
    /// <summary>
    /// A Windows compliance rule: the security-log events that it archives.
    /// </summary>
    public class OmegaSDKRuleWindowsComplianceTable : OmegaSDKRuleTable
    {
        public bool archive_audit_failure { get; set; }
        public int? ignore_past { get; set; }
        public int? past_unit { get; set; }
        public bool fina { get; set; }
        public string repository { get; set; }
        /// <summary>
        /// method is a nullable int code, and use_data_xpath is text of up to 256 characters.
        /// </summary>
        public int? method { get; set; }
        public string use_data_xpath { get; set; }
        /// <summary>
        /// archive_event_id is stored as text, not as a number. Each of the four filters that
        /// follow has a value, a nullable condition code and two match flags.
        /// </summary>
        public string archive_event_id { get; set; }
        public string archive_event_category { get; set; }
        public int? archive_event_category_if_condition { get; set; }
        public bool archive_event_category_match_case { get; set; }
        public bool archive_event_category_match_whole_word { get; set; }
        public string archive_event_source { get; set; }
        public int? archive_event_source_if_condition { get; set; }
        public bool archive_event_source_match_case { get; set; }
        public bool archive_event_source_match_whole_word { get; set; }
        public string archive_event_user { get; set; }
        public int? archive_event_user_if_condition { get; set; }
        public bool archive_event_user_match_case { get; set; }
        public bool archive_event_user_match_whole_word { get; set; }
        public string archive_event_message { get; set; }
        public int? archive_event_message_if_condition { get; set; }
        public bool archive_event_message_match_case { get; set; }
        public bool archive_event_message_match_whole_word { get; set; }
    }
}
