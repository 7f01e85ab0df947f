// Stands in for the Zip component of /n software IPWorks Zip (commercial, served by no registry):
// the members that the parts call, over System.IO.Compression.
using System;
using System.IO;
using System.IO.Compression;

namespace nsoftware.IPWorksZip
{
    /// <summary>
    /// Reads a zip archive from a stream and extracts its files under a folder.
    /// </summary>
    public class Zip : IDisposable
    {
        private Stream input;
        private ZipArchive archive;

        /// <summary>
        /// The runtime licence of the component; taken as given.
        /// </summary>
        public string RuntimeLicense { get; set; }

        /// <summary>
        /// The folder that ExtractAll writes into.
        /// </summary>
        public string ExtractToPath { get; set; }

        public void SetArchiveInputStream(Stream stream)
        {
            input = stream;
        }

        /// <summary>
        /// Reads the archive's table of contents.
        /// </summary>
        public void Scan()
        {
            archive?.Dispose();
            if (input == null)
            {
                throw new InvalidOperationException("No archive to scan");
            }
            archive = new ZipArchive(input, ZipArchiveMode.Read, true);
        }

        /// <summary>
        /// Extracts every file of the archive under ExtractToPath, keeping its folders and
        /// overwriting files that are already there.
        /// </summary>
        public void ExtractAll()
        {
            if (archive == null)
                Scan();
            foreach (ZipArchiveEntry entry in archive.Entries)
            {
                string path = Path.Combine(ExtractToPath, entry.FullName);
                if (entry.FullName.EndsWith("/"))
                {
                    Directory.CreateDirectory(path);
                    continue;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                entry.ExtractToFile(path, true);
            }
        }

        public void Dispose()
        {
            archive?.Dispose();
            archive = null;
        }
    }
}
