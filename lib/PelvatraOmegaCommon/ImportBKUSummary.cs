using System;
using System.Collections.Generic;
using PelvatraCommon;

namespace PelvatraOmegaCommon
{
    /// <summary>
    /// The outcome of importing one kind of object from a backup: the counts, the rules defined
    /// (upper-case name to the name or names they became), the renames a suffix made, the
    /// archive repositories used ("server\tdatabase"), rule names by kind, and the folders of the
    /// imported objects. It crosses from a plug-in's domain to its host by value.
    /// </summary>
    [Serializable]
    public class ImportBKUSummary
    {
        public int added { get; set; }
        public int updated { get; set; }
        public int skipped { get; set; }
        public int failed { get; set; }
        public int excluded { get; set; }
        public Dictionary<string, string> definedRules { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> dictOld2NewRules { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> repository { get; set; } = new Dictionary<string, string>();
        public List<string> eventlog { get; set; } = new List<string>();
        public List<string> sla { get; set; } = new List<string>();
        public List<string> down { get; set; } = new List<string>();
        public List<string> perf { get; set; } = new List<string>();
        public List<string> service { get; set; } = new List<string>();
        public List<string> wmi { get; set; } = new List<string>();
        public List<string> ps { get; set; } = new List<string>();
        public List<ImportBKUGSO> gso { get; set; } = new List<ImportBKUGSO>();

        public ImportBKUSummary()
        {
        }

        public ImportBKUSummary(ImportBKUSummary other)
        {
            added = other.added;
            updated = other.updated;
            skipped = other.skipped;
            failed = other.failed;
            excluded = other.excluded;
            definedRules = new Dictionary<string, string>(other.definedRules);
            dictOld2NewRules = new Dictionary<string, string>(other.dictOld2NewRules);
            repository = new Dictionary<string, string>(other.repository);
            eventlog = new List<string>(other.eventlog);
            sla = new List<string>(other.sla);
            down = new List<string>(other.down);
            perf = new List<string>(other.perf);
            service = new List<string>(other.service);
            wmi = new List<string>(other.wmi);
            ps = new List<string>(other.ps);
            gso = new List<ImportBKUGSO>(other.gso);
        }

        /// <summary>
        /// The rule types by uuid, from the rule type database of the products; the tree holds
        /// none, so this reports it missing.
        /// </summary>
        public static Dictionary<Guid, string> GetRuleTypeUUIF2Name()
        {
            throw new MyUserException("The rule type database is not available");
        }
    }

    /// <summary>
    /// Where an imported object stood in the older product and where it stands now.
    /// </summary>
    [Serializable]
    public class ImportBKUGSO
    {
        public string name { get; set; }
        public Guid AT_object_uuid { get; set; }
        public string AT_object_folderPath { get; set; }
        public string AT_top_folderPath { get; set; }
        public Guid Omega_object_uuid { get; set; }
        public Guid Omega_folder_uuid { get; set; }
    }
}
