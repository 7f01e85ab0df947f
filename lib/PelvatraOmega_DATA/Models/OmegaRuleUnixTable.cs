/*
 * Baseline rule kind under DISCRIMINATOR OmegaRuleUnixTable holding a category, a script, an
 * optional timeout and an sla_instance string.
 */
namespace PelvatraOmega_DATA.Models
{
    public class OmegaRuleUnixTable : OmegaBaselineRuleTable
    {
        public int category { get; set; }
        public string script { get; set; }
        public int? timeout { get; set; }
        public bool fina { get; set; }
        public string sla_instance { get; set; }
    }
}
