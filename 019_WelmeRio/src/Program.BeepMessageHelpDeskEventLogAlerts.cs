/*
 * Four routines import alert definitions from XML files in the work folder into the database's
 * alerts set, one routine each for beep, network message, help desk and event log alerts. Each
 * routine reads rows with RSCache.ReadXml keyed on the "ALERT" column and filters each row through
 * TestExplicitObjects and, optionally, a sample exclusion list. It then matches an existing alert
 * of the same concrete type by name, inserts or updates it, records the link with UpdateObjectGSO,
 * and saves unless simulate mode is on. Row outcomes are counted in an ImportBKUSummary, which the
 * finally block reports whether the import succeeds or throws. The last three routines remove
 * GlobalVariables.g_UsedAlertOrMacros from their sample lists, so that set must be filled before
 * they run for it to have any effect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AAM_DAL;
using AAM_DATA;
using AAM_DATA.Models;
using PelvatraCommon;
using PelvatraDataCommon.Helper;
using PelvatraOmegaCommon;

namespace WelmeRio
{
    partial class Program
    {
        #region Private Routine

        /// <summary>
        /// Returns the number of rows that reached the save step, including rows whose save failed,
        /// or -1 when an exception escapes the per-row handling. Ignored, excluded and skipped rows
        /// are not counted.
        /// </summary>
        private static int ImportAlertBeep()
        {
            // Raised only at the end of a row's iteration, after the save attempt, so it equals
            // added plus updated plus failed.
            int import_count = 0;
            ImportBKUSummary summary = new ImportBKUSummary();

            try
            {
                log.InfoFormat("Reading System Alarm Alert...");

                // The return inside this block still disposes the context and runs the finally
                // block below.
                using (AAM_DataContext db_ctx_aam = AAM_COPIA.GetDbContext())
                {
                    String filename = "VALNEVO_AAC_BEEPALERT.xml";

                    List<Guid> listSample = null;
                    // A null list turns exclusion off. The sample file name drops the prefix:
                    // "VALNEVO_AAC_BEEPALERT.xml" becomes "AAC_BEEPALERT.xml" in the sample
                    // folder's "AAC" subfolder.
                    if (GlobalVariables.g_option.exclude_samples == true)
                        listSample = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + "\\" + "AAC",
                            filename.Substring("VALNEVO_".Length))).Select(m => m.uuid).ToList();

                    List<String> listName = new List<String>();
                    // The name read from each row's ALERT column is the key used to match existing
                    // alerts below. The file's uuid is used only for sample matching and for the
                    // UpdateObjectGSO link.
                    foreach (RSCache item in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, filename),
                        GlobalVariables.g_option.suffix, "ALERT", GlobalVariables.g_dictOld2NewName))
                    {
                        Guid uuid = item.uuid;
                        String item_name = item.dictCol2Val["ALERT"];

                        bool is_system;
                        // A false result ignores the row outright. Only a result that is neither
                        // false nor true lets the sample list exclude it, so a true result forces
                        // the row in even if it is a sample. is_system is also used later to
                        // decide whether an existing alert is skipped.
                        var can_update_explicit = TestExplicitObjects(item_name, out is_system);
                        if (can_update_explicit == false)
                        {
                            ++summary.excluded;
                            log.InfoFormat("IGNORED - {0}", item_name);
                            continue;
                        }
                        else if (can_update_explicit != true)
                        {
                            if (listSample != null)
                            {
                                // Samples are matched by the uuid from the file, not by name, with
                                // a linear search of the list for each row.
                                if (listSample.IndexOf(uuid) >= 0)
                                {
                                    ++summary.excluded;
                                    log.InfoFormat("EXCLUDED - {0}", item_name);
                                    continue;
                                }
                            }
                        }

                        // The lookup is limited to beep alerts, so a same-named alert of another
                        // kind does not match and a new beep alert is inserted beside it. If
                        // several alerts share the name, FirstOrDefault takes the first one.
                        AlertBeepTable alert = db_ctx_aam.alerts.OfType<AlertBeepTable>().Where(m =>
                            m.name == item_name).FirstOrDefault();
                        bool is_insert = (alert == null);

                        if (is_insert)
                        {
                            alert = new AlertBeepTable();
                            // A new Guid is generated instead of reusing the file's uuid. Both
                            // uuids are passed to UpdateObjectGSO, which links the old identity to
                            // the new one.
                            alert.uuid = Guid.NewGuid();
                            alert.name = item_name;
                            alert.alert_type = "BEEP";
                        }
                        else if (GlobalVariables.g_option.overwrite == false)
                        {
                            // Without overwrite, only existing system objects are skipped. For
                            // example, an existing alert for which TestExplicitObjects sets
                            // is_system to false is still updated with the file's values.
                            if (is_system == true)
                            {
                                ++summary.skipped;
                                log.InfoFormat("SKIPPED - {0} (Existing)", item_name);
                                continue;
                            }
                        }

                        // On update, these assignments replace the stored values with the file's
                        // values.
                        alert.description = item.dictCol2Val.GetStringValue("DESCRIPTION");
                        // When GetIntValue yields null, the repeat count is stored as 0.
                        alert.RepeatBeep = item.dictCol2Val.GetIntValue("REPEAT") ?? 0;
                        // Every imported beep alert gets the same wave file, whatever the row
                        // contains.
                        alert.WaveFile = "Alarm01.wav";
                        // The checksum is computed after every field and the header are set. A
                        // field assigned after this line would not be reflected in it.
                        alert.record_header.Initialize(is_insert, null);
                        alert.record_header.md5_checksum = alert.calculateCheckSum();

                        if (is_insert)
                        {
                            // Only new alerts are added. An updated alert was loaded through this
                            // context, so its changes are picked up by SaveChanges.
                            db_ctx_aam.alerts.Add(alert);
                        }
                        // This runs before the try block and also in simulate mode. An exception
                        // here therefore escapes to the outer catch and ends the whole import with
                        // -1. listName is shared across all rows of this import.
                        UpdateObjectGSO(item_name, uuid, alert.folderPath,
                            "System Alarm".ToLower(),
                            alert.uuid, new Guid("ceafa61b-e58a-4f80-8c36-779290093208"), ref listName);

                        try
                        {
                            // In simulate mode nothing is saved, but the counters and log lines
                            // match what a real save would report.
                            if (GlobalVariables.g_option.simulate == true)
                            {
                                if (is_insert == true)
                                {
                                    ++summary.added;
                                    log.InfoFormat("(Simulation) ADDED - {0}", item_name);
                                }
                                else
                                {
                                    ++summary.updated;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", item_name);
                                }
                            }
                            else
                            {
                                // Each row is saved on its own, so one failing row does not stop
                                // the rows after it.
                                db_ctx_aam.SaveChanges();
                                if (is_insert == true)
                                {
                                    ++summary.added;
                                    log.InfoFormat("ADDED - {0}", item_name);
                                }
                                else
                                {
                                    ++summary.updated;
                                    log.InfoFormat("UPDATED - {0}", item_name);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ++summary.failed;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", item_name, ex.ExceptionSimpleToString());
                            // After a failed save the context is reset before the next row. The
                            // row still counts toward import_count.
                            db_ctx_aam.ResetContext();
                        }
                        ++import_count;
                    }
                    // Reached after the last row, including when the file yields no rows, in which
                    // case the count is 0.
                    return import_count;
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-row save, such as reading the XML files or the
                // name lookup. The method then returns -1.
                log.ErrorFormat("*** FAILED *** Importing System Alarm Alert ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                // Runs on success and on failure, so a partial run reports the counts gathered up
                // to the exception.
                GlobalVariables.ReportSummary("System Alarm Alert", summary);
            }
            return -1;
        }

        /// <summary>
        /// Follows the same steps as ImportAlertBeep for network message alerts. The differences
        /// are the sample list, which leaves out alerts in g_UsedAlertOrMacros, and the SENDTO,
        /// MESSAGE, server and timeout fields.
        /// </summary>
        private static int ImportAlertMessage()
        {
            int import_count = 0;
            ImportBKUSummary summary = new ImportBKUSummary();

            try
            {
                log.InfoFormat("Reading Network Message Alert...");

                using (AAM_DataContext db_ctx_aam = AAM_COPIA.GetDbContext())
                {
                    String filename = "VALNEVO_AAC_MESSAGEALERT.xml";

                    List<Guid> listSample = null;
                    // Except removes samples listed in g_UsedAlertOrMacros from the exclusion
                    // list, so those samples are imported. Except also drops duplicate uuids.
                    if (GlobalVariables.g_option.exclude_samples == true)
                        listSample = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + "\\" + "AAC",
                            filename.Substring("VALNEVO_".Length)))
                            .Select(m => m.uuid).Except(GlobalVariables.g_UsedAlertOrMacros).ToList();

                    List<String> listName = new List<String>();
                    foreach (RSCache item in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, filename),
                        GlobalVariables.g_option.suffix, "ALERT", GlobalVariables.g_dictOld2NewName))
                    {
                        Guid uuid = item.uuid;
                        String item_name = item.dictCol2Val["ALERT"];

                        bool is_system;
                        var can_update_explicit = TestExplicitObjects(item_name, out is_system);
                        if (can_update_explicit == false)
                        {
                            ++summary.excluded;
                            log.InfoFormat("IGNORED - {0}", item_name);
                            continue;
                        }
                        else if (can_update_explicit != true)
                        {
                            if (listSample != null)
                            {
                                if (listSample.IndexOf(uuid) >= 0)
                                {
                                    ++summary.excluded;
                                    log.InfoFormat("EXCLUDED - {0}", item_name);
                                    continue;
                                }
                            }
                        }

                        // Matches only network message alerts by name. The first match is updated,
                        // and with no match a new alert is inserted.
                        AlertMessageTable alert = db_ctx_aam.alerts.OfType<AlertMessageTable>().Where(m =>
                            m.name == item_name).FirstOrDefault();
                        bool is_insert = (alert == null);

                        if (is_insert)
                        {
                            alert = new AlertMessageTable();
                            alert.uuid = Guid.NewGuid();
                            alert.name = item_name;
                            alert.alert_type = "MESSAGE";
                        }
                        else if (GlobalVariables.g_option.overwrite == false)
                        {
                            if (is_system == true)
                            {
                                ++summary.skipped;
                                log.InfoFormat("SKIPPED - {0} (Existing)", item_name);
                                continue;
                            }
                        }

                        alert.description = item.dictCol2Val.GetStringValue("DESCRIPTION");
                        string sendto = item.dictCol2Val.GetStringValue("SENDTO");
                        // A null or empty SENDTO sends to "*". A value such as " ops " is stored
                        // as "ops", and a value made only of spaces is not empty here, so it is
                        // stored as an empty string after Trim.
                        if (String.IsNullOrEmpty(sendto))
                            alert.Account = "*";
                        else
                            alert.Account = sendto.Trim();
                        alert.Message = item.dictCol2Val.GetStringValue("MESSAGE");

                        // Server and timeout are fixed for every imported message alert and are
                        // not read from the file.
                        alert.Server = "{local}";
                        alert.Timeout = 60;
                        // The header and checksum are set after all fields, so the checksum covers
                        // the final account and message.
                        alert.record_header.Initialize(is_insert, null);
                        alert.record_header.md5_checksum = alert.calculateCheckSum();

                        if (is_insert)
                        {
                            db_ctx_aam.alerts.Add(alert);
                        }
                        // The type label passed here is the lowercase "network message". The fixed
                        // Guid differs for each alert kind.
                        UpdateObjectGSO(item_name, uuid, alert.folderPath,
                            "Network Message".ToLower(),
                            alert.uuid, new Guid("c4fbd073-5fa1-4991-8fde-19ba1f959ae1"), ref listName);

                        try
                        {
                            if (GlobalVariables.g_option.simulate == true)
                            {
                                if (is_insert == true)
                                {
                                    ++summary.added;
                                    log.InfoFormat("(Simulation) ADDED - {0}", item_name);
                                }
                                else
                                {
                                    ++summary.updated;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", item_name);
                                }
                            }
                            else
                            {
                                // A failure here is caught below, and the loop continues with the
                                // next row.
                                db_ctx_aam.SaveChanges();
                                if (is_insert == true)
                                {
                                    ++summary.added;
                                    log.InfoFormat("ADDED - {0}", item_name);
                                }
                                else
                                {
                                    ++summary.updated;
                                    log.InfoFormat("UPDATED - {0}", item_name);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ++summary.failed;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", item_name, ex.ExceptionSimpleToString());
                            db_ctx_aam.ResetContext();
                        }
                        ++import_count;
                    }
                    // The count includes rows whose save failed.
                    return import_count;
                }
            }
            catch (Exception ex)
            {
                // Any exception outside the per-row save ends the import with -1. The summary is
                // still reported.
                log.ErrorFormat("*** FAILED *** Importing Network Message Alert ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                GlobalVariables.ReportSummary("Network Message Alert", summary);
            }
            return -1;
        }

        /// <summary>
        /// Imports help desk alerts with the same flow. Here the sample exclusion applies only to
        /// rows that TestExplicitObjects marks as system, and the log path comes from ASCII_FILE.
        /// </summary>
        private static int ImportAlertHelpDesk()
        {
            int import_count = 0;
            ImportBKUSummary summary = new ImportBKUSummary();

            try
            {
                log.InfoFormat("Reading HelpDesk Alert...");

                using (AAM_DataContext db_ctx_aam = AAM_COPIA.GetDbContext())
                {
                    String filename = "VALNEVO_AAC_HELPDESKALERT.xml";

                    List<Guid> listSample = null;
                    // As for message alerts, samples listed in g_UsedAlertOrMacros stay
                    // importable.
                    if (GlobalVariables.g_option.exclude_samples == true)
                        listSample = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + "\\" + "AAC",
                            filename.Substring("VALNEVO_".Length)))
                            .Select(m => m.uuid).Except(GlobalVariables.g_UsedAlertOrMacros).ToList();

                    List<String> listName = new List<String>();
                    foreach (RSCache item in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, filename),
                        GlobalVariables.g_option.suffix, "ALERT", GlobalVariables.g_dictOld2NewName))
                    {
                        Guid uuid = item.uuid;
                        String item_name = item.dictCol2Val["ALERT"];

                        bool is_system;
                        var can_update_explicit = TestExplicitObjects(item_name, out is_system);
                        if (can_update_explicit == false)
                        {
                            ++summary.excluded;
                            log.InfoFormat("IGNORED - {0}", item_name);
                            continue;
                        }
                        else if (can_update_explicit != true)
                        {
                            // Unlike the beep and message imports, a sample is excluded only when
                            // is_system is also true. A non-system row whose uuid is in the sample
                            // list is still imported.
                            if (listSample != null && is_system == true)
                            {
                                if (listSample.IndexOf(uuid) >= 0)
                                {
                                    ++summary.excluded;
                                    log.InfoFormat("EXCLUDED - {0}", item_name);
                                    continue;
                                }
                            }
                        }

                        // The name match is limited to help desk alerts.
                        AlertHelpDeskTable alert = db_ctx_aam.alerts.OfType<AlertHelpDeskTable>().Where(m =>
                            m.name == item_name).FirstOrDefault();
                        bool is_insert = (alert == null);

                        if (is_insert)
                        {
                            alert = new AlertHelpDeskTable();
                            alert.uuid = Guid.NewGuid();
                            alert.name = item_name;
                            alert.alert_type = "HELPDESK";
                        }
                        else if (GlobalVariables.g_option.overwrite == false)
                        {
                            if (is_system == true)
                            {
                                ++summary.skipped;
                                log.InfoFormat("SKIPPED - {0} (Existing)", item_name);
                                continue;
                            }
                        }

                        alert.description = item.dictCol2Val.GetStringValue("DESCRIPTION");
                        // LogPath is copied as read from the file, and bRawLog is always set to
                        // false.
                        alert.LogPath = item.dictCol2Val.GetStringValue("ASCII_FILE");
                        alert.bRawLog = false;
                        // The checksum is computed after LogPath and bRawLog are set.
                        alert.record_header.Initialize(is_insert, null);
                        alert.record_header.md5_checksum = alert.calculateCheckSum();

                        if (is_insert)
                        {
                            db_ctx_aam.alerts.Add(alert);
                        }
                        // Called before the save and also in simulate mode. An exception here
                        // aborts the import with -1.
                        UpdateObjectGSO(item_name, uuid, alert.folderPath,
                            "Help Desk".ToLower(),
                            alert.uuid, new Guid("3f8ea7dc-9e47-438b-9012-6e5338617060"), ref listName);

                        try
                        {
                            if (GlobalVariables.g_option.simulate == true)
                            {
                                if (is_insert == true)
                                {
                                    ++summary.added;
                                    log.InfoFormat("(Simulation) ADDED - {0}", item_name);
                                }
                                else
                                {
                                    ++summary.updated;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", item_name);
                                }
                            }
                            else
                            {
                                // Saved per row. A failure is counted, and the context is reset
                                // before the next row.
                                db_ctx_aam.SaveChanges();
                                if (is_insert == true)
                                {
                                    ++summary.added;
                                    log.InfoFormat("ADDED - {0}", item_name);
                                }
                                else
                                {
                                    ++summary.updated;
                                    log.InfoFormat("UPDATED - {0}", item_name);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ++summary.failed;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", item_name, ex.ExceptionSimpleToString());
                            db_ctx_aam.ResetContext();
                        }
                        ++import_count;
                    }
                    // The count includes rows whose save failed.
                    return import_count;
                }
            }
            catch (Exception ex)
            {
                // Any exception outside the per-row save ends the import with -1.
                log.ErrorFormat("*** FAILED *** Importing HelpDesk Alert ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                GlobalVariables.ReportSummary("HelpDesk Alert", summary);
            }
            return -1;
        }

        /// <summary>
        /// Imports event log alerts with the same flow and the same system-only sample exclusion as
        /// ImportAlertHelpDesk. The new rows get alert_type "WMI", and event id and log type are
        /// fixed.
        /// </summary>
        private static int ImportAlertEventLog()
        {
            int import_count = 0;
            ImportBKUSummary summary = new ImportBKUSummary();

            try
            {
                log.InfoFormat("Reading Event Log Alert...");

                using (AAM_DataContext db_ctx_aam = AAM_COPIA.GetDbContext())
                {
                    String filename = "VALNEVO_AAC_EVENTLOGALERT.xml";

                    List<Guid> listSample = null;
                    // Samples listed in g_UsedAlertOrMacros are removed from the exclusion list
                    // and are imported.
                    if (GlobalVariables.g_option.exclude_samples == true)
                        listSample = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + "\\" + "AAC",
                            filename.Substring("VALNEVO_".Length)))
                            .Select(m => m.uuid).Except(GlobalVariables.g_UsedAlertOrMacros).ToList();

                    List<String> listName = new List<String>();
                    foreach (RSCache item in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, filename),
                        GlobalVariables.g_option.suffix, "ALERT", GlobalVariables.g_dictOld2NewName))
                    {
                        Guid uuid = item.uuid;
                        String item_name = item.dictCol2Val["ALERT"];

                        bool is_system;
                        var can_update_explicit = TestExplicitObjects(item_name, out is_system);
                        if (can_update_explicit == false)
                        {
                            ++summary.excluded;
                            log.InfoFormat("IGNORED - {0}", item_name);
                            continue;
                        }
                        else if (can_update_explicit != true)
                        {
                            // A sample is excluded only when TestExplicitObjects reports it as a
                            // system object.
                            if (listSample != null && is_system == true)
                            {
                                if (listSample.IndexOf(uuid) >= 0)
                                {
                                    ++summary.excluded;
                                    log.InfoFormat("EXCLUDED - {0}", item_name);
                                    continue;
                                }
                            }
                        }

                        // The name match is limited to event log alerts. An alert of another kind
                        // with the same name is not updated.
                        AlertEventLogTable alert = db_ctx_aam.alerts.OfType<AlertEventLogTable>().Where(m =>
                            m.name == item_name).FirstOrDefault();
                        bool is_insert = (alert == null);

                        if (is_insert)
                        {
                            alert = new AlertEventLogTable();
                            alert.uuid = Guid.NewGuid();
                            alert.name = item_name;
                            // The type string stored for event log alerts is "WMI", not a name
                            // based on the class.
                            alert.alert_type = "WMI";
                        }
                        else if (GlobalVariables.g_option.overwrite == false)
                        {
                            if (is_system == true)
                            {
                                ++summary.skipped;
                                log.InfoFormat("SKIPPED - {0} (Existing)", item_name);
                                continue;
                            }
                        }

                        alert.description = item.dictCol2Val.GetStringValue("DESCRIPTION");
                        // EventId and LogType are fixed for every row. Only severity, source and
                        // detail come from the file.
                        alert.EventId = 1000;
                        // When GetIntValue yields null, severity is stored as 0.
                        alert.Severity = item.dictCol2Val.GetIntValue("SEVERITY") ?? 0;
                        alert.Source = item.dictCol2Val.GetStringValue("SOURCE");
                        alert.LogType = "Application";
                        alert.Detail = item.dictCol2Val.GetStringValue("DETAIL");
                        // The checksum is computed after all event log fields are assigned.
                        alert.record_header.Initialize(is_insert, null);
                        alert.record_header.md5_checksum = alert.calculateCheckSum();

                        if (is_insert)
                        {
                            db_ctx_aam.alerts.Add(alert);
                        }
                        // Runs before the save and in simulate mode, with the lowercase label
                        // "event log".
                        UpdateObjectGSO(item_name, uuid, alert.folderPath,
                            "Event Log".ToLower(),
                            alert.uuid, new Guid("fc0b296e-d1b7-44d4-acf2-f5c599f9016a"), ref listName);

                        try
                        {
                            if (GlobalVariables.g_option.simulate == true)
                            {
                                if (is_insert == true)
                                {
                                    ++summary.added;
                                    log.InfoFormat("(Simulation) ADDED - {0}", item_name);
                                }
                                else
                                {
                                    ++summary.updated;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", item_name);
                                }
                            }
                            else
                            {
                                // Each row is saved individually. On failure the row is counted as
                                // failed, and the context is reset before the next row.
                                db_ctx_aam.SaveChanges();
                                if (is_insert == true)
                                {
                                    ++summary.added;
                                    log.InfoFormat("ADDED - {0}", item_name);
                                }
                                else
                                {
                                    ++summary.updated;
                                    log.InfoFormat("UPDATED - {0}", item_name);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ++summary.failed;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", item_name, ex.ExceptionSimpleToString());
                            db_ctx_aam.ResetContext();
                        }
                        ++import_count;
                    }
                    // The count includes rows whose save failed and excludes ignored, excluded and
                    // skipped rows.
                    return import_count;
                }
            }
            catch (Exception ex)
            {
                // Any exception outside the per-row save ends the import with -1.
                log.ErrorFormat("*** FAILED *** Importing Event Log Alert ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                // Reports the event log counts whether the import completed or threw.
                GlobalVariables.ReportSummary("Event Log Alert", summary);
            }
            return -1;
        }

        #endregion Private Routine
    }
}
