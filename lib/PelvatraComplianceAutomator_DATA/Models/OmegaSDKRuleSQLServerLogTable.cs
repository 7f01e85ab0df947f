using PelvatraDataCommon;

namespace PelvatraComplianceAutomator_DATA.Models
{
    /// <summary>
    /// A SQL Server log rule (no columns of its own).
    /// </summary>
    public class OmegaSDKRuleSQLServerLogTable : OmegaSDKRuleTable
    {
    }
}
