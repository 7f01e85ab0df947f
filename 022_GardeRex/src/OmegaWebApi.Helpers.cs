using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Filter;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using Newtonsoft.Json;
using PelvatraCommon;
using PelvatraComplianceAutomator_DAL;
using PelvatraDataCommon;
using PelvatraDbAudit;
using PelvatraOmegaCommon;
using PelvatraOmegaDataCommon;

namespace GardeRex
{
    public partial class OmegaWebApi
    {
        private DomainHost _host;

        /// <summary>
        /// In a plug-in domain (OmegaDomain), opens the rule database that the domain names.
        /// </summary>
        public OmegaWebApi()
        {
            string settings = OmegaDomain.DataSettings;
            if (settings != null && !PelvatraComplianceAutomator_COPIA.Initialize(JsonConvert.DeserializeObject<CopiaSettings>(settings).type, settings))
                throw new MyUserException("The rule database of {0} cannot be opened", GetType().Assembly.GetName().Name);
        }

        public void Initialize(DomainHost host)
        {
            _host = host;
        }

        /// <summary>
        /// Logs into the file named after the plug-in in logPath, each line with the engine; with
        /// bImportant the warnings and errors also go to IMPORTANT.txt there.
        /// </summary>
        public void ConfigureLogger(string logPath, string engine, bool bImportant = true)
        {
            GlobalContext.Properties["engine"] = engine;
            var hierarchy = (Hierarchy)LogManager.GetRepository();
            hierarchy.Root.RemoveAllAppenders();
            hierarchy.Root.Level = Level.All;
            hierarchy.Root.AddAppender(FileAppender(Path.Combine(logPath, GetType().Assembly.GetName().Name + ".log"), Level.All));
            if (bImportant)
                hierarchy.Root.AddAppender(FileAppender(Path.Combine(logPath, "IMPORTANT.txt"), Level.Warn));
            hierarchy.Configured = true;
        }

        private static IAppender FileAppender(string file, Level threshold)
        {
            var layout = new PatternLayout("%date [%property{engine}] %-5level %logger - %message%newline");
            layout.ActivateOptions();
            var appender = new FileAppender { File = file, AppendToFile = true, Layout = layout, LockingModel = new FileAppender.MinimalLock() };
            appender.AddFilter(new LevelRangeFilter { LevelMin = threshold });
            appender.ActivateOptions();
            return appender;
        }

        /// <summary>
        /// The user that a change is made for: the one given, else the host's.
        /// </summary>
        private DbAuditUser GetDbAuditUser(OmegaDbAuditUser auditUser)
        {
            if (auditUser == null && _host != null)
                auditUser = _host.auditUser;
            return auditUser == null ? null : new DbAuditUser { user = auditUser.user };
        }

        /// <summary>
        /// The kind of a rule as GetList names it: OmegaSDKRuleWindowsEventLogTable is
        /// WINDOWSEVENTLOG.
        /// </summary>
        private static string GetRuleTypeString(OmegaSDKRuleTable rule)
        {
            string name = ObjectContext.GetObjectType(rule.GetType()).Name;
            return name.Substring("OmegaSDKRule".Length, name.Length - "OmegaSDKRule".Length - "Table".Length).ToUpper();
        }

        /// <summary>
        /// The folders of the older product's rule types that the importers read.
        /// </summary>
        private static readonly Dictionary<Guid, string> atFolders = new Dictionary<Guid, string>
        {
            { new Guid("7ce4bbcc-50c8-49ae-b831-4ecce3efb36c"), "Network Share Names" },
            { new Guid("ff2bef48-f03e-4e99-b660-4ed42a7d29a4"), "Network Share Groups" },
            { new Guid("3e5e9649-8015-4616-9497-bf5a4be173ba"), "Network Share Filters" },
            { new Guid("82ccbd1c-0469-4f4e-a0ef-ddfdbc3d1e71"), "Network Share Exception Lists" },
            { new Guid("a848a0e9-cd0a-4ce9-9b8f-cf42e112b2e0"), "Windows Compliance" },
            { new Guid("a848a0e9-cd0a-4ce9-9b8f-cf42e112b2e9"), "Windows Event Log" },
            { new Guid("9c49eef0-2f3d-4170-b658-0107e5313b57"), "Windows File Log" },
            { new Guid("fb8c8f2c-01f5-481e-bea2-7f127d6b3e38"), "Linux Unix File Log" },
            { new Guid("3bef50ed-36bb-46a1-8523-e347af73d084"), "Syslog" },
            { new Guid("f07e1b02-9c4d-4486-9b6b-94ee86c500ae"), "VMware Event" },
            { new Guid("495bfd56-cf16-426c-9f71-8a56e826084a"), "VMware Log" },
            { new Guid("8dc2d83c-db52-4a4d-8aab-fa6a5e2e7582"), "JSON" },
        };

        /// <summary>
        /// The older product's folder of a rule type, kept in dictCache; null for a type it does
        /// not know.
        /// </summary>
        private static string GetATFolderName(Guid ruleType, ref Dictionary<Guid, string> dictCache)
        {
            if (!dictCache.ContainsKey(ruleType))
                dictCache[ruleType] = atFolders.TryGetValue(ruleType, out string name) ? name : null;
            return dictCache[ruleType];
        }
    }
}
