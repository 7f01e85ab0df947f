/*
 * Logs one firing of an event. Instead of a single mother_uuid, it points at both the console
 * event and the instance through event_uuid and instance_uuid. It also copies the rule, machine
 * and keyword fields, so the row can be read without joining, and it has no navigation lists.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_EVENT_FIRED")]
    public class EventFiredTable : DbObject
    {
        public Guid event_uuid { get; set; }
        public Guid instance_uuid { get; set; }
        public string relator { get; set; }
        public string rule_category { get; set; }
        public string category { get; set; }
        public string subcategory { get; set; }
        public string rule { get; set; }
        public string machine { get; set; }
        public string keywords { get; set; }
        public bool sla { get; set; }
        public DateTime alert_time_utc { get; set; }
        public DateTime record_time_utc { get; set; }
        public DateTime? alert_fire_time_utc { get; set; }
        /// <summary>
        /// Both counts are nullable ints, so an unset count and a zero count are different values.
        /// </summary>
        public int? alert_ok_count { get; set; }
        public int? alert_failed_count { get; set; }
        public string vendor { get; set; }
    }
}
