using System.Collections.Generic;
using System.Linq;

namespace PelvatraOmegaCommon
{
    /// <summary>
    /// A list of event ids as the rules hold it: comma-separated ids or ranges ("4625",
    /// "100-200", "300-"), each excluded when it starts with '-'.
    /// </summary>
    public class IdFilter
    {
        public class Id
        {
            public bool bExclude { get; set; }
        }

        public List<Id> Ids { get; }

        public IdFilter(string ids)
        {
            Ids = ids.Split(',').Select(t => t.Trim()).Where(t => t.Length > 0)
                .Select(t => new Id { bExclude = t.StartsWith("-") }).ToList();
        }
    }
}
