/*
 * Builds a throwaway SQLite site for runs of the demo-site program under Mono and removes it
 * afterwards. The constructor first creates the folders. It then writes one settings key per
 * product into a private Mono registry folder, writes the engine config with DEMO_SITE set to NO,
 * and removes any leftover template. Finally it initializes the Omega and GSO layers on the Omega
 * database and seeds an engine row for this machine and the baseline rules. Run points
 * MONO_REGISTRY_PATH, MONO_IOMAP and TMPDIR into the site, so the program reads these settings and
 * writes temp files under Folder. Dispose releases SQLite handles before deleting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using PelvatraDataCommon;
using PelvatraGSO_DAL;
using PelvatraGSO_DATA.Models;
using PelvatraOmega_DAL;
using PelvatraOmega_DATA.Models;

namespace DemoSite.Tests
{
    /// <summary>
    /// A SQLite site for runs of the demo-site program: the settings of Omega, the alert
    /// mechanism, the forecaster and SIEM in a Mono registry of its own (MONO_REGISTRY_PATH), the
    /// homes of the alert mechanism and the forecaster with their WO folders, one engine on this
    /// machine with its PelvatraOmegaMain.exe.config, the baseline rules that the demo relators
    /// run, and a temp folder of its own. Removed afterwards.
    /// </summary>
    public sealed class DemoSite : IDisposable
    {
        /// <summary>
        /// A unique folder per instance; every other path of the site is built from it.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "demo_" + Guid.NewGuid().ToString("N"));
        public string AamHome => Path.Combine(Folder, "aam");
        public string AofHome => Path.Combine(Folder, "aof");
        public string EngineConfig => Path.Combine(Folder, "engine", "PelvatraOmegaMain.exe.config");
        public string OmegaDatabase => Path.Combine(Folder, "omega.db");
        public string SharedDatabase => Path.Combine(AamHome, "aam.db");
        public string AofDatabase => Path.Combine(AofHome, "aof.db");
        /// <summary>
        /// The template and the log sit beside the test binaries, outside Folder, and are shared by
        /// every site. That is why the template is deleted on both construction and disposal.
        /// </summary>
        public string Template => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TDG.json.tmpl");
        public static string Log => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LOGS", "PririTra.log");
        private string Temp => Path.Combine(Folder, "tmp");
        private string Registry => Path.Combine(Folder, "registry");

        public DemoSite()
        {
            // The WO folders under each home must exist before the program writes work orders into
            // them.
            foreach (string folder in new[] { Path.Combine(AamHome, "WO"), Path.Combine(AofHome, "WO"), Path.GetDirectoryName(EngineConfig), Temp })
                Directory.CreateDirectory(folder);
            // Omega and SIEM get no home, so a null is passed and WriteKey writes no HomeDir value
            // for them.
            WriteKey("pelvatra_omega", OmegaDatabase, null);
            WriteKey("pelvatra_alert_mechanism", SharedDatabase, AamHome);
            WriteKey("pelvatra_omega_forecaster", AofDatabase, AofHome);
            WriteKey("pelvatra_siem", Path.Combine(Folder, "siem.db"), null);
            File.WriteAllText(EngineConfig, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n  <appSettings>\n    <add key=\"DEMO_SITE\" value=\"NO\" />\n  </appSettings>\n</configuration>\n");
            // Removing any template left by an earlier run lets tests tell whether this run wrote
            // one.
            File.Delete(Template);

            string omega = CopiaSettings.SqliteJson(OmegaDatabase, false);
            // Both layers share the Omega database. If either fails, the exception stops the test
            // before any run starts.
            if (!PelvatraOmega_COPIA.Initialize(CopiaDbType.SQLite, omega) || !PelvatraGSO_COPIA.Initialize(CopiaDbType.SQLite, omega))
                throw new InvalidOperationException("The Omega database cannot be prepared");
            using (var context = PelvatraGSO_COPIA.GetDbContext())
            {
                // The engine row carries this machine's name and a home_path equal to the folder
                // holding EngineConfig.
                context.omegamotors.Add(Stamp(new OmegaMotorTable { uuid = Guid.NewGuid(), name = Environment.MachineName, NETBIOS = Environment.MachineName, home_path = Path.GetDirectoryName(EngineConfig) }));
                context.SaveChanges();
            }
            using (var context = PelvatraOmega_COPIA.GetDbContext())
            {
                context.omegabaselinerules.Add(Stamp(new OmegaRuleSLATable { uuid = Guid.NewGuid(), name = "NDE_CONNECTIVITY", console_comment = "Check the network" }));
                // The performance rules are seeded with an occurrence of 2, which the history test
                // expects to see as AlertAfterOccurTimes.
                foreach (string rule in new[] { "PRF_CPU_OVERLOAD", "PRF_RAM_SHORTAGE", "PRF_NET_OVERLOAD", "PRF_DISK_ALL_5" })
                    context.omegabaselinerules.Add(Stamp(new OmegaRulePerfTable { uuid = Guid.NewGuid(), name = rule, check_occurrence = true, occurrence = 2 }));
                context.SaveChanges();
            }
        }

        private static T Stamp<T>(T row) where T : DbObject
        {
            row.record_header.Initialize(true);
            row.record_header.md5_checksum = row.calculateCheckSum();
            return row;
        }

        private void WriteKey(string product, string database, string home)
        {
            // Mono's file-based registry stores each key as a folder and keeps that key's values
            // in a values.xml file inside it.
            string key = Path.Combine(Registry, "LocalMachine", "software", "pelvatra", product);
            Directory.CreateDirectory(key);
            // XElement ignores null content, so when home is null no HomeDir value element is
            // written.
            new XElement("values", Value("SQL_TYPE", "SQLite"), Value("SQL_DATABASE", database), home == null ? null : Value("HomeDir", home)).Save(Path.Combine(key, "values.xml"));
        }

        private static XElement Value(string name, string value) => new XElement("value", new XAttribute("name", name), new XAttribute("type", "string"), value);

        /// <summary>
        /// Runs the program under Mono with the arguments; returns its exit code.
        /// </summary>
        public int Run(params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PririTra.exe");
            // Each argument is wrapped in quotes so that values containing spaces, such as paths,
            // reach the program whole.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Registry;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["TMPDIR"] = Temp;
            using (Process process = Process.Start(start))
            {
                // stderr is read asynchronously while stdout is read synchronously, so neither
                // pipe can fill up and block the child. Both outputs are discarded; only the exit
                // code is returned.
                var stderr = process.StandardError.ReadToEndAsync();
                process.StandardOutput.ReadToEnd();
                stderr.Wait();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        public string[] WorkOrders(string home) => Directory.GetFiles(Path.Combine(home, "WO"), "*.WO");

        public void Dispose()
        {
            // SQLite pools keep connections, and finalizers may still hold handles. Clearing the
            // pools and running the finalizers releases the files so the recursive delete does not
            // hit locked database files.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            File.Delete(Template);
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
        }
    }
}
