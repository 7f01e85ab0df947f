using System;

namespace PelvatraDataCommon
{
    /// <summary>
    /// A service watched by a rule (child of the product's rule table through mother_uuid).
    /// </summary>
    public class OmegaSDKRuleOneServiceTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string display_name { get; set; }
        public string service_name { get; set; }
        public bool use_regexp { get; set; }
        public bool use_macro { get; set; }
    }
}
