/*
 * Baseline rule kind stored in the shared rule table under DISCRIMINATOR OmegaRulePSTable. It
 * holds a script, an optional timeout and its child parameter rows.
 */
using System.Collections.Generic;

namespace PelvatraOmega_DATA.Models
{
    public class OmegaRulePSTable : OmegaBaselineRuleTable
    {
        public string script { get; set; }
        public int? timeout { get; set; }
        public bool broken_if_timeout { get; set; }
        public virtual List<OmegaRulePSParamTable> omegarulepsparams { get; set; }
    }
}
