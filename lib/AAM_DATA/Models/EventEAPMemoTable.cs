/*
 * Keeps a copy of an event's identifying and descriptive fields under the parent Guid in
 * mother_uuid. These are the machine, rule category, rule, keywords, app name, both descriptions,
 * severity, console comment, vendor and the sla flag. EventInstanceTable reaches the rows through
 * eventeapmemos.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_CONSOLE_EAP_MEMO")]
    public class EventEAPMemoTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string machine { get; set; }
        public bool sla { get; set; }
        public string rule_category { get; set; }
        public string rule { get; set; }
        public string keywords { get; set; }
        public string app_name { get; set; }
        public string short_description { get; set; }
        public string long_description { get; set; }
        public int? severity { get; set; }
        public string console_comment { get; set; }
        public string vendor { get; set; }
    }
}
