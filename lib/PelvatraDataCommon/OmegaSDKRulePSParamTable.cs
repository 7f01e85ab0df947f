using System;

namespace PelvatraDataCommon
{
    /// <summary>
    /// A script parameter of a rule (child of the product's rule table through mother_uuid).
    /// </summary>
    public class OmegaSDKRulePSParamTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public string value { get; set; }
    }
}
