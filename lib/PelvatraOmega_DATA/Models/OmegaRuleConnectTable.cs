/*
 * Adds connection-check fields to OmegaBaselineRuleTable: a required connect value, an optional
 * endpoint, and an error-code comparison with one required and one optional code.
 */
namespace PelvatraOmega_DATA.Models
{
    public class OmegaRuleConnectTable : OmegaBaselineRuleTable
    {
        public int connect { get; set; }
        public int? endpoint { get; set; }
        public int? errcode_compare { get; set; }
        public int errcode_1 { get; set; }
        public int? errcode_2 { get; set; }
    }
}
