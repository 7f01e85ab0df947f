/*
 * Copies a stored compliance rule row into an OmegaRuleBase for use outside the data layer.
 */
using PelvatraDataCommon;
using PelvatraOmegaCommon;

namespace PelvatraComplianceAutomatorMarshal
{
    /// <summary>
    /// Hands stored rules across the plug-in's boundary.
    /// </summary>
    public static class RuleMarshal
    {
        public static OmegaRuleBase TranslateDbObject(this OmegaSDKRuleTable rule)
        {
            // Only these six values are copied, and the other members of OmegaRuleBase keep their
            // defaults. A null rule throws here.
            return new OmegaRuleBase
            {
                application = rule.application,
                console_comment = rule.console_comment,
                check_occurrence = rule.check_occurrence,
                occurrence = rule.occurrence,
                ignore_same_event_lookback = rule.ignore_same_event_lookback,
                logeach_after = rule.logeach_after,
            };
        }
    }
}
