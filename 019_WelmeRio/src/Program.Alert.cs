/*
 * Imports three kinds of alert definitions from XML exports in the work folder into the database:
 * Service Manager alerts, ServiceNow alerts and Unix/Linux script actions, with one method per
 * kind and the same pipeline in each. Each method reads its rows through RSCache.ReadXml and drops
 * rows that TestExplicitObjects rejects or whose uuid matches an unused sample. It then looks up
 * an existing alert of the matching subtype by name, creates or updates it, fills the
 * type-specific fields, refreshes its record header and checksum, places it in a folder through
 * UpdateObjectGSO and saves. The counters in an ImportBKUSummary are reported through
 * GlobalVariables.ReportSummary whether the method finishes or fails. Options in
 * GlobalVariables.g_option decide sample exclusion, overwriting and whether changes are really
 * saved.
 */
using PelvatraCommon;
using PelvatraDataCommon.Helper;
using Utilities = PelvatraDataCommon.Helper.Utilities;
using PelvatraOmegaCommon;
using PelvatraRTCore;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WelmeRio
{
    partial class Program
    {
        /// <summary>
        /// Imports Service Manager alerts and returns how many rows reached the save step, failed
        /// saves included. Rows that are ignored, excluded or skipped are not counted. Returns -1
        /// if reading a file or any other step outside the per-row save throws.
        /// </summary>
        private static int ImportAlertServiceManager()
        {
            int iRet = 0;

            // Declared outside the try so the finally block can still report the counts gathered
            // before a failure.
            var operationSummary = new ImportBKUSummary();

            try
            {
                log.InfoFormat("Reading Service Manager Alert...");

                // One context serves every row of the file. A failed save resets this same
                // instance instead of ending the loop, so later rows keep using it.
                using (var db = AAM_DAL.AAM_COPIA.GetDbContext())
                {
                    string fileName = @"VALNEVO_AAC_SERVICEMANAGERALERT.xml";
                    // Stays null when sample exclusion is off. The null-conditional check below
                    // then evaluates to null, which is not >= 0, so no row is excluded.
                    List<Guid> excludeds = null;

                    if (GlobalVariables.g_option.exclude_samples)
                    {
                        // The sample file has the same name without the prefix, e.g.
                        // "VALNEVO_AAC_SERVICEMANAGERALERT.xml" is read as
                        // "AAC_SERVICEMANAGERALERT.xml" under the sample folder's AAC subfolder.
                        // Sample uuids that appear in g_UsedAlertOrMacros are removed, so samples
                        // referenced elsewhere are still imported.
                        excludeds = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + @"\AAC", fileName.Substring("VALNEVO_".Length))).Select(m => m.uuid)
                            .Except(GlobalVariables.g_UsedAlertOrMacros).ToList();
                    }

                    // The same list instance is passed by ref to UpdateObjectGSO on every row of
                    // this file, so whatever it holds carries over from one alert to the next
                    // within this method.
                    List<string> objectPaths = new List<string> { };

                    // The configured suffix, the ALERT column name and the old-to-new name map are
                    // all handed to RSCache.ReadXml together with the work-folder path.
                    foreach (var m in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, fileName), GlobalVariables.g_option.suffix, "ALERT", GlobalVariables.g_dictOld2NewName))
                    {
                        // The file's uuid is used only for sample matching and for
                        // UpdateObjectGSO. A new database row gets its own Guid.NewGuid() below,
                        // so the two need not match.
                        Guid uuid = m.uuid;

                        string objectName = m.dictCol2Val["ALERT"];

                        bool hasName;

                        // Three-way result: false drops the row as ignored, true bypasses the
                        // sample exclusion, and null leaves the normal rules in force. hasName
                        // feeds the overwrite check further down.
                        bool? isExplicitlyToReplace = TestExplicitObjects(objectName, out hasName);

                        if (isExplicitlyToReplace == false)
                        {
                            operationSummary.excluded++;
                            log.InfoFormat("IGNORED - {0}", objectName);
                            continue;
                        }

                        // Applied only when the name was not explicitly marked true. A listed
                        // sample uuid is dropped here even if an alert of that name already exists
                        // in the database.
                        if (isExplicitlyToReplace != true && excludeds?.IndexOf(uuid) >= 0)
                        {
                            operationSummary.excluded++;
                            log.InfoFormat("EXCLUDED - {0}", objectName);
                            continue;
                        }

                        //Check Exist
                        var alert = db.alerts.OfType<AAM_DATA.Models.AlertServiceManagerTable>().Where(c => c.name == objectName).FirstOrDefault();

                        // Existing rows are matched by name only among Service Manager alerts, so
                        // an alert of another type with the same name is not found here.
                        bool isNew = alert == null;

                        if (isNew)
                        {
                            // A new alert gets a fresh uuid and the imported name. Its other
                            // fields are filled by the same code that updates existing alerts.
                            alert = new AAM_DATA.Models.AlertServiceManagerTable
                            {
                                uuid = Guid.NewGuid(),
                                name = objectName,
                            };
                            alert.alert_type = "OPSGENIE";
                        }
                        else
                        {
                            //Skip if exists
                            if (!GlobalVariables.g_option.overwrite && hasName)
                            {
                                // An existing alert is skipped only when overwrite is off and
                                // hasName is true. With hasName false, it falls through and is
                                // updated even without overwrite.
                                operationSummary.skipped++;
                                log.InfoFormat("SKIPPED - {0} (Existing)", objectName);
                                continue;
                            }
                        }

                        //DESCRIPTION
                        alert.description = m.dictCol2Val.GetStringValue("DESCRIPTION");

                        //CUSTOM_KEYS
                        {
                            // A null string from GetStringValue short-circuits through ?. to a
                            // null array, which the checks below handle.
                            string[] customKeys = m.dictCol2Val.GetStringValue("CUSTOM_KEYS")?.ParseStringByNewLine();
                            string[] customValues = m.dictCol2Val.GetStringValue("CUSTOM_VALUES")?.ParseStringByNewLine();

                            if (customKeys != null && customKeys.Length > 0)
                            {
                                var dict = new Dictionary<string, string> { };

                                // Keys and values pair by position and stop at the shorter list,
                                // so 3 keys and 2 values give 2 entries. With values null, i <
                                // null is false, the loop never runs and Parameters becomes "{}".
                                // A repeated key keeps its last value.
                                for (int i = 0; i < customKeys.Length && i < customValues?.Length; i++)
                                    dict[customKeys[i]] = customValues[i];

                                alert.Parameters = Newtonsoft.Json.JsonConvert.SerializeObject(dict);
                            }
                            else
                            {
                                // Clears any parameters an existing alert already had when this
                                // row brings no custom keys.
                                alert.Parameters = null;
                            }
                        }

                        // Runs after every imported field has been assigned and before the alert
                        // is added or saved.
                        alert.record_header.Initialize(isNew);
                        alert.record_header.md5_checksum = alert.calculateCheckSum();

                        //Is New
                        if (isNew)
                        {
                            // Only new alerts are added. An existing alert came from a query on
                            // this context, so SaveChanges picks up its changed fields without an
                            // Add.
                            db.alerts.Add(alert);
                        }

                        //Apply GSO Folder
                        {
                            // Every Service Manager alert goes to this single folder. The Guid and
                            // the lowercased name are passed unchanged to UpdateObjectGSO.
                            Guid folderUid = new Guid("f3f35744-8fdc-4457-8973-e483c13303af");
                            string folderName = "Service Manager".ToLower();

                            // Called before the save and also in simulation mode, with the file
                            // uuid, the alert's current folderPath and its database uuid.
                            UpdateObjectGSO(objectName, uuid, alert.folderPath, folderName, alert.uuid, folderUid, ref objectPaths, false);
                        }

                        //Save
                        try
                        {
                            // In simulation nothing is written, but the same counters move and the
                            // same log lines appear, prefixed with (Simulation).
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (isNew)
                                {
                                    operationSummary.added++;
                                    log.InfoFormat("(Simulation) ADDED - {0}", objectName);
                                }
                                else
                                {
                                    operationSummary.updated++;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", objectName);
                                }
                            }
                            else
                            {
                                // Counters move only after SaveChanges returns, so a throwing save
                                // is counted as failed rather than as added or updated.
                                db.SaveChanges();
                                if (isNew)
                                {
                                    operationSummary.added++;
                                    log.InfoFormat("ADDED - {0}", objectName);
                                }
                                else
                                {
                                    operationSummary.updated++;
                                    log.InfoFormat("UPDATED - {0}", objectName);
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            operationSummary.failed++;
                            //Reinitialize context
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", objectName, e.ExceptionSimpleToString());
                            // Lets the loop continue with the next row on the same context after a
                            // failed save, instead of ending the whole import.
                            Utilities.ResetContext(db);
                        }

                        // Reached by added, updated, simulated and failed rows alike. Every
                        // continue above bypasses it.
                        iRet++;
                    }
                }
            }
            catch (System.Exception e)
            {
                log.ErrorFormat("*** FAILED *** Importing Service Manager Alert ({0})", e.ExceptionSimpleToString());
                // An exception outside the per-row try, such as one from reading either XML file,
                // ends this import and returns -1. The finally block still reports the counts
                // gathered so far.
                return -1;
            }
            finally
            {
                GlobalVariables.ReportSummary("Service Manager Alert", operationSummary);
            }

            return iRet;
        }

        /// <summary>
        /// Same pipeline as the Service Manager import, applied to ServiceNow alerts, with five
        /// more text columns copied onto the alert. Returns the number of rows that reached the
        /// save step, or -1.
        /// </summary>
        private static int ImportAlertServiceNow()
        {
            int iRet = 0;

            var operationSummary = new ImportBKUSummary();

            try
            {
                log.InfoFormat("Reading ServiceNow Alert...");

                using (var db = AAM_DAL.AAM_COPIA.GetDbContext())
                {
                    string fileName = @"VALNEVO_AAC_SERVICENOWALERT.xml";
                    List<Guid> excludeds = null;

                    if (GlobalVariables.g_option.exclude_samples)
                    {
                        // Reads the same-named sample file without the "VALNEVO_" prefix. Samples
                        // listed in g_UsedAlertOrMacros stay importable.
                        excludeds = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + @"\AAC", fileName.Substring("VALNEVO_".Length))).Select(m => m.uuid)
                            .Except(GlobalVariables.g_UsedAlertOrMacros).ToList();
                    }

                    // A fresh list for this file, so entries gathered by another import method are
                    // not carried into this one.
                    List<string> objectPaths = new List<string> { };

                    foreach (var m in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, fileName), GlobalVariables.g_option.suffix, "ALERT", GlobalVariables.g_dictOld2NewName))
                    {
                        Guid uuid = m.uuid;

                        string objectName = m.dictCol2Val["ALERT"];

                        bool hasName;

                        bool? isExplicitlyToReplace = TestExplicitObjects(objectName, out hasName);

                        if (isExplicitlyToReplace == false)
                        {
                            operationSummary.excluded++;
                            log.InfoFormat("IGNORED - {0}", objectName);
                            continue;
                        }

                        // excludeds holds sample uuids that are absent from g_UsedAlertOrMacros. A
                        // row whose uuid is in it is dropped unless TestExplicitObjects returned
                        // true.
                        if (isExplicitlyToReplace != true && excludeds?.IndexOf(uuid) >= 0)
                        {
                            operationSummary.excluded++;
                            log.InfoFormat("EXCLUDED - {0}", objectName);
                            continue;
                        }

                        //Check Exist
                        var alert = db.alerts.OfType<AAM_DATA.Models.AlertServiceNowTable>().Where(c => c.name == objectName).FirstOrDefault();

                        // The lookup is limited to ServiceNow alerts, matched by name.
                        bool isNew = alert == null;

                        if (isNew)
                        {
                            alert = new AAM_DATA.Models.AlertServiceNowTable
                            {
                                uuid = Guid.NewGuid(),
                                name = objectName,
                            };
                            alert.alert_type = "OPSGENIE";
                        }
                        else
                        {
                            //Skip if exists
                            if (!GlobalVariables.g_option.overwrite && hasName)
                            {
                                operationSummary.skipped++;
                                log.InfoFormat("SKIPPED - {0} (Existing)", objectName);
                                continue;
                            }
                        }

                        //DESCRIPTION
                        alert.description = m.dictCol2Val.GetStringValue("DESCRIPTION");

                        //CALLER_ID
                        alert.CallerId = m.dictCol2Val.GetStringValue("CALLER_ID");

                        //ASSIGNMENT_GROUP_ID
                        alert.AssignmentGroupId = m.dictCol2Val.GetStringValue("ASSIGNMENT_GROUP_ID");

                        //MESSAGE
                        alert.Message = m.dictCol2Val.GetStringValue("MESSAGE");

                        //SUMMARY
                        alert.Summary = m.dictCol2Val.GetStringValue("SUMMARY");

                        //COMMENT
                        alert.Comment = m.dictCol2Val.GetStringValue("COMMENT");

                        //CUSTOM_KEYS
                        {
                            // Custom keys and values are split by new line and paired by position.
                            // For example, 2 keys with 4 values give 2 entries, and the extra
                            // values are dropped.
                            string[] customKeys = m.dictCol2Val.GetStringValue("CUSTOM_KEYS")?.ParseStringByNewLine();
                            string[] customValues = m.dictCol2Val.GetStringValue("CUSTOM_VALUES")?.ParseStringByNewLine();

                            if (customKeys != null && customKeys.Length > 0)
                            {
                                var dict = new Dictionary<string, string> { };

                                for (int i = 0; i < customKeys.Length && i < customValues?.Length; i++)
                                    dict[customKeys[i]] = customValues[i];

                                alert.Parameters = Newtonsoft.Json.JsonConvert.SerializeObject(dict);
                            }
                            else
                            {
                                // Also clears Parameters on an existing alert when CUSTOM_KEYS
                                // yields null or no lines, even if CUSTOM_VALUES has lines.
                                alert.Parameters = null;
                            }
                        }

                        // The text columns above replace an existing alert's values directly, so
                        // if GetStringValue yields null for a column, the stored value is
                        // overwritten with null.
                        alert.record_header.Initialize(isNew);
                        alert.record_header.md5_checksum = alert.calculateCheckSum();

                        //Is New
                        if (isNew)
                        {
                            db.alerts.Add(alert);
                        }

                        //Apply GSO Folder
                        {
                            // All ServiceNow alerts share this one folder.
                            Guid folderUid = new Guid("cd36dc45-0c79-48b5-a963-24b2bff0e10f");
                            string folderName = "ServiceNow".ToLower();

                            UpdateObjectGSO(objectName, uuid, alert.folderPath, folderName, alert.uuid, folderUid, ref objectPaths, false);
                        }

                        //Save
                        try
                        {
                            // Simulation writes nothing, but new alerts have already been added to
                            // the tracked context above.
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (isNew)
                                {
                                    operationSummary.added++;
                                    log.InfoFormat("(Simulation) ADDED - {0}", objectName);
                                }
                                else
                                {
                                    operationSummary.updated++;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", objectName);
                                }
                            }
                            else
                            {
                                db.SaveChanges();
                                if (isNew)
                                {
                                    operationSummary.added++;
                                    log.InfoFormat("ADDED - {0}", objectName);
                                }
                                else
                                {
                                    operationSummary.updated++;
                                    log.InfoFormat("UPDATED - {0}", objectName);
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            operationSummary.failed++;
                            //Reinitialize context
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", objectName, e.ExceptionSimpleToString());
                            // After a failed save the import goes on, and iRet below still counts
                            // this row.
                            Utilities.ResetContext(db);
                        }

                        iRet++;
                    }
                }
            }
            catch (System.Exception e)
            {
                log.ErrorFormat("*** FAILED *** Importing ServiceNow Alert ({0})", e.ExceptionSimpleToString());
                // Returns -1 for ServiceNow alerts only. Each import method has its own context
                // and summary.
                return -1;
            }
            finally
            {
                GlobalVariables.ReportSummary("ServiceNow Alert", operationSummary);
            }

            return iRet;
        }

        /// <summary>
        /// Imports Unix and Linux script action alerts. Besides the shared pipeline, it maps the
        /// CATEGORY text to a subtype and a category and copies the shell script. The timeout falls
        /// back to 300 when GetIntValue yields no value for SCRIPT_TIMEOUT. The folder is chosen
        /// from the resulting category.
        /// </summary>
        private static int ImportAlertUnix()
        {
            int iRet = 0;

            var operationSummary = new ImportBKUSummary();

            try
            {
                log.InfoFormat("Reading LINUX/Unix Action Alert...");

                using (var db = AAM_DAL.AAM_COPIA.GetDbContext())
                {
                    string fileName = @"VALNEVO_AAC_UNIXACTION.xml";
                    List<Guid> excludeds = null;

                    if (GlobalVariables.g_option.exclude_samples)
                    {
                        // Same sample lookup as the other imports, here reading AAC_UNIXACTION.xml
                        // from the sample folder's AAC subfolder.
                        excludeds = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + @"\AAC", fileName.Substring("VALNEVO_".Length))).Select(m => m.uuid)
                            .Except(GlobalVariables.g_UsedAlertOrMacros).ToList();
                    }

                    List<string> objectPaths = new List<string> { };

                    foreach (var m in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, fileName), GlobalVariables.g_option.suffix, "ALERT", GlobalVariables.g_dictOld2NewName))
                    {
                        Guid uuid = m.uuid;

                        string objectName = m.dictCol2Val["ALERT"];

                        bool hasName;

                        bool? isExplicitlyToReplace = TestExplicitObjects(objectName, out hasName);

                        if (isExplicitlyToReplace == false)
                        {
                            operationSummary.excluded++;
                            log.InfoFormat("IGNORED - {0}", objectName);
                            continue;
                        }

                        if (isExplicitlyToReplace != true && excludeds?.IndexOf(uuid) >= 0)
                        {
                            operationSummary.excluded++;
                            log.InfoFormat("EXCLUDED - {0}", objectName);
                            continue;
                        }

                        //Check Exist
                        var alert = db.alerts.OfType<AAM_DATA.Models.AlertUnixActionTable>().Where(c => c.name == objectName).FirstOrDefault();

                        // The lookup is limited to Unix action alerts, matched by name.
                        bool isNew = alert == null;

                        if (isNew)
                        {
                            alert = new AAM_DATA.Models.AlertUnixActionTable
                            {
                                uuid = Guid.NewGuid(),
                                name = objectName,
                            };
                            // New alerts start with type UNIX. Their subtype and category come
                            // from the CATEGORY switch below.
                            alert.alert_type = "UNIX";
                        }
                        else
                        {
                            //Skip if exists
                            if (!GlobalVariables.g_option.overwrite && hasName)
                            {
                                operationSummary.skipped++;
                                log.InfoFormat("SKIPPED - {0} (Existing)", objectName);
                                continue;
                            }
                        }

                        //DESCRIPTION
                        alert.description = m.dictCol2Val.GetStringValue("DESCRIPTION");

                        //CATEGORY
                        string sCategory = m.dictCol2Val.GetStringValue("CATEGORY");
                        // Matching is exact and case-sensitive. "HP-UX" gives subtype HPUX and the
                        // HP-UX category, while "hp-ux" or a missing value falls to default.
                        switch (sCategory)
                        {
                            case "SCO":
                                alert.alert_subtype = "SCO";
                                alert.Category = (int)AAM_Def.AlertHelper.AlertCategory_UnixAction.Scripts_SCO;
                                break;
                            case "Linux":
                                alert.alert_subtype = "LINUX";
                                alert.Category = (int)AAM_Def.AlertHelper.AlertCategory_UnixAction.Scripts_Linux;
                                break;
                            case "HP-UX":
                                alert.alert_subtype = "HPUX";
                                alert.Category = (int)AAM_Def.AlertHelper.AlertCategory_UnixAction.Scripts_HPUX;
                                break;
                            case "Solaris":
                                alert.alert_subtype = "SUNOS";
                                alert.Category = (int)AAM_Def.AlertHelper.AlertCategory_UnixAction.Scripts_Solaris;
                                break;
                            case "AIX":
                                alert.alert_subtype = "AIX";
                                alert.Category = (int)AAM_Def.AlertHelper.AlertCategory_UnixAction.Scripts_AIX;
                                break;
                            // An unknown or missing category leaves alert_subtype and Category
                            // unchanged. An existing alert keeps its stored values, and a new one
                            // keeps whatever the model starts with.
                            default:
                                //leave as it is
                                break;
                        }

                        //SHELL_SCRIPT
                        alert.Script = m.dictCol2Val.GetStringValue("SHELL_SCRIPT");

                        //SCRIPT_TIMEOUT
                        alert.Timeout = m.dictCol2Val.GetIntValue("SCRIPT_TIMEOUT") ?? 300;

                        alert.record_header.Initialize(isNew);
                        alert.record_header.md5_checksum = alert.calculateCheckSum();

                        //Is New
                        if (isNew)
                        {
                            db.alerts.Add(alert);
                        }

                        //Apply GSO Folder
                        {
                            Guid folderUid;

                            string folderName;

                            // The folder follows Category as it stands after the switch, so an
                            // existing alert with an unrecognised CATEGORY is filed by its stored
                            // category.
                            if (alert.Category == (int)AAM_Def.AlertHelper.AlertCategory_UnixAction.Scripts_Linux)
                            {
                                folderUid = new Guid("b5eab955-bddb-4aeb-b2d4-677819f33a53");
                                folderName = "Linux Scripts".ToLower();
                            }
                            else if (alert.Category == (int)AAM_Def.AlertHelper.AlertCategory_UnixAction.Scripts_AIX)
                            {
                                folderUid = new Guid("87bded12-7610-468a-9b91-6cb2f81652e6");
                                folderName = "AIX".ToLower();
                            }
                            else if (alert.Category == (int)AAM_Def.AlertHelper.AlertCategory_UnixAction.Scripts_HPUX)
                            {
                                folderUid = new Guid("593724de-2e0d-4501-917d-6feb9d090813");
                                folderName = "HP-UX".ToLower();
                            }
                            else if (alert.Category == (int)AAM_Def.AlertHelper.AlertCategory_UnixAction.Scripts_Solaris)
                            {
                                folderUid = new Guid("260d3cc4-ebda-4952-b749-37167a9fef3e");
                                folderName = "Solaris".ToLower();
                            }
                            else if (alert.Category == (int)AAM_Def.AlertHelper.AlertCategory_UnixAction.Scripts_SCO)
                            {
                                folderUid = new Guid("873f017b-4a47-4935-900e-e3332c150716");
                                folderName = "SCO".ToLower();
                            }
                            else
                            {
                                // Any other category, including one the switch left at its initial
                                // value, goes to the same folder as Linux scripts.
                                folderUid = new Guid("b5eab955-bddb-4aeb-b2d4-677819f33a53");
                                folderName = "Linux Scripts".ToLower();
                            }

                            // UpdateObjectGSO is called for every row that reaches this point, in
                            // simulation as well, before any save.
                            UpdateObjectGSO(objectName, uuid, alert.folderPath, folderName, alert.uuid, folderUid, ref objectPaths, false);
                        }

                        //Save
                        try
                        {
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (isNew)
                                {
                                    operationSummary.added++;
                                    log.InfoFormat("(Simulation) ADDED - {0}", objectName);
                                }
                                else
                                {
                                    operationSummary.updated++;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", objectName);
                                }
                            }
                            else
                            {
                                // As in the other imports, counters move only after SaveChanges
                                // returns.
                                db.SaveChanges();
                                if (isNew)
                                {
                                    operationSummary.added++;
                                    log.InfoFormat("ADDED - {0}", objectName);
                                }
                                else
                                {
                                    operationSummary.updated++;
                                    log.InfoFormat("UPDATED - {0}", objectName);
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            operationSummary.failed++;
                            //Reinitialize context
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", objectName, e.ExceptionSimpleToString());
                            Utilities.ResetContext(db);
                        }

                        iRet++;
                    }
                }
            }
            catch (System.Exception e)
            {
                log.ErrorFormat("*** FAILED *** Importing LINUX/Unix Action Alert ({0})", e.ExceptionSimpleToString());
                // Returns -1 for Unix action alerts only, after logging the exception. The summary
                // is still reported.
                return -1;
            }
            finally
            {
                GlobalVariables.ReportSummary("LINUX/Unix Action Alert", operationSummary);
            }

            return iRet;
        }
    }
}
