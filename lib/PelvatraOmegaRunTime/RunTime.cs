namespace PelvatraOmegaRunTime
{
    /// <summary>
    /// The licence runtime: the licence that a site applied, and whether it, and each product,
    /// may be used. A licence is only accepted once its signature is verified with the maker's
    /// licence key. That key is not in this tree and none is made, so a licence that is present
    /// is refused as unverified, and no licence at all is refused as missing: no product is ever
    /// licensed.
    /// </summary>
    public class RunTime
    {
        /// <summary>
        /// The licence text, null when none has been applied.
        /// </summary>
        public string License { get; private set; }

        public RunTime(string license)
        {
            License = license;
        }

        /// <summary>
        /// Whether a licence is present and verified.
        /// </summary>
        public bool TestLicenseBasic(ref string sMsg)
        {
            if (string.IsNullOrEmpty(License))
            {
                sMsg = "No license has been applied";
                return false;
            }

            sMsg = "The license could not be verified";
            return false;
        }

        /// <summary>
        /// Whether the licence is still in force; bIsFreeze tells that it has run out but the
        /// site may go on as it is. An unverified licence has no term at all.
        /// </summary>
        public bool TestLicenseExpiration(ref string sMsg, ref bool bIsFreeze)
        {
            bIsFreeze = false;
            return TestLicenseBasic(ref sMsg);
        }

        /// <summary>
        /// Whether the licence covers the product: never, as no licence is verified.
        /// </summary>
        public bool TestProductLicense(string product, ref string sMsg)
        {
            string reason = null;
            TestLicenseBasic(ref reason);
            sMsg = string.Format("{0} is not licensed: {1}", product, reason);
            return false;
        }
    }
}
