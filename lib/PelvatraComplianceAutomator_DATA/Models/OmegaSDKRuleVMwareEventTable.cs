/*
 * Holds the columns that a VMware event rule adds to the shared rule row. These are a severity, an
 * event name filter, filters on the VMware objects an event names, alert thresholds, archive
 * options and a time window.
 */
using PelvatraDataCommon;

namespace PelvatraComplianceAutomator_DATA.Models
{
    /// <summary>
    /// A VMware event rule: the events that it reports, by level, name and the objects they come from.
    /// </summary>
    public class OmegaSDKRuleVMwareEventTable : OmegaSDKRuleTable
    {
        public string severity { get; set; }
        public string event_name { get; set; }
        /// <summary>
        /// event_name has a condition code, but unlike the object filters below it has no
        /// match-case or whole-word flags.
        /// </summary>
        public int? event_name_if_condition { get; set; }
        /// <summary>
        /// Datacenter, compute resource, host, VM and user name all follow one pattern: a text
        /// value, a nullable condition code and two bool match flags. The flags are stored in
        /// nullable bit columns.
        /// </summary>
        public string datacenter { get; set; }
        public int? datacenter_if_condition { get; set; }
        public bool datacenter_match_case { get; set; }
        public bool datacenter_match_whole_word { get; set; }
        public string computeresource { get; set; }
        public int? computeresource_if_condition { get; set; }
        public bool computeresource_match_case { get; set; }
        public bool computeresource_match_whole_word { get; set; }
        public string host { get; set; }
        public int? host_if_condition { get; set; }
        public bool host_match_case { get; set; }
        public bool host_match_whole_word { get; set; }
        public string vm { get; set; }
        public int? vm_if_condition { get; set; }
        public bool vm_match_case { get; set; }
        public bool vm_match_whole_word { get; set; }
        public string user_name { get; set; }
        public int? user_name_if_condition { get; set; }
        public bool user_name_match_case { get; set; }
        public bool user_name_match_whole_word { get; set; }
        public string alert_contain_value { get; set; }
        public int? alert_if_condition { get; set; }
        public bool alert_contain_value_match_case { get; set; }
        public bool alert_contain_value_match_whole_word { get; set; }
        /// <summary>
        /// Unlike the log rule kinds, this class has no correct or archive filter sets and no
        /// save_archive_all flag.
        /// </summary>
        public bool alert_if_no_event { get; set; }
        public int? alert_if_more_than { get; set; }
        public int? ignore_past { get; set; }
        public int? past_unit { get; set; }
        public string repository { get; set; }
        public bool save_archive_only { get; set; }
        public int? event_format { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
    }
}
