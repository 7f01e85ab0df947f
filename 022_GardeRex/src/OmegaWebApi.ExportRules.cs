/*
 * Writes every stored SDK rule out as JSON, one file per rule class, into a given folder.
 * ExportRules makes sure the folder exists, opens a database context, and then queries each rule
 * class by type. Each query sorts by name and serializes the list into its own lowercased file
 * name. The context lives only for the duration of the export and is disposed when it ends.
 */
using PelvatraCommon;
using System;
using System.Data.Entity;
using System.Linq;
using PelvatraComplianceAutomator_DATA;
using PelvatraComplianceAutomator_DATA.Models;
using PelvatraComplianceAutomator_DAL;
using PelvatraCommonWebApiData;
using PelvatraDataCommon;
using log4net;
using System.Reflection;
using System.IO;
using GardeRexData;
using Newtonsoft.Json.Linq;
using PelvatraCommonWebApiData.Http.POST;
using Newtonsoft.Json;
using PelvatraCommonWebApiData.Http.SEARCH;
using static PelvatraOmegaCommon.ImportBKUSummary;
using PelvatraComplianceAutomator_DAL.Locator;
using PelvatraOmegaCommon;

namespace GardeRex
{
    public partial class OmegaWebApi : MyMarshalByRefObject, OmegaWebApiInterface
    {

        /// <summary>
        /// Logger named after the declaring class, shared by all instances of this partial class.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region ExportRules

        /// <summary>
        /// The folder is used as a path prefix with a backslash separator, so it should be given
        /// without a trailing separator.
        /// </summary>
        public void ExportRules(string folder)
        {
            // CreateDirectory also creates any missing parent directories, so a nested path that
            // does not exist yet still works.
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            // All eleven queries share this one context, and it is disposed after the last file is
            // written.
            using (var ctx = PelvatraComplianceAutomator_COPIA.GetDbContext(null))
            {

                // OfType filters the shared rule set down to one class, and sorting by name keeps
                // the file order stable between exports.
                var ps = ctx.omegasdkrules.OfType<OmegaSDKRulePSTable>().OrderBy(a => a.name).ToList();
                // ToLower applies only to the literal and not to the folder, so
                // "\\WindowsCompliance.json" below becomes "\\windowscompliance.json" while the
                // folder keeps its case. Ignoring reference loops drops back-references that would
                // otherwise make serialization fail on cycles. WriteAllText replaces any existing
                // file.
                File.WriteAllText(folder + "\\ps.json".ToLower(), JToken.FromObject(ps, new JsonSerializer() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }).ToString());

                // The remaining blocks repeat the same query, sort and write for each other rule
                // class.
                var x2 = ctx.omegasdkrules.OfType<OmegaSDKRuleWindowsComplianceTable>().OrderBy(a => a.name).ToList();
                File.WriteAllText(folder + "\\WindowsCompliance.json".ToLower(), JToken.FromObject(x2, new JsonSerializer() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }).ToString());

                var x3 = ctx.omegasdkrules.OfType<OmegaSDKRuleWindowsEventLogTable>().OrderBy(a => a.name).ToList();
                File.WriteAllText(folder + "\\WindowsEventLog.json".ToLower(), JToken.FromObject(x3, new JsonSerializer() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }).ToString());

                var x4 = ctx.omegasdkrules.OfType<OmegaSDKRuleWindowsFileLogTable>().OrderBy(a => a.name).ToList();
                File.WriteAllText(folder + "\\WindowsFileLog.json".ToLower(), JToken.FromObject(x4, new JsonSerializer() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }).ToString());

                var x5 = ctx.omegasdkrules.OfType<OmegaSDKRuleLINUXUnixFileLogTable>().OrderBy(a => a.name).ToList();
                File.WriteAllText(folder + "\\LINUXUnixFileLog.json".ToLower(), JToken.FromObject(x5, new JsonSerializer() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }).ToString());

                var x6 = ctx.omegasdkrules.OfType<OmegaSDKRuleSYSLOGTable>().OrderBy(a => a.name).ToList();
                File.WriteAllText(folder + "\\SYSLOG.json".ToLower(), JToken.FromObject(x6, new JsonSerializer() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }).ToString());

                var x7 = ctx.omegasdkrules.OfType<OmegaSDKRuleSQLServerLogTable>().OrderBy(a => a.name).ToList();
                File.WriteAllText(folder + "\\SQLServerLog.json".ToLower(), JToken.FromObject(x7, new JsonSerializer() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }).ToString());

                var x8 = ctx.omegasdkrules.OfType<OmegaSDKRuleMicrosoft365AuditLogTable>().OrderBy(a => a.name).ToList();
                File.WriteAllText(folder + "\\Microsoft365AuditLog.json".ToLower(), JToken.FromObject(x8, new JsonSerializer() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }).ToString());

                var x9 = ctx.omegasdkrules.OfType<OmegaSDKRuleWindowsNetworkShareTable>().OrderBy(a => a.name).ToList();
                File.WriteAllText(folder + "\\WindowsNetworkShare.json".ToLower(), JToken.FromObject(x9, new JsonSerializer() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }).ToString());

                var x10 = ctx.omegasdkrules.OfType<OmegaSDKRuleVMwareLogTable>().OrderBy(a => a.name).ToList();
                File.WriteAllText(folder + "\\VMwareLog.json".ToLower(), JToken.FromObject(x10, new JsonSerializer() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }).ToString());

                // Each rule class gets one block here, so a class missing a block is left out of
                // the export without any error.
                var x11 = ctx.omegasdkrules.OfType<OmegaSDKRuleVMwareEventTable>().OrderBy(a => a.name).ToList();
                File.WriteAllText(folder + "\\VMwareEvent.json".ToLower(), JToken.FromObject(x11, new JsonSerializer() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }).ToString());

            }

        }

        #endregion // ExportRules

    }
}
