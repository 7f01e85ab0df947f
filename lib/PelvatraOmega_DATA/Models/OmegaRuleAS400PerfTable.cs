/*
 * Adds AS400 performance fields to OmegaBaselineRuleTable: a counter, an instance with its
 * condition, a comparison with an optional value_1, and two flags. There is no Table attribute.
 */
namespace PelvatraOmega_DATA.Models
{
    public class OmegaRuleAS400PerfTable : OmegaBaselineRuleTable
    {
        public string counter_name { get; set; }
        public string instance_name { get; set; }
        public int instance_condition { get; set; }
        public int compare { get; set; }
        public int? value_1 { get; set; }
        public bool fina { get; set; }
        public bool save_prd_only { get; set; }
    }
}
