/*
 * Holds one scheduled alert for a parent row: mother_uuid carries the parent Guid and
 * next_fire_time_utc says when to fire. It also stores the alert name, two string parameters and
 * optional time-window, calendar, UTC and fire_later settings. EventInstanceTable reaches these
 * rows through its escalationalerts list.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_CONSOLE_ESCALATION_ALERT")]
    public class EscalationAlertTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public DateTime next_fire_time_utc { get; set; }
        public string alertname { get; set; }
        public string parameter_1 { get; set; }
        public string parameter_2 { get; set; }
        public bool? within_time_range { get; set; }
        public DateTime? start_time { get; set; }
        public DateTime? end_time { get; set; }
        public bool use_utc { get; set; }
        public bool fire_later { get; set; }
        public string calendar { get; set; }
        /// <summary>
        /// Nullable int, so a row can leave the repeat interval empty while still giving zero as a
        /// distinct value.
        /// </summary>
        public int? repeatminutes { get; set; }
    }
}
