namespace PelvatraOmegaRTInfo
{
    /// <summary>
    /// The result of testing one product against the licence: whether it passed, a one-line
    /// summary and the full detail of the test.
    /// </summary>
    public class LicensedProductStatus
    {
        public string name { get; set; }
        public bool passed { get; set; }
        public string short_detail { get; set; }
        public string detail { get; set; }
    }
}
