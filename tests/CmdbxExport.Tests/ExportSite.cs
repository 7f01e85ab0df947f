using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;

namespace CmdbxExport.Tests
{
    /// <summary>
    /// A site for runs of the export program: a home directory, and the settings of the alert
    /// mechanism in a Mono registry of its own (MONO_REGISTRY_PATH), naming a SQLite Atlas database
    /// in that home directory. Removed afterwards.
    /// </summary>
    public sealed class ExportSite : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "cmdbx_" + Guid.NewGuid().ToString("N"));
        public string Home => Path.Combine(Folder, "home");
        public string Database => Path.Combine(Home, "atlas.db");
        public string ExportFile => Path.Combine(Folder, "export.json");
        private string Registry => Path.Combine(Folder, "registry");

        /// <param name="engineAlias">keeps the home directory under the subkey of this alias</param>
        /// <param name="withHome">whether the settings name the home directory</param>
        public ExportSite(string engineAlias = null, bool withHome = true)
        {
            Directory.CreateDirectory(Home);
            string key = Path.Combine(Registry, "LocalMachine", "software", "argent", "argent_alert_mechanism");
            WriteValues(key, new XElement("values", Value("SQL_TYPE", "SQLite"), Value("SQL_DATABASE", "atlas.db"), withHome && engineAlias == null ? Value("HomeDir", Home) : null));
            if (engineAlias != null)
                WriteValues(Path.Combine(key, engineAlias.ToLowerInvariant()), new XElement("values", withHome ? Value("HomeDir", Home) : null));
        }

        private static XElement Value(string name, string value) => new XElement("value", new XAttribute("name", name), new XAttribute("type", "string"), value);

        private static void WriteValues(string key, XElement values)
        {
            Directory.CreateDirectory(key);
            values.Save(Path.Combine(key, "values.xml"));
        }

        /// <summary>
        /// Runs the program under Mono with the arguments; returns its exit code.
        /// </summary>
        public int Run(out string output, out string error, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ARGENT_OMEGA_CMDBX_EXPORT.exe");
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Registry;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(start))
            {
                var stderr = process.StandardError.ReadToEndAsync();
                output = process.StandardOutput.ReadToEnd();
                error = stderr.Result;
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        public void Dispose()
        {
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
        }
    }
}
