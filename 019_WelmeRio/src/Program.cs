/*
 * Imports three kinds of alert definitions from XML exports in the work folder into the AAM
 * database: SQL query alerts, iSeries command alerts and reboot alerts, with one method per kind.
 * Each method reads rows with RSCache.ReadXml and filters them through TestExplicitObjects and,
 * when sample exclusion is on, through the uuids of the matching sample file. It then finds an
 * existing alert of the same subtype by name or creates one, copies the row's columns onto it,
 * sets its record header and checksum, and saves it one row at a time. A failed save is counted
 * and logged and the context is reset, so the remaining rows still run. An exception outside the
 * per-row save ends the method with -1, and the finally block reports the ImportBKUSummary
 * counters in every case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;

using PelvatraDataCommon.Helper;

using PelvatraCommon;
using PelvatraCommon.Helper;
using PelvatraCommon.DbHelper;
using PelvatraCommon.Log;
using PelvatraDbAudit;
using AAM_DATA;
using AAM_DATA.Models;
using System.Data.Entity;
using PelvatraSIEM_DAL;
using PelvatraOmegaCore;
using PelvatraOmegaWebDefender_DAL;
using ATLAS_DATA;
using PelvatraAtlas_DAL;
using PelvatraOmegaDataLink;
using PelvatraOmegaHelperCPP;
using PelvatraOmega_DAL.Site;
using PelvatraOmega_DATA.Models;
using PelvatraOmega_DAL;
using PelvatraAtlas_DATA.Models;
using PelvatraRTCore.lib72;

using PelvatraOmegaCommon;

namespace WelmeRio 
{
    partial class Program 
    {
        /// <summary>
        /// Import Alerts : Continue when exception
        /// </summary>
        /// <returns name="rcode">Total of Alerts (-1=unlinked)</returns>
        private static int ImportAlertSql()
        {
            // Counts rows that reach the save step, whether the save succeeds, fails or is only
            // simulated. Rows that are ignored, excluded or skipped are not counted.
            int iAllRecordsTally = 0;    // All Alerts count

            // Holds the added, updated, skipped, excluded and failed counters. The finally block
            // reports them even when the method ends in its outer catch.
            PelvatraOmegaCommon.ImportBKUSummary bs = new PelvatraOmegaCommon.ImportBKUSummary();
            try
            {
                log.InfoFormat("Reading SQL Query Alert...");
                // One context serves the whole loop, so entities tracked for earlier rows stay
                // attached while later rows are processed.
                using (AAM_DataContext db = AAM_DAL.AAM_COPIA.GetDbContext())
                {
                    String olddat = @"VALNEVO_AAC_SQLALERT.xml";
                    // Stays null when samples are not excluded. The null-conditional IndexOf below
                    // then yields null, and null >= 0 is false, so no row is treated as a sample.
                    List<Guid> ignoreGuids = null;
                    // The sample file has the same name without the "VALNEVO_" prefix, e.g.
                    // "AAC_SQLALERT.xml" under the sample folder's "AAC" subfolder. Samples listed
                    // in g_UsedAlertOrMacros are taken out of the list, so they are still
                    // imported.
                    if (GlobalVariables.g_option.exclude_samples)
                    {   // Exclude Samples from Import
                        ignoreGuids = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + "\\AAC", olddat.Substring("VALNEVO_".Length)), null, null, null).Select(m => m.uuid)   // Samples
                                          .Except(GlobalVariables.g_UsedAlertOrMacros).ToList();                           // UDAs exluded
                    }
                    List<string> recipientsOfSMS = new List<string>();   // Recipients of SMS
                    foreach (RSCache row in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, olddat), GlobalVariables.g_option.suffix, "ALERT"
                        , GlobalVariables.g_dictOld2NewName))   // Rename alert to old name
                    {
                        Guid gCol0 = row.uuid;

                        string colValue1 = row.dictCol2Val["ALERT"];

                        bool bIsExplicitObj = false;
                        // The result has three values: false drops the row, true lets it bypass
                        // the sample check, and null leaves it to the sample check. The out flag
                        // separately decides whether an existing alert may be left unchanged.
                        bool? bExplicitAlert = TestExplicitObjects(colValue1, out bIsExplicitObj);
                        if (bExplicitAlert == false)    // 系统公布的样本，但现在用户已经拥有它
                        {
                            bs.excluded++; log.InfoFormat("IGNORED - {0}", colValue1);
                            continue;
                        }
                        // Example: with exclude_samples on, take a row whose uuid is in the sample
                        // file but not in g_UsedAlertOrMacros, and for which TestExplicitObjects
                        // returned null. It is counted as excluded and never reaches the database
                        // or the tally.
                        if ((bExplicitAlert != true) && (ignoreGuids?.IndexOf(gCol0) >= 0))     // Exclude sample
                        {
                            bs.excluded++; log.InfoFormat("EXCLUDED - {0}", colValue1);
                            continue;
                        }

                        // Matches by name within the SQL alert subtype only, so an alert of
                        // another type with the same name is not found. The row's uuid plays no
                        // part in matching.
                        var alert_query = from m in db.alerts.OfType<AlertSqlTable>()
                                          where m.name == colValue1
                                          select m;
                        AlertSqlTable oAlert = alert_query.FirstOrDefault();

                        bool isNewItem = (oAlert == null);
                        if (isNewItem)
                        {
                            // A new alert gets a fresh uuid, not the row's uuid. Both uuids are
                            // still handed to UpdateObjectGSO below.
                            oAlert = new AlertSqlTable()
                            {
                                uuid = Guid.NewGuid(),
                                name = colValue1,
                            };
                            oAlert.alert_type = "SQL";
                        }
                        else if (!GlobalVariables.g_option.overwrite && !isNewItem && bIsExplicitObj)
                        {
                            // An existing alert is skipped only when overwrite is off and the
                            // explicit flag is set. With overwrite off and the flag clear, the
                            // existing alert is still updated.
                            bs.skipped++; log.InfoFormat("SKIPPED - {0} (Existing)", colValue1);
                            continue;
                        }

                        oAlert.description = DictEx.GetStringValue(row.dictCol2Val, "DESCRIPTION");
                        // Trimming makes a whitespace-only ODBC value count as empty, so server
                        // and database both fall back to the {default} placeholder.
                        string odbc = DictEx.GetStringValue(row.dictCol2Val, "ODBC")?.Trim();
                        if (string.IsNullOrEmpty(odbc))
                        {
                            oAlert.SqlServer = @"{default}";
                            oAlert.Database = @"{default}";
                        }
                        else
                        {
                            // Keys in a connection string builder are case-insensitive, so SERVER,
                            // Database and trusted_connection match any casing. A parse exception
                            // from this constructor is not caught by the per-key handlers and goes
                            // to the method's outer catch.
                            System.Data.Odbc.OdbcConnectionStringBuilder connstr = new System.Data.Odbc.OdbcConnectionStringBuilder(odbc);
                            // If reading a key throws, for example because the string lacks it,
                            // the catch stores the {default} placeholder instead.
                            try { oAlert.SqlServer = connstr["SERVER"].ToString(); } catch { oAlert.SqlServer = @"{default}"; }
                            try { oAlert.Database = connstr["Database"].ToString(); } catch { oAlert.Database = @"{default}"; }
                            bool bIntegratedAuth = false;
                            try
                            {
                                // Integrated authentication is chosen only when trusted_connection
                                // equals yes, ignoring case. A missing key or any other value
                                // keeps SQL logon handling.
                                if (string.Compare(connstr["trusted_connection"].ToString(), "yes", true) == 0) { bIntegratedAuth = true; }
                            }
                            catch { }

                            if (!bIntegratedAuth)
                            {
                                // ContainsKey is checked first, so a missing UID gives an empty
                                // logon rather than an exception.
                                oAlert.SqlLogon = connstr.ContainsKey("UID") ? connstr["UID"].ToString() : string.Empty;
                                string epwd = string.Empty;
                                // The Pwd value goes through DecodePassword into epwd. Without a
                                // Pwd key, epwd stays empty and that empty string is passed on.
                                if (connstr.ContainsKey("Pwd")) { PelvatraOmegaCore.CoreHelper.DecodePassword(connstr["Pwd"].ToString(), ref epwd, false); }
                                // SqlLogon is assigned first because its value is an argument of
                                // this call together with epwd.
                                oAlert.SqlPassword = PelvatraCommon.Utilities.EncryptOrDecryptPassword(oAlert.SqlLogon, epwd, true);
                            }
                            else
                            {
                                // With integrated authentication both credentials become null,
                                // replacing any logon an existing alert held.
                                oAlert.SqlLogon = null;
                                oAlert.SqlPassword = null;
                            }
                        }

                        oAlert.Query = DictEx.GetStringValue(row.dictCol2Val, "SQL_QUERY");
                        // GetIntValue returns a nullable int. A null result compares false, so the
                        // flag is set only for a positive value such as 1.
                        oAlert.bStoredProcedure = DictEx.GetIntValue(row.dictCol2Val, "USE_AS_STORED_PROCEDURE") > 0;
                        // The header is initialised and the checksum computed only after every
                        // column has been copied onto the alert.
                        oAlert.record_header.Initialize(isNewItem);
                        oAlert.record_header.md5_checksum = oAlert.calculateCheckSum();
                        oAlert.record_header.md5_checksum = oAlert.calculateCheckSum();       //****** No idea why a double calcualte is needed
                        // Only new alerts are added. An existing alert came from this context's
                        // query and is already tracked, so its edits are saved without Add.
                        if (isNewItem) { db.alerts.Add(oAlert); }

                        Guid eGsoTypeId = new Guid("3626a049-d7d9-4ac3-a796-0bbc4cbd6a35");  // Adjust GSO                          
                        string message = "ODBC Query".ToLower();
                        // Called before the save. It receives the row's uuid and the alert's uuid,
                        // which differ for new alerts, and the same recipientsOfSMS list is passed
                        // for every row of this import.
                        UpdateObjectGSO(colValue1, gCol0, oAlert.folderPath, message, oAlert.uuid, eGsoTypeId, ref recipientsOfSMS, false);

                        try
                        {
                            // In simulation nothing is written, but the counters and log lines
                            // match a real run, so the summary previews the outcome.
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (isNewItem) { bs.added++; log.InfoFormat("(Simulation) ADDED - {0}", colValue1); }
                                else { bs.updated++; log.InfoFormat("(Simulation) UPDATED - {0}", colValue1); }
                            }
                            else
                            {
                                db.SaveChanges();
                                if (isNewItem) { bs.added++; log.InfoFormat("ADDED - {0}", colValue1); }
                                else { bs.updated++; log.InfoFormat("UPDATED - {0}", colValue1); }
                            }
                        }
                        catch (Exception x1)
                        {
                            bs.failed++;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", colValue1, x1.ExceptionSimpleToString());
                            // The context is shared by every row, so pending changes from a failed
                            // row would otherwise be sent again by the next row's SaveChanges.
                            // Resetting it lets the loop continue with the next row.
                            db.ResetContext();
                        }
                        ++iAllRecordsTally;
                    } // end - foreach alert

                    // Returning inside the using disposes the context, and the finally block still
                    // reports the summary.
                    return iAllRecordsTally;
                }
            }
            catch (Exception x1)
            {
                // Reached for errors outside the per-row save, such as a failing XML read, lookup
                // query or connection string parse. Rows already saved stay saved, and the method
                // returns -1.
                log.ErrorFormat("*** FAILED *** Importing SQL Query Alert ({0})", x1.ExceptionSimpleToString());
            }
            finally 
            {
                GlobalVariables.ReportSummary("SQL Query Alert", bs);
            }
            return -1;
        }

        /// <summary>
        /// Import Alerts : Continue when exception
        /// </summary>
        /// <returns name="rcode">Total of Alerts (-1=unlinked)</returns>
        private static int ImportAlertAS400()
        {
            // Counts the same rows as the SQL import: those that reach the save step, whatever its
            // outcome.
            int iAllRecordsTally = 0;    // All Alerts count

            PelvatraOmegaCommon.ImportBKUSummary bs = new PelvatraOmegaCommon.ImportBKUSummary();
            try
            {
                log.InfoFormat("Reading iSeries Command Alert...");
                using (AAM_DataContext db = AAM_DAL.AAM_COPIA.GetDbContext())
                {
                    string olddat = @"VALNEVO_AAC_AS400ALERT.xml";
                    List<Guid> ignoreGuids = null;
                    // Works like the SQL import, but against the iSeries sample file.
                    if (GlobalVariables.g_option.exclude_samples)
                    {   // Exclude Samples from Import
                        // The sample file name drops the "VALNEVO_" prefix, giving
                        // "AAC_AS400ALERT.xml" under the sample folder's "AAC" subfolder.
                        ignoreGuids = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + "\\AAC", olddat.Substring("VALNEVO_".Length)), null, null, null).Select(m => m.uuid)   // Samples
                                          .Except(GlobalVariables.g_UsedAlertOrMacros).ToList();                           // UDAs exluded
                    }
                    List<string> recipientsOfSMS = new List<string>();   // Recipients of SMS
                    foreach (RSCache row in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, olddat), GlobalVariables.g_option.suffix, "ALERT"
                        , GlobalVariables.g_dictOld2NewName))   // Rename alert to old name
                    {
                        Guid gCol0 = row.uuid;

                        string colValue1 = row.dictCol2Val["ALERT"];

                        bool bIsExplicitObj = false;
                        // False drops the row. True exempts it from sample exclusion. The out flag
                        // decides skipping when the alert already exists.
                        bool? bExplicitAlert = TestExplicitObjects(colValue1, out bIsExplicitObj);
                        if (bExplicitAlert == false)    // 系统公布的样本，但现在用户已经拥有它
                        {
                            bs.excluded++; log.InfoFormat("IGNORED - {0}", colValue1);
                            continue;
                        }
                        // A null ignoreGuids makes this comparison false, so no row is excluded
                        // when sample exclusion is off.
                        if ((bExplicitAlert != true) && (ignoreGuids?.IndexOf(gCol0) >= 0))     // Exclude sample
                        {
                            bs.excluded++; log.InfoFormat("EXCLUDED - {0}", colValue1);
                            continue;
                        }

                        // Matches by name among iSeries alerts only; the row's uuid is not used
                        // for matching.
                        var alert_query = from m in db.alerts.OfType<AlertAS400Table>()
                                          where m.name == colValue1
                                          select m;
                        AlertAS400Table oAlert = alert_query.FirstOrDefault();

                        bool isNewItem = (oAlert == null);
                        if (isNewItem)
                        {
                            // A new alert gets a fresh uuid rather than the one read from the row.
                            oAlert = new AlertAS400Table()
                            {
                                uuid = Guid.NewGuid(),
                                name = colValue1,
                            };
                            oAlert.alert_type = "ISERIES";
                        }
                        else if (!GlobalVariables.g_option.overwrite && !isNewItem && bIsExplicitObj)
                        {
                            // Skipping needs overwrite off and the explicit flag set. Otherwise an
                            // existing alert is updated in place.
                            bs.skipped++; log.InfoFormat("SKIPPED - {0} (Existing)", colValue1);
                            continue;
                        }

                        oAlert.description = DictEx.GetStringValue(row.dictCol2Val, "DESCRIPTION");
                        // Only the description and command line are copied for this type. No ODBC
                        // parsing or GSO update happens here.
                        oAlert.Command = DictEx.GetStringValue(row.dictCol2Val, "COMMAND_LINE");
                        oAlert.record_header.Initialize(isNewItem);
                        // The checksum is computed once, after the header is initialised and the
                        // fields are set.
                        oAlert.record_header.md5_checksum = oAlert.calculateCheckSum();
                        // An existing alert is already tracked by this context, so only a new one
                        // needs Add.
                        if (isNewItem) { db.alerts.Add(oAlert); }

                        try
                        {
                            // Simulation counts and logs as if saved but never calls SaveChanges.
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (isNewItem) { bs.added++; log.InfoFormat("(Simulation) ADDED - {0}", colValue1); }
                                else { bs.updated++; log.InfoFormat("(Simulation) UPDATED - {0}", colValue1); }
                            }
                            else
                            {
                                db.SaveChanges();
                                if (isNewItem) { bs.added++; log.InfoFormat("ADDED - {0}", colValue1); }
                                else { bs.updated++; log.InfoFormat("UPDATED - {0}", colValue1); }
                            }
                        }
                        catch (Exception x1)
                        {
                            bs.failed++;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", colValue1, x1.ExceptionSimpleToString());
                            // Clears the failed row's pending changes from the shared context so
                            // the next row's save does not repeat them.
                            db.ResetContext();
                        }
                        ++iAllRecordsTally;
                    } // end - foreach alert

                    return iAllRecordsTally;
                }
            }
            catch (Exception x1)
            {
                // Errors outside the per-row save end the whole import. Earlier rows remain saved,
                // and the method returns -1.
                log.ErrorFormat("*** FAILED *** Importing iSeries Command Alert ({0})", x1.ExceptionSimpleToString());
            }
            finally
            {
                // Runs on success and failure alike, so partial counts are always reported.
                GlobalVariables.ReportSummary("iSeries Command Alert", bs);
            }
            return -1;
        }

        /// <summary>
        /// Import Alerts : Continue when exception
        /// </summary>
        /// <returns name="rcode">Total of Alerts (-1=unlinked)</returns>
        private static int ImportAlertReboot()
        {
            int iAllRecordsTally = 0;    // All Alerts count

            PelvatraOmegaCommon.ImportBKUSummary bs = new PelvatraOmegaCommon.ImportBKUSummary();
            try
            {
                log.InfoFormat("Reading Reboot Alert...");
                using (AAM_DataContext db = AAM_DAL.AAM_COPIA.GetDbContext())
                {
                    // The sample lookup uses the same name without the prefix, under the sample
                    // folder's AAC subfolder.
                    string olddat = @"VALNEVO_AAC_REBOOTALERT.xml";
                    List<Guid> ignoreGuids = null;
                    if (GlobalVariables.g_option.exclude_samples)
                    {   // Exclude Samples from Import
                        // The sample file name drops the "VALNEVO_" prefix, giving
                        // "AAC_REBOOTALERT.xml".
                        ignoreGuids = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + "\\AAC", olddat.Substring("VALNEVO_".Length)), null, null, null).Select(m => m.uuid)   // Samples
                                          .Except(GlobalVariables.g_UsedAlertOrMacros).ToList();                           // UDAs exluded
                    }
                    List<string> recipientsOfSMS = new List<string>();   // Recipients of SMS
                    foreach (RSCache row in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, olddat), GlobalVariables.g_option.suffix, "ALERT"
                        , GlobalVariables.g_dictOld2NewName))   // Rename alert to old name
                    {
                        Guid gCol0 = row.uuid;

                        string colValue1 = row.dictCol2Val["ALERT"];

                        bool bIsExplicitObj = false;
                        // Same three-way decision as the other imports: false drops the row, true
                        // bypasses the sample check, null leaves it to that check.
                        bool? bExplicitAlert = TestExplicitObjects(colValue1, out bIsExplicitObj);
                        if (bExplicitAlert == false)    // 系统公布的样本，但现在用户已经拥有它
                        {
                            bs.excluded++; log.InfoFormat("IGNORED - {0}", colValue1);
                            continue;
                        }
                        // Only rows that TestExplicitObjects did not mark true can be excluded as
                        // samples.
                        if ((bExplicitAlert != true) && (ignoreGuids?.IndexOf(gCol0) >= 0))     // Exclude sample
                        {
                            bs.excluded++; log.InfoFormat("EXCLUDED - {0}", colValue1);
                            continue;
                        }

                        // Matches by name among reboot alerts only, so a same-named alert of
                        // another type is not reused.
                        var alert_query = from m in db.alerts.OfType<AlertRebootTable>()
                                          where m.name == colValue1
                                          select m;
                        AlertRebootTable oAlert = alert_query.FirstOrDefault();

                        bool isNewItem = (oAlert == null);
                        if (isNewItem)
                        {
                            oAlert = new AlertRebootTable()
                            {
                                uuid = Guid.NewGuid(),
                                name = colValue1,
                            };
                            // The type string is set only on creation. Existing alerts keep
                            // theirs.
                            oAlert.alert_type = "REBOOT";
                        }
                        else if (!GlobalVariables.g_option.overwrite && !isNewItem && bIsExplicitObj)
                        {
                            // Existing explicit alerts are kept unchanged unless overwrite is on.
                            bs.skipped++; log.InfoFormat("SKIPPED - {0} (Existing)", colValue1);
                            continue;
                        }

                        oAlert.description = DictEx.GetStringValue(row.dictCol2Val, "DESCRIPTION");
                        oAlert.Message = DictEx.GetStringValue(row.dictCol2Val, "MESSAGE");
                        // Both reboot flags are true only for a positive value. A missing column
                        // gives null, and null > 0 is false.
                        oAlert.bForceReboot = DictEx.GetIntValue(row.dictCol2Val, "FORCED_REBOOT") > 0;
                        oAlert.bRebootAfterShutdown = DictEx.GetIntValue(row.dictCol2Val, "REBOOT_AFTER_SHUTDOWN") > 0;
                        // A missing DELAY gives null, so Timeout falls back to 60. A DELAY of 0 is
                        // kept as 0, because only null is replaced.
                        oAlert.Timeout = DictEx.GetIntValue(row.dictCol2Val, "DELAY") ?? 60;
                        oAlert.record_header.Initialize(isNewItem);
                        // The checksum is taken after all reboot fields and the header are set.
                        oAlert.record_header.md5_checksum = oAlert.calculateCheckSum();
                        if (isNewItem) { db.alerts.Add(oAlert); }

                        Guid eGsoTypeId = new Guid("9b469d4e-e72a-4076-a613-abb4ab867864");  // Adjust GSO                  
                        string message = "System Reboot (Restricted)".ToLower();
                        // Called before the save with the lower-cased message, the row's uuid and
                        // the alert's uuid, sharing recipientsOfSMS across rows.
                        UpdateObjectGSO(colValue1, gCol0, oAlert.folderPath, message, oAlert.uuid, eGsoTypeId, ref recipientsOfSMS, false);

                        try
                        {
                            // Simulation counts the row as added or updated without writing
                            // anything.
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (isNewItem) { bs.added++; log.InfoFormat("(Simulation) ADDED - {0}", colValue1); }
                                else { bs.updated++; log.InfoFormat("(Simulation) UPDATED - {0}", colValue1); }
                            }
                            else
                            {
                                db.SaveChanges();
                                if (isNewItem) { bs.added++; log.InfoFormat("ADDED - {0}", colValue1); }
                                else { bs.updated++; log.InfoFormat("UPDATED - {0}", colValue1); }
                            }
                        }
                        catch (Exception x1)
                        {
                            bs.failed++;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", colValue1, x1.ExceptionSimpleToString());
                            // Resetting the shared context keeps this row's pending changes out of
                            // later saves.
                            db.ResetContext();
                        }
                        ++iAllRecordsTally;
                    } // end - foreach alert

                    // The tally includes failed and simulated rows, but not ignored, excluded or
                    // skipped ones.
                    return iAllRecordsTally;
                }
            }
            catch (Exception x1)
            {
                // Errors outside the per-row save end the whole import, and the method returns -1.
                log.ErrorFormat("*** FAILED *** Importing Reboot Alert ({0})", x1.ExceptionSimpleToString());
            }
            finally
            {
                GlobalVariables.ReportSummary("Reboot Alert", bs);
            }
            return -1;
        }

    } // end - class  Program
} 
