/*
 * Adds AS400 text-match fields to OmegaBaselineRuleTable: object and instance names, a required
 * instance condition and condition, a string value and a fina flag.
 */
namespace PelvatraOmega_DATA.Models
{
    public class OmegaRuleAS400TextTable : OmegaBaselineRuleTable
    {
        public string object_name { get; set; }
        public string instance_name { get; set; }
        public int instance_condition { get; set; }
        public int condition { get; set; }
        public string value { get; set; }
        public bool fina { get; set; }
    }
}
