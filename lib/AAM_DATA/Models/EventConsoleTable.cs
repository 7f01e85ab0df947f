/*
 * Models the live console row for one event, the parent of the instance, keyword and user memo
 * rows that its three lists carry. It stores only the latest alert, record, fire, status-change
 * and issue times; per-occurrence detail lives in the EventInstanceTable rows.
 * pending_instance_count is a stored number apart from the eventinstances list, so nothing in this
 * class keeps the count and the list in agreement.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_CONSOLE")]
    public class EventConsoleTable : DbObject
    {
        public string relator { get; set; }
        public string machine { get; set; }
        public string tz { get; set; }
        public bool no_dst { get; set; }
        public int? tz_utc_diff { get; set; }
        public string rule_category { get; set; }
        public string category { get; set; }
        public string subcategory { get; set; }
        public string rule { get; set; }
        public string rule_description { get; set; }
        public string port { get; set; }
        public string service { get; set; }
        public bool fire_individual { get; set; }
        public string keyword { get; set; }
        public string app_name { get; set; }
        public DateTime latest_alert_time_utc { get; set; }
        public DateTime latest_record_time_utc { get; set; }
        public DateTime? latest_alert_fire_time_utc { get; set; }
        public DateTime latest_status_change_time_utc { get; set; }
        public DateTime latest_issue_time_utc { get; set; }
        public int priority { get; set; }
        public string custom_priority_text { get; set; }
        public string short_description { get; set; }
        public string long_description { get; set; }
        public int? severity { get; set; }
        public string console_comment { get; set; }
        public int status { get; set; }
        public bool reset_occur_when_answer { get; set; }
        public DateTime? answer_time_utc { get; set; }
        public DateTime? maintenance_until_time_utc { get; set; }
        public string url { get; set; }
        public string runbook { get; set; }
        public string agscheduletimezone { get; set; }
        public string agmonitoringgroup { get; set; }
        public string scheduler { get; set; }
        public string executor { get; set; }
        public string vendor { get; set; }
        public int pending_instance_count { get; set; }
        /// <summary>
        /// These entry, message, channel, reply and incident columns hold identifiers from outside
        /// systems. The same names recur on EventInstanceTable, so such a value can be kept once
        /// per event here and once per occurrence there.
        /// </summary>
        public string remedy_entry_id { get; set; }
        public string teams_message_id { get; set; }
        public string team_id { get; set; }
        public string channel_id { get; set; }
        public string teams_reply_url { get; set; }
        public string servicenow_entry_id { get; set; }
        public string servicenow_incident_number { get; set; }
        public string servicenow_extra { get; set; }
        public string opsgenie_entry_id { get; set; }
        public string opsgenie_entry_alias { get; set; }
        public string opsgenie_extra { get; set; }
        public string servicemanager_entry_id { get; set; }
        /// <summary>
        /// Virtual collection properties; each child row points back with its own mother_uuid Guid
        /// rather than a typed reference to this class.
        /// </summary>
        public virtual List<EventInstanceTable> eventinstances { get; set; }
        public virtual List<EventKeywordTable> eventkeywords { get; set; }
        public virtual List<EventUserMemoTable> eventusermemos { get; set; }
    }
}
