/*
 * Baseline rule kind under DISCRIMINATOR OmegaRuleWUSTable with a KB string, an option code and
 * ignore and remoting flags. Its days limit is a non-nullable integer.
 */
namespace PelvatraOmega_DATA.Models
{
    public class OmegaRuleWUSTable : OmegaBaselineRuleTable
    {
        public int option { get; set; }
        public string KB { get; set; }
        public bool ignore_driver { get; set; }
        public int ignore_older_than_days { get; set; }
        public bool ps_remoting { get; set; }
        public bool fina { get; set; }
        public bool save_prd_only { get; set; }
        public string data_store { get; set; }
    }
}
