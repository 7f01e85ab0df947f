/*
 * Baseline rule kind under DISCRIMINATOR OmegaRuleWMITable: a script with an optional timeout.
 */
namespace PelvatraOmega_DATA.Models
{
    public class OmegaRuleWMITable : OmegaBaselineRuleTable
    {
        public string script { get; set; }
        public int? timeout { get; set; }
        public bool broken_if_timeout { get; set; }
    }
}
