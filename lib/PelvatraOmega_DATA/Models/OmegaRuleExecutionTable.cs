/*
 * Entity holding a machine, vendor, rule and date together with a failure count and last success
 * and failure times. The Table attribute fixes its table name, and its nullable members map to
 * columns that may hold NULL.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_BAD_RULE_STAT")]
    public class OmegaRuleExecutionTable : DbRow
    {
        public string machine { get; set; }
        public string vendor { get; set; }
        public string rule { get; set; }
        public DateTime date { get; set; }
        public int? failure { get; set; }
        public DateTime? last_success_time_utc { get; set; }
        public DateTime? last_failure_time_utc { get; set; }
        public string fina_engine { get; set; }
        public string fina_reason { get; set; }
    }
}
