/*
 * Records one alert sent for a parent instance: the alert text, its UTC submit time and a nullable
 * fire time, an int status, and escalation, resolved and memo fields. EventInstanceTable lists
 * these as eventalertmemos.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_CONSOLE_ALERT_MEMO")]
    public class EventAlertMemoTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string alert { get; set; }
        public DateTime alert_submit_time_utc { get; set; }
        public DateTime? alert_fire_time_utc { get; set; }
        public int status { get; set; }
        public bool escalation { get; set; }
        public bool resolved { get; set; }
        public string memo { get; set; }
    }
}
