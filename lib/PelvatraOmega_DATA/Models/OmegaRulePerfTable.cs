/*
 * Baseline rule kind stored in the shared rule table under DISCRIMINATOR OmegaRulePerfTable. Its
 * own counter settings sit beside a list of extra counter rows, which the context binds through
 * their mother_uuid and deletes together with this rule.
 */
using System.Collections.Generic;

namespace PelvatraOmega_DATA.Models
{
    public class OmegaRulePerfTable : OmegaBaselineRuleTable
    {
        public int rule_option { get; set; }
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
        public int? continue_check { get; set; }
        public int subrule_logic { get; set; }
        public bool fire_individual { get; set; }
        public bool match_instance { get; set; }
        public bool save_prd_only { get; set; }
        /// <summary>
        /// Virtual, so EF can lazy-load the counters when lazy loading is on; otherwise load them
        /// with Include.
        /// </summary>
        public virtual List<OmegaRuleOneCounterTable> omegaruleonecounters { get; set; }
    }
}
