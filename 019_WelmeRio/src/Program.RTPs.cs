using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security.Principal;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using log4net;
using log4net.Config;
using PelvatraCommon;
using PelvatraDataCommon;
using PelvatraOmegaCommon;
using PelvatraDbAudit;
using PelvatraOmegaWebDefender_DATA;
using PelvatraOmegaWebDefender_DATA.Models;
using PelvatraOmegaWebDefender_DAL;

namespace WelmeRio
{
    internal partial class Program
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private static string LogPath = String.Empty;
        private static Dictionary<Guid, Dictionary<string, string>> g_dictNetworkGroup = new Dictionary<Guid, Dictionary<string, string>>();

        /// <summary>
        /// Restores web-session rules from the backup into the configured database. Returns the
        /// number of rules that reached the save or simulation step, failed saves included, or -1
        /// if anything outside the per-rule save throws. bku is assigned first, so the caller still
        /// gets partial counts after a -1.
        /// </summary>
        private static int ImportRTPs(out ImportBKUSummary bku, string assembly_prefix)
        {
            var global_prefix_guid = new Guid("263590bf-4610-4152-8ba4-48a733089e6d");

            bku = new ImportBKUSummary();

            var count = 0;

            try
            {
                var sqlDbCfgInfo = "";
                // Each database type builds its own configuration text and must initialize
                // successfully before a context is opened. A failure aborts the whole import
                // through the outer catch.
                switch (GlobalVariables.g_SQLDbCfgInfo.SqlType)
                {
                    case SQLType.SqlServer:
                        var sqlServer = GlobalVariables.g_SQLDbCfgInfo.SqlServer;
                        var sqlDatabase = GlobalVariables.g_SQLDbCfgInfo.SqlDatabase;
                        var sqlLogonOption = GlobalVariables.g_SQLDbCfgInfo.LogonOption;
                        var sqlLogon = GlobalVariables.g_SQLDbCfgInfo.SqlLogon;
                        var sqlPassword = GlobalVariables.g_SQLDbCfgInfo.SqlPassword;
                        var trust_server_certificate = GlobalVariables.g_SQLDbCfgInfo.TrustServerCertificate;
                        var encrypt = GlobalVariables.g_SQLDbCfgInfo.Encrypt;
                        sqlDbCfgInfo = PelvatraOmegaWebDefender_COPIA.GetSqlServerJson(
                            sqlServer,
                            sqlDatabase,
                            sqlLogonOption != null ? PelvatraCommon.Utilities.GetEnumDescription(sqlLogonOption.Value) : null,
                            sqlLogon,
                            sqlPassword,
                            trust_server_certificate,
                            encrypt,
                            GlobalVariables.g_bSqlLog
                        );
                        if (!PelvatraOmegaWebDefender_COPIA.Initialize(PelvatraOmegaWebDefender_DBType.SqlServer, sqlDbCfgInfo))
                        {
                            throw new MyUserException("Failed to read Pelvatra Omega Web Defender SQL configuration");
                        }

                        break;
                    case SQLType.SqlServerCompact:
                        sqlDbCfgInfo = PelvatraOmegaWebDefender_COPIA.GetSqlServerCompactJson(GlobalVariables.g_SQLDbCfgInfo.SqlDatabase, GlobalVariables.g_bSqlLog);
                        if (!PelvatraOmegaWebDefender_COPIA.Initialize(PelvatraOmegaWebDefender_DBType.SqlServerCompact, sqlDbCfgInfo))
                        {
                            throw new MyUserException("Failed to read Pelvatra Omega Web Defender SQL configuration");
                        }

                        break;
                    case SQLType.SQLite:
                        sqlDbCfgInfo = PelvatraOmegaWebDefender_COPIA.GetSqliteJson(GlobalVariables.g_SQLDbCfgInfo.SqlDatabase, GlobalVariables.g_bSqlLog);
                        if (!PelvatraOmegaWebDefender_COPIA.Initialize(PelvatraOmegaWebDefender_DBType.SQLite, sqlDbCfgInfo))
                        {
                            throw new MyUserException("Failed to read Pelvatra Omega Web Defender SQL configuration");
                        }

                        break;
                }

                log.InfoFormat("Reading Pelvatra Sentinel RTPs...");

                using (var ctx = PelvatraOmegaWebDefender_COPIA.GetDbContext (null))
                {
                    // Seeds the map with web-session rules already in the database, so the
                    // defined-rule names built at the end include rules absent from the backup.
                    ctx.omegasdkrules.OfType<OmegaSDKRuleWebSessionTable>().Select (m => new { name = m.name, uuid = m.uuid }).ToList ().ForEach (m => {
                        GlobalVariables.g_Uid2RTP [m.uuid] = m.name;
                    });
                    var rs_cache = RSCache.ReadXml (Path.Combine (GlobalVariables.g_WorkFolder, "VALNEVO_AD_RTP.xml"));
                    GlobalVariables.g_UsedRules = rs_cache.Where (m => GlobalVariables.g_UsedRTPs.Contains (m.uuid)).Select (m => m.dictCol2Val ["NAME"]).ToList ();
                    List<Guid> excluded_uuid_list = null;
                    // With no used rules, every sample uuid is excluded. Otherwise the samples
                    // whose names match a used rule are kept.
                    if (GlobalVariables.g_option.exclude_samples) {
                        var sample_rs_cache = RSCache.ReadXml (Path.Combine (GlobalVariables.g_ATSampleFolder + "\\AD", "VALNEVO_AD_RTP.xml"));
                        if (GlobalVariables.g_UsedRules?.Count > 0) {
                            var used_uuid = sample_rs_cache.Where (m => GlobalVariables.g_UsedRules.IndexOf (m.dictCol2Val.GetStringValue ("NAME")) >= 0).Select (m => m.uuid).ToList ();
                            excluded_uuid_list = sample_rs_cache.Select (m => m.uuid).Except (used_uuid).ToList ();
                        } else {
                            excluded_uuid_list = sample_rs_cache.Select (m => m.uuid).ToList ();
                        }
                    }
                    foreach (var s in rs_cache)
                    {
                        var uuid = s.uuid;
                        var name = s.dictCol2Val["NAME"];

                        GlobalVariables.g_Uid2RTP[uuid] = name;

                        // The result is three-valued. False always ignores the rule, true lets it
                        // bypass the sample exclusion below, and null leaves it to that check.
                        var explicitObjectMatched = TestExplicitObjects(name, out var toggle_to);
                        if (explicitObjectMatched == false)
                        {
                            bku.excluded++;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }
                        // A sample rule is dropped only if its name is also absent from the used
                        // rules. That check ignores case, unlike the IndexOf match used to build
                        // the list.
                        if (explicitObjectMatched != true && excluded_uuid_list?.IndexOf (s.uuid) >= 0) {
                            if (GlobalVariables.g_UsedRules?.Any (m => string.Compare (m, name, true) == 0) == false) {
                                bku.excluded++;
                                log.InfoFormat("EXCLUDED - {0}", name);
                                continue;
                            }
                        }

                        // The name lookup spans every rule type. Without overwrite, a same-named
                        // rule of another type counts as skipped. With overwrite, it is dropped
                        // below without touching any counter.
                        var rsInfo = ctx.omegasdkrules.Where(m => m.name == name).FirstOrDefault();
                        if (rsInfo != null && GlobalVariables.g_option.overwrite == false)
                        {
                            bku.skipped++;
                            log.InfoFormat("SKIPPED - {0} (Existing)", name);
                            continue;
                        }

                        var newRSInfo = false;
                        Guid uuid_prefix;
                        if (rsInfo == null)
                        {
                            newRSInfo = true;
                            rsInfo = new OmegaSDKRuleWebSessionTable
                            {
                                uuid = Guid.NewGuid(),
                                name = name,
                            };
                            uuid_prefix = global_prefix_guid;
                        }
                        else
                        {
                            if ((rsInfo as OmegaSDKRuleWebSessionTable) == null)
                            {
                                log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
                                continue;
                            }
                            uuid_prefix = global_prefix_guid;
                        }
                        s.FillRuleBaseInfo(rsInfo, uuid_prefix);
                        (rsInfo as OmegaSDKRuleWebSessionTable).rtp = s.GetStringValue("RTP");
                        (rsInfo as OmegaSDKRuleWebSessionTable).vbscript = s.GetStringValue("VBSCRIPT");
                        (rsInfo as OmegaSDKRuleWebSessionTable).parameters = s.GetStringValue("PARAMETERS");
                        (rsInfo as OmegaSDKRuleWebSessionTable).disable_new_window = s.GetIntValue("DISABLENEWWINDOW") > 0;
                        (rsInfo as OmegaSDKRuleWebSessionTable).re_run_script = s.GetIntValue("RE_RUN_SCRIPT") ?? 0;
                        (rsInfo as OmegaSDKRuleWebSessionTable).timeout = s.GetIntValue("TIMEOUT") ?? 0;
                        (rsInfo as OmegaSDKRuleWebSessionTable).no_external_url = s.GetIntValue("NO_EXTERNAL_URL") > 0;
                        (rsInfo as OmegaSDKRuleWebSessionTable).slow_mo = s.GetIntValue("SLOWMO");
                        (rsInfo as OmegaSDKRuleWebSessionTable).headless_off = s.GetIntValue("HEADLESS_OFF") > 0;
                        (rsInfo as OmegaSDKRuleWebSessionTable).incognito = s.GetIntValue("INCOGNITO") > 0;
                        (rsInfo as OmegaSDKRuleWebSessionTable).viewport = s.GetStringValue("VIEWPORT");
                        (rsInfo as OmegaSDKRuleWebSessionTable).extra_arguments = s.GetStringValue("EXTRA_ARGS");
                        // The header is initialized and the checksum taken only after every field
                        // is assigned. Fields set after the checksum would not be reflected in it.
                        rsInfo.record_header.Initialize(newRSInfo);
                        rsInfo.record_header.md5_checksum = rsInfo.calculateCheckSum();

                        if (newRSInfo)
                        {
                            // Under simulation the new entity is added but SaveChanges is never
                            // called, so nothing is written before the context is disposed.
                            ctx.omegasdkrules.Add(rsInfo);
                        }

                        try
                        {
                            if (GlobalVariables.g_option.simulate == true)
                            {
                                if (newRSInfo)
                                {
                                    bku.added++;
                                    log.InfoFormat("(Simulation) ADDED - {0}", name);
                                }
                                else
                                {
                                    bku.updated++;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", name);
                                }
                            }
                            else
                            {
                                // Saving one rule at a time confines a failure to that rule. It is
                                // counted and logged, and the context is reset before the next
                                // rule.
                                ctx.SaveChanges();

                                if (newRSInfo)
                                {
                                    bku.added++;
                                    log.InfoFormat("ADDED - {0}", name);
                                }
                                else
                                {
                                    bku.updated++;
                                    log.InfoFormat("UPDATED - {0}", name);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            bku.failed++;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
                            PelvatraDataCommon.Helper.Utilities.ResetContext(ctx);
                        }

                        // Excluded, ignored, skipped and type-mismatched rules never reach this
                        // point, so they are not counted.
                        count++;
                    }

                    // Keys are upper-cased names mapped to their original spelling. Names
                    // differing only in case collapse to one entry, and the last one seen wins.
                    var definedRules = new Dictionary<string, string>();
                    GlobalVariables.g_Uid2RTP.Values.ToList().ForEach(m => definedRules[m.ToUpper()] = m);
                    // Stored under the upper-cased assembly prefix, replacing any earlier entry
                    // for that prefix.
                    GlobalVariables.g_dictDefinedRules[assembly_prefix.ToUpper()] = definedRules;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("*** FAILED *** Importing Pelvatra Sentinel Rules ({0})", ex.ExceptionSimpleToString());

                return -1;
            }

            return count;
        }
    }
}
