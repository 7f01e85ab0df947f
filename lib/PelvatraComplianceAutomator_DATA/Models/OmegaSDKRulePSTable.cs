using System.Collections.Generic;
using PelvatraDataCommon;

namespace PelvatraComplianceAutomator_DATA.Models
{
    /// <summary>
    /// A script rule (the older product's JSON rules become these), with its parameters.
    /// </summary>
    public class OmegaSDKRulePSTable : OmegaSDKRuleTable
    {
        public string script { get; set; }
        public int? timeout { get; set; }
        public bool broken_if_timeout { get; set; }
        public virtual ICollection<OmegaSDKRulePSParamTable> omegasdkrulepsparams { get; set; }
    }
}
