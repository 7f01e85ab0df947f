using PelvatraDataCommon;

namespace PelvatraComplianceAutomator_DATA.Models
{
    /// <summary>
    /// A Microsoft 365 audit-log rule (no columns of its own).
    /// </summary>
    public class OmegaSDKRuleMicrosoft365AuditLogTable : OmegaSDKRuleTable
    {
    }
}
