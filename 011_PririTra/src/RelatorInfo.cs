using System.Collections.Generic;

namespace PririTra
{
    /// <summary>
    /// A relator that generates history: its rules and the machines of its monitoring groups.
    /// </summary>
    internal class RelatorInfo
    {
        public string name { get; set; }
        public List<RelatorRuleInfo> rules { get; set; } = new List<RelatorRuleInfo>();
        public List<string> machines { get; set; } = new List<string>();
    }

    internal class RelatorRuleInfo
    {
        public string rule { get; set; }
        public string assembly_prefix { get; set; }
    }
}
