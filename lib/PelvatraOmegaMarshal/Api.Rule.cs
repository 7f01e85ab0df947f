using System.Linq;
using PelvatraOmega_DAL;
using PelvatraOmega_DATA.Models;
using PelvatraOmegaCommon;

namespace PelvatraOmegaMarshal
{
    public partial class Api
    {
        /// <summary>
        /// The baseline rule of that name, as the rule stores hand out their rules; null when the
        /// Omega database has none.
        /// </summary>
        public OmegaRuleBase GetRule(string name)
        {
            OmegaBaselineRuleTable rule = PelvatraOmega_COPIA.Query<OmegaBaselineRuleTable>(m => m.name == name).FirstOrDefault();
            if (rule == null)
                return null;

            return new OmegaRuleBase
            {
                console_comment = rule.console_comment,
                check_occurrence = rule.check_occurrence,
                occurrence = rule.occurrence,
                logeach_after = rule.logeach_after,
            };
        }
    }
}
