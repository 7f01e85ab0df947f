/*
 * Holds the columns that a Windows event-log rule adds to the shared rule row. It also holds the
 * rule's event-id comments, which live in their own table. Those comment rows point back to the
 * rule through mother_uuid, and the data context deletes them along with the rule.
 */
using System.Collections.Generic;
using PelvatraDataCommon;

namespace PelvatraComplianceAutomator_DATA.Models
{
    /// <summary>
    /// A Windows event-log rule: the events of one log that it reports or archives, by level, id, field filters and hours, and the comments on its event ids.
    /// </summary>
    public class OmegaSDKRuleWindowsEventLogTable : OmegaSDKRuleTable
    {
        /// <summary>
        /// Severity and log name are free text of up to 256 characters each.
        /// </summary>
        public string severity { get; set; }
        public string log_name { get; set; }
        public int? ignore_past { get; set; }
        public int? past_unit { get; set; }
        public bool alert_if_no_event { get; set; }
        public int? alert_if_more_than { get; set; }
        public bool treat_same_events { get; set; }
        public int? event_format { get; set; }
        public bool fina { get; set; }
        public string repository { get; set; }
        public bool save_archive_only { get; set; }
        public int? method { get; set; }
        /// <summary>
        /// event_id is stored as nvarchar(256) text, not as a number.
        /// </summary>
        public string event_id { get; set; }
        public int? filter_option { get; set; }
        public string advanced_filter { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string event_category { get; set; }
        public int? event_category_if_condition { get; set; }
        public bool event_category_match_case { get; set; }
        public bool event_category_match_whole_word { get; set; }
        public string event_source { get; set; }
        public int? event_source_if_condition { get; set; }
        public bool event_source_match_case { get; set; }
        public bool event_source_match_whole_word { get; set; }
        public string event_user { get; set; }
        public int? event_user_if_condition { get; set; }
        public bool event_user_match_case { get; set; }
        public bool event_user_match_whole_word { get; set; }
        public string event_message { get; set; }
        public int? event_message_if_condition { get; set; }
        public bool event_message_match_case { get; set; }
        public bool event_message_match_whole_word { get; set; }
        public string user_data { get; set; }
        /// <summary>
        /// user_data_index is the only index field. Otherwise user data is filtered like category,
        /// source, user and message.
        /// </summary>
        public int? user_data_index { get; set; }
        public int? user_data_if_condition { get; set; }
        public bool user_data_match_case { get; set; }
        public bool user_data_match_whole_word { get; set; }
        /// <summary>
        /// The property is virtual, so EF can load the comments lazily when the context enables
        /// lazy loading.
        /// </summary>
        public virtual ICollection<OmegaSDKRuleWindowsEventLogCommentTable> omegasdkrulewindowseventlogcomments { get; set; }
    }
}
