/*
 * Models one occurrence of a console event, tied to its EventConsoleTable parent by mother_uuid.
 * It is the hub for everything done about that occurrence: escalation alerts, environment values,
 * escalation users, alert memos, delayed alert checks and EAP memos hang off it through six child
 * lists. The handled flag and the nullable alert_fire_time_utc record how far it has got, and the
 * remaining columns carry its texts, defaults, attachment and request details.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_CONSOLE_INSTANCE")]
    public class EventInstanceTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string scheduler { get; set; }
        public string engine { get; set; }
        public int priority { get; set; }
        public string custom_priority_text { get; set; }
        public DateTime alert_time_utc { get; set; }
        public DateTime record_time_utc { get; set; }
        public string short_description { get; set; }
        public string long_description { get; set; }
        public int? severity { get; set; }
        public string console_comment { get; set; }
        public string correlation { get; set; }
        public string datastore { get; set; }
        public string root_cause { get; set; }
        public string default_email { get; set; }
        public string default_sms { get; set; }
        public DateTime? alert_fire_time_utc { get; set; }
        public bool handled { get; set; }
        /// <summary>
        /// The attachment name and content are both strings, so any file body must be kept in text
        /// form in this column.
        /// </summary>
        public string attachment_file_name { get; set; }
        public string attachment_file_content { get; set; }
        public string request_server { get; set; }
        public string request_account { get; set; }
        /// <summary>
        /// Per-occurrence copies of the outside-system identifier columns that also appear on
        /// EventConsoleTable, plus assignment group and caller ids that only instances carry.
        /// </summary>
        public string remedy_entry_id { get; set; }
        public string teams_message_id { get; set; }
        public string team_id { get; set; }
        public string channel_id { get; set; }
        public string teams_reply_url { get; set; }
        public string servicenow_entry_id { get; set; }
        public string servicenow_incident_number { get; set; }
        public string servicenow_assignment_group_id { get; set; }
        public string servicenow_caller_id { get; set; }
        public string opsgenie_entry_id { get; set; }
        public string opsgenie_entry_alias { get; set; }
        public string servicemanager_entry_id { get; set; }
        /// <summary>
        /// Each list holds child rows that carry their own mother_uuid Guid; the virtual modifier
        /// lets an ORM that builds proxies override these getters.
        /// </summary>
        public virtual List<EscalationAlertTable> escalationalerts { get; set; }
        public virtual List<EscalationEnvironmentTable> escalationenvironments { get; set; }
        public virtual List<EscalationUserTable> escalationusers { get; set; }
        public virtual List<EventAlertMemoTable> eventalertmemos { get; set; }
        public virtual List<EventDelayAlertTable> eventdelayalerts { get; set; }
        public virtual List<EventEAPMemoTable> eventeapmemos { get; set; }
    }
}
