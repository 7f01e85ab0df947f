/*
 * Adds command-run fields to OmegaBaselineRuleTable: a command with parameters and an optional
 * timeout, an exit-code string, an output condition and value, an optional group comparison and a
 * perf_value string.
 */
namespace PelvatraOmega_DATA.Models
{
    public class OmegaRuleCommandTable : OmegaBaselineRuleTable
    {
        public string command { get; set; }
        public string parameters { get; set; }
        public int? timeout { get; set; }
        public bool fina { get; set; }
        public string exitcode { get; set; }
        public bool exclude { get; set; }
        public int condition { get; set; }
        public string value { get; set; }
        /// <summary>
        /// group, group_compare and group_value_1 are all int?, so the group check can be left
        /// wholly NULL.
        /// </summary>
        public int? group { get; set; }
        public int? group_compare { get; set; }
        public int? group_value_1 { get; set; }
        public string perf_value { get; set; }
    }
}
