/*
 * Imports Twitter, PowerShell and OpsGenie alerts from their own backup XML files into the AAM
 * alerts table, one method per alert type. Each method follows the same path. It reads the
 * optional sample list and walks the rows, dropping ignored or excluded names. It finds the alert
 * by name or creates one, copies the type's columns, and stamps the record header and checksum. It
 * then registers the alert through UpdateObjectGSO and either saves or only counts in simulation.
 * The methods differ in how they fill fields and in when UpdateObjectGSO runs. Each returns the
 * number of rows that reached the save step, or -1 when the run throws, and reports its summary
 * from finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;
using System.Data.Entity;
using log4net;
using OmegaConsole;
using System.Data;
using System.Security;

using PelvatraDataCommon.Helper;

using PelvatraCommon;
using AAM_DATA;
using AAM_DATA.Models;
using AAM_DAL;

using GSO_DAL;
using GSO_DATA;
using GSO_DATA.Models;
using ALERT_DAL;
using ALERT_DATA.Models;

using PelvatraDbAudit;
using PelvatraOmegaCommon;
using PelvatraOmegaCore;
using PelvatraOmega_DAL;
using PelvatraOmega_DATA;
using PelvatraAtlas_DAL;
using PelvatraAtlas_DATA;
using PelvatraAtlasHelper;
using PelvatraCommonWebApi;
using PelvatraCommonWebApiData;
using PelvatraGSO_DAL;
using PelvatraGSO_DATA;
using PelvatraGSO_DATA.Models;
using PelvatraGSOHelper;
using PelvatraOmegaDataLink;
using PelvatraOmegaHelperCPP;
using PelvatraAAM_DAL;

namespace WelmeRio
{
    partial class Program
    {
        /// <summary>
        /// Twitter alerts carry a logon, an encoded password and a consumer key and secret.
        /// </summary>
        private static int ImportAlertTwitter()
        {
            // The summary is created outside try so that finally can report it even when the
            // context or the files fail.
            ImportBKUSummary summary = new ImportBKUSummary();
            // Counts rows that reached the save step, failed saves included; ignored, excluded and
            // skipped rows are not counted.
            int result = 0;

            try
            {
                log.InfoFormat("Reading Twitter Alert...");
                // One context serves every row, and each SaveChanges commits everything it tracks.
                using (AAM_DataContext aamContext = AAM_COPIA.GetDbContext())
                {
                    string xmlFile = "VALNEVO_AAC_TWEET.xml";
                    List<Guid> excludeIds = null;
                    if (GlobalVariables.g_option.exclude_samples)
                    {
                        // The sample list comes from the same file name without its prefix. For
                        // example, "VALNEVO_AAC_TWEET.xml" becomes "AAC_TWEET.xml" under the
                        // sample folder's AAC subfolder. Sample ids still in use are removed from
                        // the list, so those items are imported anyway.
                        excludeIds = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + "\\AAC", xmlFile.Substring("VALNEVO_".Length))).Select(m => m.uuid).Except(GlobalVariables.g_UsedAlertOrMacros).ToList();
                    }
                    // Passed by ref to UpdateObjectGSO for every row, so its contents accumulate
                    // over the whole run.
                    List<string> successIds = new List<string>();
                    // Rows are read with the suffix option and the rename map, so name already
                    // holds the mapped alert name.
                    foreach (RSCache alertTweetObj in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, xmlFile), GlobalVariables.g_option.suffix, "ALERT", dictOld2NewName: GlobalVariables.g_dictOld2NewName))
                    {
                        Guid id = alertTweetObj.uuid;
                        string name = alertTweetObj.dictCol2Val["ALERT"];
                        bool existHZ;
                        // A false result skips the row outright, true bypasses the sample list,
                        // and null leaves it to the sample list. existHZ feeds the overwrite check
                        // below.
                        bool? explicitObj = TestExplicitObjects(name, out existHZ);

                        if (explicitObj == false)
                        {
                            summary.excluded++;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }
                        // When excludeIds is null, IndexOf yields null and null >= 0 is false, so
                        // nothing is excluded.
                        if (explicitObj != true && excludeIds?.IndexOf(id) >= 0)
                        {
                            summary.excluded++;
                            log.InfoFormat("EXCLUDED - {0}", name);
                            continue;
                        }

                        // Only Twitter alerts are matched by name. SingleOrDefault throws when two
                        // share the name, and since this lies outside the inner try, the exception
                        // reaches the outer catch and the method returns -1.
                        AlertTweetTable alertTweet = (AlertTweetTable)aamContext.alerts.OfType<AlertTweetTable>().Where(m => m.name == name).SingleOrDefault();

                        bool entityAdded = false;
                        // A new alert gets a fresh Guid; the backup uuid in id is only handed to
                        // UpdateObjectGSO.
                        if (alertTweet == null)
                        {
                            alertTweet = new AlertTweetTable
                            {
                                uuid = Guid.NewGuid(),
                                name = name,
                                alert_type = "TWEET"
                            };
                            entityAdded = true;
                        }
                        else
                        {
                            // & evaluates both operands but gives the same result as &&: an
                            // existing alert is skipped only when overwrite is off and existHZ is
                            // true.
                            if ((!GlobalVariables.g_option.overwrite) & existHZ)
                            {
                                summary.skipped++;
                                log.InfoFormat("SKIPPED - {0} (Existing)", name);
                                continue;
                            }
                        }

                        // On update these columns overwrite the stored values with whatever the
                        // row holds.
                        alertTweet.description = DictEx.GetStringValue(alertTweetObj.dictCol2Val, "DESCRIPTION");
                        alertTweet.UserAccessToken = DictEx.GetStringValue(alertTweetObj.dictCol2Val, "TW_LOGON");
                        string passwordTW = string.Empty;
                        string passwordTW_Encoded = DictEx.GetStringValue(alertTweetObj.dictCol2Val, "TW_PASSWORD");
                        // The secret is written only when an encoded password is present;
                        // otherwise an existing alert keeps its previous UserAccessSecret.
                        if (!string.IsNullOrEmpty(passwordTW_Encoded))
                        {
                            CoreHelper.DecodePassword(passwordTW_Encoded, ref passwordTW);
                            alertTweet.UserAccessSecret = passwordTW;
                        }
                        alertTweet.ConsumerKey = DictEx.GetStringValue(alertTweetObj.dictCol2Val, "CONSUMER_KEY");
                        alertTweet.ConsumerSecret = DictEx.GetStringValue(alertTweetObj.dictCol2Val, "CONSUMER_SECRET");
                        // The header is initialised and the checksum computed after all fields are
                        // set, so the checksum reflects the final values.
                        alertTweet.record_header.Initialize(entityAdded, null);
                        alertTweet.record_header.md5_checksum = alertTweet.calculateCheckSum();

                        // Only new alerts are added; an existing one was loaded through this
                        // context and is already tracked.
                        if (entityAdded)
                        {
                            aamContext.alerts.Add(alertTweet);
                        }

                        // The element name becomes "twitter" after ToLower. The call runs before
                        // the save and also in simulation mode.
                        Guid gso_element_id = new Guid("488181d1-00b4-41c6-baed-081b22f95234");
                        string gso_element_name = "Twitter".ToLower();
                        UpdateObjectGSO(name, id, alertTweet.folderPath, gso_element_name, alertTweet.uuid, gso_element_id, ref successIds);

                        try
                        {
                            // In simulation nothing is saved, but the counters and log lines match
                            // a real run.
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (entityAdded)
                                {
                                    summary.added++;
                                    log.InfoFormat("(Simulation) ADDED - {0}", name);
                                }
                                else
                                {
                                    summary.updated++;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", name);
                                }
                            }
                            else
                            {
                                aamContext.SaveChanges();
                                if (entityAdded)
                                {
                                    summary.added++;
                                    log.InfoFormat("ADDED - {0}", name);
                                }
                                else
                                {
                                    summary.updated++;
                                    log.InfoFormat("UPDATED - {0}", name);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            summary.failed++;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
                            // The context is reset after a failed save so the failing changes are
                            // not resubmitted by the next row's SaveChanges.
                            aamContext.ResetContext();
                        }
                        result++;
                    }
                    // Returning inside try still runs finally, so the summary is reported on
                    // success too.
                    return result;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("*** FAILED *** Importing Twitter Alert ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                GlobalVariables.ReportSummary("Twitter Alert", summary);
            }
            // Reached only after the outer catch, when reading or a step outside the per-row try
            // throws.
            return -1;
        }

        /// <summary>
        /// PowerShell alerts carry a script and a timeout. Unlike the Twitter importer, a name
        /// shared by several alerts resolves to the first match instead of throwing.
        /// </summary>
        private static int ImportAlertPS()
        {
            ImportBKUSummary summary = new ImportBKUSummary();
            int result = 0;

            try
            {
                log.InfoFormat("Reading PS Alert...");
                using (AAM_DataContext aamContext = AAM_COPIA.GetDbContext())
                {
                    string xmlFile = "VALNEVO_AAC_PSACTION.xml";
                    List<Guid> excludeIds = null;
                    if (GlobalVariables.g_option.exclude_samples)
                    {
                        // The sample file name is built the same way, as "AAC_PSACTION.xml" under
                        // the AAC sample folder. Ids found in g_UsedAlertOrMacros are removed before
                        // exclusion.
                        excludeIds = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + "\\AAC", xmlFile.Substring("VALNEVO_".Length))).Select(m => m.uuid).Except(GlobalVariables.g_UsedAlertOrMacros).ToList();
                    }
                    // Passed by ref to UpdateObjectGSO, which here is called only in a real run.
                    List<string> successIds = new List<string>();
                    foreach (RSCache alertPSObj in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, xmlFile), GlobalVariables.g_option.suffix, "ALERT", dictOld2NewName: GlobalVariables.g_dictOld2NewName))
                    {
                        Guid id = alertPSObj.uuid;
                        string name = alertPSObj.dictCol2Val["ALERT"];
                        bool existHZ;
                        // A false result skips the row, true bypasses the sample list, and null
                        // leaves it to the list.
                        bool? explicitObj = TestExplicitObjects(name, out existHZ);

                        if (explicitObj == false)
                        {
                            summary.excluded++;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }
                        // A null excludeIds makes the comparison false, so nothing is excluded.
                        if (explicitObj != true && excludeIds?.IndexOf(id) >= 0)
                        {
                            summary.excluded++;
                            log.InfoFormat("EXCLUDED - {0}", name);
                            continue;
                        }

                        // Only PS alerts are matched, by name; FirstOrDefault picks the first when
                        // several share it.
                        AlertPSTable alertPS = (AlertPSTable)aamContext.alerts.OfType<AlertPSTable>().Where(m => m.name == name).FirstOrDefault();

                        bool entityAdded = false;
                        if (alertPS == null)
                        {
                            alertPS = new AlertPSTable
                            {
                                uuid = Guid.NewGuid(),
                                name = name,
                                alert_type = "PS"
                            };
                            entityAdded = true;
                        }
                        else
                        {
                            // An existing alert is skipped only when overwrite is off and existHZ
                            // is set.
                            if ((!GlobalVariables.g_option.overwrite) & existHZ)
                            {
                                summary.skipped++;
                                log.InfoFormat("SKIPPED - {0} (Existing)", name);
                                continue;
                            }
                        }

                        alertPS.description = DictEx.GetStringValue(alertPSObj.dictCol2Val, "DESCRIPTION");
                        alertPS.Script = DictEx.GetStringValue(alertPSObj.dictCol2Val, "PSSCRIPT");
                        // Timeout falls back to 300 when SCRIPT_TIMEOUT yields null.
                        alertPS.Timeout = DictEx.GetIntValue(alertPSObj.dictCol2Val, "SCRIPT_TIMEOUT") ?? 300;
                        // The checksum is taken after all fields and the header are set.
                        alertPS.record_header.Initialize(entityAdded, null);
                        alertPS.record_header.md5_checksum = alertPS.calculateCheckSum();

                        if (entityAdded)
                        {
                            aamContext.alerts.Add(alertPS);
                        }

                        // Unlike the other two importers, UpdateObjectGSO is skipped in simulation
                        // and runs inside this try, so a GSO error counts as this row's failure
                        // and resets the context.
                        try
                        {
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (entityAdded)
                                {
                                    summary.added++;
                                    log.InfoFormat("(Simulation) ADDED - {0}", name);
                                }
                                else
                                {
                                    summary.updated++;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", name);
                                }
                            }
                            else
                            {
                                Guid gso_element_id = new Guid("4a9e9db4-cea9-4b47-9e38-d6acf3cdd532");
                                // The element name becomes "powershell" after ToLower.
                                string gso_element_name = "PowerShell".ToLower();
                                UpdateObjectGSO(name, id, alertPS.folderPath, gso_element_name, alertPS.uuid, gso_element_id, ref successIds);

                                aamContext.SaveChanges();
                                if (entityAdded)
                                {
                                    summary.added++;
                                    log.InfoFormat("ADDED - {0}", name);
                                }
                                else
                                {
                                    summary.updated++;
                                    log.InfoFormat("UPDATED - {0}", name);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            summary.failed++;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
                            // The reset keeps this row's failed changes out of the next row's
                            // SaveChanges.
                            aamContext.ResetContext();
                        }
                        result++;
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("*** FAILED *** Importing PS Alert ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                // The summary is reported under "PS Action Alert" on success and on failure alike.
                GlobalVariables.ReportSummary("PS Action Alert", summary);
            }
            return -1;
        }

        /// <summary>
        /// OpsGenie alerts carry message texts, teams, recipients, actions, tags and custom
        /// key/value pairs stored as JSON.
        /// </summary>
        private static int ImportAlertOpsGenie()
        {
            ImportBKUSummary summary = new ImportBKUSummary();
            int result = 0;

            try
            {
                log.InfoFormat("Reading OpsGenie Alert...");
                using (AAM_DataContext aamContext = AAM_COPIA.GetDbContext())
                {
                    string xmlFile = "VALNEVO_AAC_OPSGENIEALERT.xml";
                    List<Guid> excludeIds = null;
                    if (GlobalVariables.g_option.exclude_samples)
                    {
                        // The sample file is "AAC_OPSGENIEALERT.xml" under the AAC sample folder.
                        // Ids found in g_UsedAlertOrMacros are removed before exclusion.
                        excludeIds = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + "\\AAC", xmlFile.Substring("VALNEVO_".Length))).Select(m => m.uuid).Except(GlobalVariables.g_UsedAlertOrMacros).ToList();
                    }
                    // Passed by ref to UpdateObjectGSO for every row, so its contents accumulate
                    // across the run.
                    List<string> successIds = new List<string>();
                    foreach (RSCache alertObj in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, xmlFile), GlobalVariables.g_option.suffix, "ALERT", dictOld2NewName: GlobalVariables.g_dictOld2NewName))
                    {
                        Guid id = alertObj.uuid;
                        string name = alertObj.dictCol2Val["ALERT"];
                        bool existHZ;
                        // A false result skips the row, true bypasses the sample list, and null
                        // leaves it to the list.
                        bool? explicitObj = TestExplicitObjects(name, out existHZ);

                        if (explicitObj == false)
                        {
                            summary.excluded++;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }
                        // A null excludeIds makes the comparison false, so nothing is excluded.
                        if (explicitObj != true && excludeIds?.IndexOf(id) >= 0)
                        {
                            summary.excluded++;
                            log.InfoFormat("EXCLUDED - {0}", name);
                            continue;
                        }

                        // Only OpsGenie alerts are matched, by name; FirstOrDefault picks the
                        // first when several share it.
                        AlertOpsGenieTable alert = (AlertOpsGenieTable)aamContext.alerts.OfType<AlertOpsGenieTable>().Where(m => m.name == name).FirstOrDefault();

                        bool entityAdded = false;
                        if (alert == null)
                        {
                            alert = new AlertOpsGenieTable
                            {
                                uuid = Guid.NewGuid(),
                                name = name,
                                alert_type = "OPSGENIE"
                            };
                            entityAdded = true;
                        }
                        else
                        {
                            // An existing alert is skipped only when overwrite is off and existHZ
                            // is set.
                            if ((!GlobalVariables.g_option.overwrite) & existHZ)
                            {
                                summary.skipped++;
                                log.InfoFormat("SKIPPED - {0} (Existing)", name);
                                continue;
                            }
                        }

                        alert.description = DictEx.GetStringValue(alertObj.dictCol2Val, "DESCRIPTION");
                        alert.Message = DictEx.GetStringValue(alertObj.dictCol2Val, "MESSAGE");
                        alert.DescText = DictEx.GetStringValue(alertObj.dictCol2Val, "DESCTEXT");
                        alert.Note = DictEx.GetStringValue(alertObj.dictCol2Val, "NOTE");
                        alert.Teams = DictEx.GetStringValue(alertObj.dictCol2Val, "TEAMS");
                        alert.Recipients = DictEx.GetStringValue(alertObj.dictCol2Val, "RECIPIENTS");
                        alert.Actions = DictEx.GetStringValue(alertObj.dictCol2Val, "ACTIONS");
                        alert.Tags = DictEx.GetStringValue(alertObj.dictCol2Val, "TAGS");

                        // Custom keys and values come as two newline-separated columns paired by
                        // position; a missing column gives null through ?..
                        string[] keys = DictEx.GetStringValue(alertObj.dictCol2Val, "CUSTOM_KEYS")?.ParseStringByNewLine();
                        string[] vals = DictEx.GetStringValue(alertObj.dictCol2Val, "CUSTOM_VALUES")?.ParseStringByNewLine();
                        // Parameters is null when there are no keys. Otherwise the pairs become a
                        // JSON object; for example, keys a, b, c with values 1, 2 give
                        // {"a":"1","b":"2"}.
                        if ((keys != null) && (keys.Length > 0))
                        {
                            Dictionary<string, string> parameters = new Dictionary<string, string>();
                            // The loop stops at the shorter list, so extra keys or values are
                            // dropped. If vals is null, i < null is false, the loop never runs,
                            // and "{}" is stored.
                            for (int i = 0; (i < keys?.Length) && (i < vals?.Length); i++)
                            {
                                // The indexer lets a repeated key keep the value of its last
                                // occurrence.
                                parameters[keys[i]] = vals[i];
                            }
                            alert.Parameters = Newtonsoft.Json.JsonConvert.SerializeObject(parameters);
                        }
                        else
                            alert.Parameters = null;

                        // The checksum is taken after Parameters and the header are set, so it
                        // reflects the final values.
                        alert.record_header.Initialize(entityAdded, null);
                        alert.record_header.md5_checksum = alert.calculateCheckSum();

                        if (entityAdded)
                        {
                            aamContext.alerts.Add(alert);
                        }

                        // The element name is taken from a literal through ToLower. The call runs
                        // before the save and also in simulation mode.
                        Guid gso_element_id = new Guid("080a98cc-b3ea-46b8-8624-2cc5e1f7e376");
                        string gso_element_name = "OpsGenine".ToLower();
                        UpdateObjectGSO(name, id, alert.folderPath, gso_element_name, alert.uuid, gso_element_id, ref successIds);

                        try
                        {
                            // In simulation nothing is saved, but the counters and log lines match
                            // a real run.
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (entityAdded)
                                {
                                    summary.added++;
                                    log.InfoFormat("(Simulation) ADDED - {0}", name);
                                }
                                else
                                {
                                    summary.updated++;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", name);
                                }
                            }
                            else
                            {
                                aamContext.SaveChanges();
                                if (entityAdded)
                                {
                                    summary.added++;
                                    log.InfoFormat("ADDED - {0}", name);
                                }
                                else
                                {
                                    summary.updated++;
                                    log.InfoFormat("UPDATED - {0}", name);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            summary.failed++;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
                            // The reset keeps this row's failed changes out of the next row's
                            // SaveChanges.
                            aamContext.ResetContext();
                        }
                        result++;
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("*** FAILED *** Importing OpsGenie Alert ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                // Reported from finally, so it runs both after a normal return and after the outer
                // catch.
                GlobalVariables.ReportSummary("OpsGenie Alert", summary);
            }
            return -1;
        }
    }
}
