namespace PririTra
{
    /// <summary>
    /// A product: its vendor name and the prefix of its rule-store assembly.
    /// </summary>
    internal class OmegaProduct
    {
        public string name { get; set; }
        public string assemblyPrefix { get; set; }
    }
}
