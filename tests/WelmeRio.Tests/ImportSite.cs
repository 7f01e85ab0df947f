using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace WelmeRio.Tests
{
    /// <summary>
    /// A site for runs of the import program: the settings of the Omega, alert mechanism and SIEM
    /// databases in a Mono registry of its own (MONO_REGISTRY_PATH), each naming a SQLite file in
    /// the site's folder, and backups made from the row files under Backup/. Runs start in the
    /// site's folder (where they write LOGS/summary.txt) with a temporary folder of their own.
    /// Removed afterwards.
    /// </summary>
    public sealed class ImportSite : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "welmerio_" + Guid.NewGuid().ToString("N"));
        private string Registry => Path.Combine(Folder, "registry");
        private static string Program => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WelmeRio.exe");

        /// <summary>
        /// The program's log of warnings and errors, beside it.
        /// </summary>
        public static string ImportantLog => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LOGS", "IMPORTANT.txt");

        public ImportSite()
        {
            string home = Path.Combine(Folder, "aam");
            Directory.CreateDirectory(home);
            Directory.CreateDirectory(Path.Combine(Folder, "LOGS"));
            Directory.CreateDirectory(Path.Combine(Folder, "tmp"));
            WriteSettings("pelvatra_omega", "omega.db");
            WriteSettings("pelvatra_alert_mechanism", "shared.db", new XElement("value", new XAttribute("name", "HomeDir"), new XAttribute("type", "string"), home));
            WriteSettings("pelvatra_siem", "siem.db");
        }

        private void WriteSettings(string product, string database, XElement extra = null)
        {
            string key = Path.Combine(Registry, "LocalMachine", "software", "pelvatra", product);
            Directory.CreateDirectory(key);
            new XElement("values", Value("SQL_TYPE", "SQLite"), Value("SQL_DATABASE", Path.Combine(Folder, database)), extra).Save(Path.Combine(key, "values.xml"));
        }

        private static XElement Value(string name, string value) => new XElement("value", new XAttribute("name", name), new XAttribute("type", "string"), value);

        /// <summary>
        /// A backup of the row files of Backup/&lt;folder&gt; and of the further folders given
        /// (such as AT, the rows that every product's backup shares), under the file name given
        /// (which names the product).
        /// </summary>
        public string MakeBackup(string folder, string fileName, params string[] folders)
        {
            string path = Path.Combine(Folder, fileName);
            ZipFile.CreateFromDirectory(BackupFolder(folder), path);
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Update))
                foreach (string file in folders.SelectMany(f => Directory.GetFiles(BackupFolder(f))))
                    zip.CreateEntryFromFile(file, Path.GetFileName(file));
            return path;
        }

        private static string BackupFolder(string folder) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "Backup", folder);

        public string PathOf(string fileName) => Path.Combine(Folder, fileName);

        /// <summary>
        /// The connection string of one of the site's SQLite databases (omega.db: Omega, GSO and
        /// web defender tables; shared.db: AAM, CAL and Atlas; siem.db).
        /// </summary>
        public string Db(string fileName) => "Data Source=" + PathOf(fileName) + ";BinaryGUID=False";

        /// <summary>
        /// The rows that a query on one of the site's databases returns, each as its columns
        /// joined by '|'; the values given are bound to @p0, @p1, ...
        /// </summary>
        public string[] Query(string fileName, string sql, params object[] values)
        {
            using (var connection = new SQLiteConnection(Db(fileName)))
            using (var command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                var rows = new List<string>();
                using (SQLiteDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                        rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(c => Convert.ToString(reader.GetValue(c)))));
                return rows.ToArray();
            }
        }

        /// <summary>
        /// The tables of one of the site's databases that hold rows, each as "TABLE count".
        /// </summary>
        public string[] Counts(string fileName)
        {
            return Query(fileName, "SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name")
                .Select(t => t + " " + Query(fileName, "SELECT COUNT(*) FROM \"" + t + "\"")[0])
                .Where(c => !c.EndsWith(" 0")).ToArray();
        }

        /// <summary>
        /// The last run's LOGS/summary.txt: per component, "added/updated/skipped/failed/excluded".
        /// </summary>
        public Dictionary<string, string> Summary()
        {
            return File.ReadAllLines(PathOf(Path.Combine("LOGS", "summary.txt")))
                .Select(l => Regex.Match(l, @"^(.+?) \.+ : (\d+) \(Added\) (\d+) \(Updated\) (\d+) \(Skipped\) (\d+) \(Failed\) (\d+) \(Excluded\)$"))
                .ToDictionary(m => m.Groups[1].Value, m => string.Join("/", m.Groups.Cast<Group>().Skip(2).Select(g => g.Value)));
        }

        /// <summary>
        /// Runs an import of a backup of Backup/&lt;folder&gt; under the file name given, with the
        /// switches given; returns its exit code.
        /// </summary>
        public int Import(string folder, string fileName, params string[] switches)
        {
            string bku = File.Exists(PathOf(fileName)) ? PathOf(fileName) : MakeBackup(folder, fileName);
            return Run(null, new[] { "/bku=" + bku }.Concat(switches).ToArray());
        }

        /// <summary>
        /// Runs the program under Mono with the arguments and the standard input given; returns its
        /// exit code.
        /// </summary>
        public int Run(string input, params string[] args)
        {
            int before = File.Exists(ImportantLog) ? File.ReadAllLines(ImportantLog).Length : 0;
            var start = new ProcessStartInfo("mono", "\"" + Program + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = Folder,
            };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Registry;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["TMPDIR"] = Path.Combine(Folder, "tmp");
            using (Process process = Process.Start(start))
            {
                process.StandardInput.Write(input ?? string.Empty);
                process.StandardInput.Close();
                Output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Important = File.Exists(ImportantLog) ? File.ReadAllLines(ImportantLog).Skip(before).ToArray() : new string[0];
                return process.ExitCode;
            }
        }

        /// <summary>
        /// What the last run wrote to its standard output.
        /// </summary>
        public string Output { get; private set; }

        /// <summary>
        /// The warnings and errors that the last run added to the program's IMPORTANT.txt.
        /// </summary>
        public string[] Important { get; private set; }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
        }
    }
}
