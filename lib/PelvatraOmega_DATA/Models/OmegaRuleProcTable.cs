/*
 * Baseline rule kind under DISCRIMINATOR OmegaRuleProcTable whose entries live as
 * OmegaRuleOneProcTable child rows. Those rows are removed with it by cascade delete.
 */
using System.Collections.Generic;

namespace PelvatraOmega_DATA.Models
{
    public class OmegaRuleProcTable : OmegaBaselineRuleTable
    {
        public bool stopped { get; set; }
        public int? op { get; set; }
        public int? value_1 { get; set; }
        public int? value_2 { get; set; }
        public bool fina { get; set; }
        public virtual List<OmegaRuleOneProcTable> omegaruleoneprocs { get; set; }
    }
}
