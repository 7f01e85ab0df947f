using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using PelvatraCommon;

namespace PelvatraOmegaHelperCPP
{
    public static class Helper
    {
        private const string RowFilePrefix = "VALNEVO_";

        /// <summary>
        /// The groups of row files that each product (by its magic word) owns, besides the shared
        /// ones.
        /// </summary>
        private static readonly Dictionary<int, string[]> productGroups = new Dictionary<int, string[]>
        {
            { -71538, new[] { "COMPLIANCE" } },
            { -69745, new[] { "PELVATRA_SENTRY_ULTRA", "AD" } },
            { -3030, new[] { "PELVATRA_SENTRY_ULTRA", "AD" } },
            { -6007, new[] { "PELVATRA_GUARDIAN_ULTRA" } },
            { -6004, new[] { "SQL_SERVER" } },
            { -6003, new[] { "ORACLE" } },
            { -6001, new[] { "ACTIVE_DIRECTORY" } },
            { -5070, new[] { "SN" } },
            { -5050, new[] { "VM" } },
            { -5040, new[] { "EX" } },
        };

        /// <summary>
        /// The groups that every product's backup shares: the nodes, folders, security and server
        /// groups (AT) and the alert center (AAC).
        /// </summary>
        private static readonly string[] sharedGroups = { "AT", "AAC" };

        /// <summary>
        /// Expands a backup of the older product into a folder. A backup is a zip archive of row
        /// files, VALNEVO_&lt;group&gt;_&lt;table&gt;.xml; the shared groups and the groups of the
        /// product that the magic word names are expanded, the rows of other products are left
        /// out. Throws MyUserException when the magic word names no product, or the file is not a
        /// backup (not an archive, or no row file of the product in it).
        /// </summary>
        public static void RestoreBKUByFilterWithMagicWord(string bku, string folder, int magic)
        {
            if (!productGroups.TryGetValue(magic, out string[] groups))
                throw new MyUserException("Unknown magic word: {0}", magic);
            string[] prefixes = sharedGroups.Concat(groups).Select(g => RowFilePrefix + g + "_").ToArray();

            ZipArchive archive;
            try
            {
                archive = ZipFile.OpenRead(bku);
            }
            catch (InvalidDataException)
            {
                throw new MyUserException("{0} is not a backup file", bku);
            }

            using (archive)
            {
                int expanded = 0;
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string name = entry.Name;
                    if (!name.EndsWith(".xml", System.StringComparison.OrdinalIgnoreCase)
                        || !prefixes.Any(p => name.StartsWith(p, System.StringComparison.OrdinalIgnoreCase)))
                        continue;
                    entry.ExtractToFile(Path.Combine(folder, name), true);
                    expanded++;
                }
                if (expanded == 0)
                    throw new MyUserException("{0} is not a backup of this product: it holds none of its row files", bku);
            }
        }
    }
}
