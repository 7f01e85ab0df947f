using System;
using System.IO;

namespace PelvatraCommon
{
    /// <summary>
    /// What is kept of a file to tell later whether it has changed: its size and last write time.
    /// </summary>
    public class MyFileInfo
    {
        public string FullName { get; set; }
        public long Length { get; set; }
        public DateTime LastWriteTimeUtc { get; set; }

        /// <summary>
        /// The file's details now; null when it does not exist.
        /// </summary>
        public static MyFileInfo GetFileInfo(string file)
        {
            var fi = new FileInfo(file);
            if (!fi.Exists)
                return null;
            return new MyFileInfo { FullName = fi.FullName, Length = fi.Length, LastWriteTimeUtc = fi.LastWriteTimeUtc };
        }

        /// <summary>
        /// Whether the file's details differ; a file missing now (or before) counts as a change only
        /// when bMissingIsChanged.
        /// </summary>
        public static bool IsFileChanged(MyFileInfo now, MyFileInfo before, bool bMissingIsChanged)
        {
            if (now == null || before == null)
                return bMissingIsChanged && now != before;
            return now.Length != before.Length || now.LastWriteTimeUtc != before.LastWriteTimeUtc;
        }
    }
}
