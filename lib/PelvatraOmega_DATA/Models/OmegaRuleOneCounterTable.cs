/*
 * Child row of a perf baseline rule. The context binds mother_uuid to
 * OmegaRulePerfTable.omegaruleonecounters as a required foreign key with cascade delete, so each
 * counter belongs to one perf rule and is removed with it. There is no DbSet for this type, so it
 * is reached through that navigation list.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_BASELINE_RULE_ONE_COUNTER")]
    public class OmegaRuleOneCounterTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public int rank { get; set; }
        public int subrule_type { get; set; }
        public string formula { get; set; }
        public string perf_object { get; set; }
        public string perf_counter { get; set; }
        public bool perf_instance_include { get; set; }
        public string perf_instance { get; set; }
        public int algorithm { get; set; }
        public int calculation { get; set; }
        public int? delta_interval { get; set; }
        public int? scale { get; set; }
        public int compare { get; set; }
        public int? value_1 { get; set; }
        public string var_name { get; set; }
    }
}
