/*
 * Baseline rule kind under DISCRIMINATOR OmegaRuleSLATable with an optional timeout and an
 * optional retry wait.
 */
namespace PelvatraOmega_DATA.Models
{
    public class OmegaRuleSLATable : OmegaBaselineRuleTable
    {
        public int? timeout { get; set; }
        public int? retry_wait { get; set; }
        public bool save_response_time { get; set; }
    }
}
