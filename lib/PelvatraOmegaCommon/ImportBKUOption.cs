using System;
using System.Collections.Generic;

namespace PelvatraOmegaCommon
{
    /// <summary>
    /// What an import of a backup of the older product does, as a caller hands it over (JSON,
    /// in a work-order file or on standard input) or the command line sets it. The exclusions
    /// are on unless switched off.
    /// </summary>
    public class ImportBKUOption
    {
        /// <summary>The backup file.</summary>
        public string bku { get; set; }

        /// <summary>The product's magic word, from the backup's name.</summary>
        public int magic { get; set; }

        /// <summary>The import's own id; its work folder is named after it.</summary>
        public Guid uuid { get; set; }

        /// <summary>Appended to the name of every object imported.</summary>
        public string suffix { get; set; }

        /// <summary>The objects to import, separated by commas or semicolons, or "@file" with one a line.</summary>
        public string explicit_objects { get; set; }

        public bool overwrite { get; set; }
        public bool simulate { get; set; }
        public bool exclude_samples { get; set; } = true;
        public bool exclude_nodes_not_licensed { get; set; } = true;
        public bool exclude_test_mode_relators { get; set; } = true;

        /// <summary>Keep an engine that the engine map does not name.</summary>
        public bool keep_explicit_engine { get; set; }

        /// <summary>The older product's engines (upper case) and the engines they become.</summary>
        public Dictionary<string, string> engines { get; set; }
    }
}
