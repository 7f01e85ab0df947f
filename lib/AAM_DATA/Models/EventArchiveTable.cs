/*
 * Holds a flattened archive copy of a console event. It keeps the relator, machine, rule and
 * vendor fields, the alert and record times, the texts, the status, and the operator's answer,
 * memo and times. Unlike the console and instance models it has no child lists, so one row carries
 * everything, with keywords kept as a single string.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_CONSOLE_ARCHIVE")]
    public class EventArchiveTable : DbRow
    {
        public string relator { get; set; }
        public string machine { get; set; }
        public string rule_category { get; set; }
        public string rule { get; set; }
        public string port { get; set; }
        public string keywords { get; set; }
        public int priority { get; set; }
        public string custom_priority_text { get; set; }
        public string app_name { get; set; }
        public string scheduler { get; set; }
        public string engine { get; set; }
        public DateTime alert_time_utc { get; set; }
        public DateTime record_time_utc { get; set; }
        public string short_description { get; set; }
        public string long_description { get; set; }
        public int? severity { get; set; }
        public string console_comment { get; set; }
        public int status { get; set; }
        public string alert_memo { get; set; }
        public DateTime? answer_time_utc { get; set; }
        public string memo { get; set; }
        /// <summary>
        /// The @ prefix lets the C# keyword operator serve as a property name; the name seen by the
        /// Table/Column mapping is still operator.
        /// </summary>
        public string @operator { get; set; }
        public DateTime? alert_fire_time_utc { get; set; }
        public string agmonitoringgroup { get; set; }
        public DateTime? operator_time_utc { get; set; }
        public string agrecipients { get; set; }
        public string vendor { get; set; }
    }
}
