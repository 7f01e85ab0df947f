/*
 * Counts occurrences for a combination of relator, rule category, rule, machine, vendor and
 * keyword text. It holds both a single keyword and a keywords string, and it has no parent Guid.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_OCCUR")]
    public class EventOccurTable : DbRow
    {
        public string relator { get; set; }
        public string rule_category { get; set; }
        public string rule { get; set; }
        public string machine { get; set; }
        public string vendor { get; set; }
        public string keyword { get; set; }
        public string keywords { get; set; }
        public int occurrence { get; set; }
    }
}
