/*
 * Queues one alert check for a parent instance: next_test_time_utc gives when it is due, alongside
 * the alert name and two string parameters. EventInstanceTable lists these rows as
 * eventdelayalerts.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_CONSOLE_DELAY_ALERT")]
    public class EventDelayAlertTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public DateTime next_test_time_utc { get; set; }
        public string alert { get; set; }
        public string parameter_1 { get; set; }
        public string parameter_2 { get; set; }
    }
}
