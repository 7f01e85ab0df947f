using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PelvatraCommon;
using PelvatraDataCommon;
using PelvatraOmegaCommon;
using PelvatraOmegaDataLink;

namespace PelvatraOmegaDataCommon
{
    /// <summary>
    /// A product's rule-store plug-in, loaded into an application domain of its own. The plug-in
    /// is the assembly named after the product's prefix (PelvatraComplianceAutomator.dll) in the
    /// folder given, beside the libraries it uses; its one class that implements
    /// OmegaWebApiInterface is created there and called through api. The plug-in opens the
    /// database that the site's settings name: it finds those settings (CopiaSettings, JSON) in
    /// DataSettings. Unloading the domain (Dispose) unloads the plug-in.
    /// </summary>
    public class OmegaDomain : IDisposable
    {
        private const string SettingsKey = "PelvatraOmegaDataCommon.DataSettings";
        private static readonly Dictionary<string, OmegaDomain> loaded = new Dictionary<string, OmegaDomain>(StringComparer.OrdinalIgnoreCase);

        private readonly string name;
        private AppDomain domain;

        public OmegaWebApiInterface api { get; }

        /// <summary>
        /// In a plug-in's domain, the settings of the database it works on; null elsewhere.
        /// </summary>
        public static string DataSettings
        {
            get
            {
                return AppDomain.CurrentDomain.GetData(SettingsKey) as string;
            }
        }

        private OmegaDomain(string assemblyPrefix, string dataSettings, string dir, string engine)
        {
            name = assemblyPrefix;
            string path = Path.Combine(dir, assemblyPrefix + ".dll");
            if (!File.Exists(path))
                throw new MyUserException("The plug-in {0} is not in {1}", assemblyPrefix, dir);

            domain = AppDomain.CreateDomain(assemblyPrefix + "@" + engine, null, new AppDomainSetup { ApplicationBase = dir });
            try
            {
                domain.SetData(SettingsKey, dataSettings);
                var loader = (PlugInLoader)domain.CreateInstanceAndUnwrap(typeof(PlugInLoader).Assembly.FullName, typeof(PlugInLoader).FullName);
                api = loader.Load(path);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// The plug-in of the product, logging into logPath (see OmegaWebApiInterface.ConfigureLogger).
        /// With reuse, the plug-in that an earlier call loaded for the product is handed out again.
        /// </summary>
        /// <param name="sqlLog">the plug-in logs the SQL it runs</param>
        public static OmegaDomain Get(string assemblyPrefix, SQLDbCfgInfo cfg, string logPath, string dir, string engine,
            bool sqlLog = false, bool reuse = true, bool bImportant = true)
        {
            lock (loaded)
            {
                if (reuse && loaded.TryGetValue(assemblyPrefix, out OmegaDomain domain))
                    return domain;

                domain = new OmegaDomain(assemblyPrefix, Link.GetJson(cfg, sqlLog, out _), dir, engine);
                domain.api.ConfigureLogger(logPath, engine, bImportant);
                if (reuse)
                    loaded[assemblyPrefix] = domain;
                return domain;
            }
        }

        public void Dispose()
        {
            lock (loaded)
            {
                if (loaded.TryGetValue(name, out OmegaDomain cached) && cached == this)
                    loaded.Remove(name);
            }
            if (domain != null)
                AppDomain.Unload(domain);
            domain = null;
        }

        /// <summary>
        /// Runs in the plug-in's domain: loads the plug-in and creates its api there.
        /// </summary>
        private class PlugInLoader : MarshalByRefObject
        {
            public OmegaWebApiInterface Load(string path)
            {
                Type type = Assembly.LoadFrom(path).GetTypes().FirstOrDefault(t => t.IsClass && !t.IsAbstract && typeof(OmegaWebApiInterface).IsAssignableFrom(t));
                if (type == null)
                {
                    throw new MyUserException("{0} holds no rule-store plug-in", path);
                }
                return (OmegaWebApiInterface)Activator.CreateInstance(type);
            }
        }
    }

    /// <summary>
    /// A product's plug-in, loaded for as long as the shell is not disposed, over the database
    /// that the site's Omega settings name (HKLM\Software\Pelvatra\PELVATRA_OMEGA, see
    /// SQLConfigInfo). The plug-in is the one beside this library; it logs into the LOGS folder there.
    /// </summary>
    public class OmegaDomainShell : IDisposable
    {
        public const string OmegaRegKey = Link.OmegaRegKey;

        private readonly OmegaDomain domain;

        public OmegaWebApiInterface api
        {
            get
            {
                return domain.api;
            }
        }

        public OmegaDomainShell(string assemblyPrefix)
        {
            string dir = Path.GetDirectoryName(typeof(OmegaDomain).Assembly.Location);
            SQLDbCfgInfo cfg = Link.ReadSettings("Pelvatra Omega", OmegaRegKey, dir);
            domain = OmegaDomain.Get(assemblyPrefix, cfg, Path.Combine(dir, "LOGS"), dir, Environment.MachineName, reuse: false);
        }

        public void Dispose()
        {
            domain.Dispose();
        }
    }
}
