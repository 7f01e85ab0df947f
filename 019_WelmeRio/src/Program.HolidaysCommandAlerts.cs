/*
 * Imports two kinds of objects from XML exports into their databases. Specific-date calendar rows
 * become holiday records, one per listed date, and command alert rows become command alerts whose
 * command line is split into a command and its arguments. Both methods read rows through RSCache,
 * filter them with TestExplicitObjects and an optional list of sample uuids, find an existing
 * record by name, then create or update it. Each record is saved on its own unless the simulate
 * option is set, and the outcome is counted in an ImportBKUSummary that the finally block reports
 * even when the method fails.
 */
using System;
using System.Collections.Generic;
using PelvatraCommon;
using PelvatraOmegaCommon;
using PelvatraOmegaDataCommon;
using log4net;
using System.Linq;
using System.IO;
using PelvatraDataCommon.Helper;
using PelvatraOmegaDataCommon.Helper;
using AAM_DATA.Models;
using AAM_DAL;
using CAL_DATA.Models;
using PelvatraOmegaDataCommon.Models;

namespace WelmeRio
{
    partial class Program
    {
        #region ===== ADVANCED SCHEDULER CALENDAR ======
        /// <summary>
        /// Returns the number of dates that reached the save step, counting failed and simulated
        /// saves too. It returns -1 only when an exception escapes the per-date handlers, for
        /// example while opening the context or reading the XML.
        /// </summary>
        static int ImportHoliday()
        {
            int nCreated = 0;
            ImportBKUSummary summary = new ImportBKUSummary();
            // Used twice: as given for the work folder file, and with the "VALNEVO_" prefix cut
            // off for the file under the sample folder's AAC subfolder.
            var csvFile = "VALNEVO_AAC_ADVSCALENDAR.xml";

            try
            {
                log.InfoFormat("Reading Holidays...");
                using (var ctx = CAL_DAL.CAL_COPIA.GetDbContext(null))
                {
                    // Stays null when samples are not excluded. The null-conditional test below
                    // then yields null, null >= 0 is false, and no row is excluded as a sample.
                    List<Guid> sampleUuids = null;
                    if (GlobalVariables.g_option.exclude_samples)
                    {
                        sampleUuids = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + @"\AAC", csvFile.Substring("VALNEVO_".Length)), null).Select(m => m.uuid).ToList();
                    }
                    
                    foreach (var one in RSCache.ReadXml(Path.Combine((GlobalVariables.g_WorkFolder), csvFile), GlobalVariables.g_option.suffix, "NAME", GlobalVariables.g_dictOld2NewName))
                    {
                        string name;

                        // Only specific-date entries are imported; rows of any other calendar type
                        // are skipped without being counted in the summary.
                        if (one.dictCol2Val.GetIntValue("TYPE") != (int)DataCommon.CALENDAR_ITEM_TYPE.SPECIFIC_DATE)
                            continue;

                        Guid uid = one.uuid;
                        name = one.dictCol2Val["NAME"];

                        bool bIsOverWriteObject;
                        // A false result ignores the row. Only a result other than true can go on
                        // to be excluded as a sample, so an explicitly selected object is imported
                        // even if its uuid is in the sample list.
                        var bIsExplicitObject = TestExplicitObjects(name, out bIsOverWriteObject);
                        if (bIsExplicitObject == false)
                        {
                            summary.excluded++;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }

                        if ((bIsExplicitObject != true) && (sampleUuids?.IndexOf(uid) >= 0))
                        {
                            summary.excluded++;
                            log.InfoFormat("EXCLUDED - {0}", name);
                            continue;
                        }

                        // A row with no dates is skipped silently and does not appear in the
                        // summary.
                        var strDates = one.dictCol2Val.GetStringValue("INCLUDE_LIST");
                        if (string.IsNullOrEmpty(strDates))
                            continue;

                        // specific dates are stored in multiple lines
                        var arDates = strDates.ParseStringByNewLine(true);
                        // Each date becomes its own record, and the source row's name is replaced
                        // by one built from the date. Month 3, day 7 without a year gives
                        // "HOL_ANY_03_07", while a dated entry gets a four-digit year prefix. Rows
                        // that list the same date therefore share one record, and a later row
                        // updates it.
                        foreach (var oneDate in arDates)
                        {
                            // A badly formatted date throws here and is caught at the end of this
                            // loop. It is logged and skipped without touching the summary or
                            // nCreated.
                            try
                            {
                                int month, day;
                                int? year;
                                if (IsCalendarSpecificDate(oneDate, out month, out day, out year) == false)
                                    throw new MyUserException("*** Bad date format: {0}", oneDate);
                                if (year.HasValue == false)
                                    name = string.Format("HOL_ANY_{0:D2}_{1:D2}", month, day);
                                else
                                    name = string.Format("HOL_{0:D4}_{1:D2}_{2:D2}", year, month, day);
                                

                                // The lookup uses the generated name, so every later log line for
                                // this date shows that name rather than the source row's name.
                                var item = ctx.holidays.FirstOrDefault(m => m.name == name);
                                bool bNew = item == null;
                                if (bNew)
                                {
                                    item = new HolidayTable()
                                    {
                                        uuid = Guid.NewGuid(),
                                        name = name,
                                    };
                                }
                                else if (!GlobalVariables.g_option.overwrite && bIsOverWriteObject)
                                {
                                    // An existing record is left as it is only when the overwrite
                                    // option is off and TestExplicitObjects flagged the object for
                                    // overwrite.
                                    summary.skipped++;
                                    log.InfoFormat("SKIPPED - {0} (Existing)", name);
                                    continue;
                                }

                                // The description comes from the source row. When several rows
                                // share a date, the last one processed supplies it.
                                item.description = one.dictCol2Val.GetStringValue("DESCRIPTION");
                                item.Option = 0;
                                item.Day = day;
                                item.Month = month - 1;  // 1 based month to 0 based
                                // Year stays null for dates without a year, matching the HOL_ANY_
                                // names.
                                item.Year = year;

                                // The header is initialized and the checksum taken only after
                                // every field above has been assigned, so assignments of new
                                // fields belong above these two lines.
                                item.record_header.Initialize(bNew);
                                item.record_header.md5_checksum = item.calculateCheckSum();

                                // Only a new item is added; an existing one was loaded through the
                                // context.
                                if (bNew)
                                    ctx.holidays.Add(item);

                                try
                                {
                                    // In simulate mode nothing is saved, yet the row is still
                                    // counted as added or updated.
                                    if (GlobalVariables.g_option.simulate)
                                    {
                                        if (bNew)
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
                                        // Saving per date means a failure loses only that date and
                                        // leaves earlier saves in place.
                                        ctx.SaveChanges();

                                        if (bNew)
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
                                catch (Exception e)
                                {
                                    summary.failed++;
                                    log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, e.ExceptionSimpleToString());
                                    // The context is reset after a failed save, before the next
                                    // date is processed.
                                    ctx.ResetContext();
                                }

                                // Reached after a successful, failed or simulated save alike.
                                ++nCreated;

                            }
                            catch (Exception e)
                            {
                                log.Error(e.ExceptionSimpleToString());
                                continue;
                            }
                        }
                    }

                    // Returning here still runs the finally block, so the summary is reported on
                    // success as well.
                    return nCreated;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("*** FAILED *** Importing Holidays ({0})", e.ExceptionSimpleToString());
            }
            finally
            {
                GlobalVariables.ReportSummary("Holidays", summary);
            }

            // Reached only after the outer catch has logged a failure.
            return -1;
        }
        #endregion

        #region ===== SYSTEM COMMAND ALERT ======
        /// <summary>
        /// Follows the same flow as ImportHoliday, but creates one record per source row, keyed by
        /// the ALERT column, in the AAM database. Each record is also passed to UpdateObjectGSO.
        /// Returns the processed row count, or -1 if an exception reaches the outer catch.
        /// </summary>
        static int ImportAlertCommand()
        {
            int nCreated = 0;
            ImportBKUSummary summary = new ImportBKUSummary();
            var csvFile = "VALNEVO_AAC_COMMANDALERT.xml";

            try
            {
                log.InfoFormat("Reading System Command Alert...");
                using (var ctx = AAM_DAL.AAM_COPIA.GetDbContext(null))
                {
                    List<Guid> sampleUuids = null;
                    if (GlobalVariables.g_option.exclude_samples)
                    {
                        // Uuids in g_UsedAlertOrMacros are removed from the sample list, so those
                        // samples are imported rather than excluded.
                        sampleUuids = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + @"\AAC", csvFile.Substring("VALNEVO_".Length)), null).Select(m => m.uuid).Except(GlobalVariables.g_UsedAlertOrMacros).ToList();
                    }

                    // Shared by reference across all rows in the calls to UpdateObjectGSO.
                    var group = new List<string>();

                    foreach (var one in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, csvFile), GlobalVariables.g_option.suffix, "ALERT", GlobalVariables.g_dictOld2NewName))
                    {
                        Guid uid = one.uuid;
                        string name = one.dictCol2Val["ALERT"];

                        bool bIsOverWriteObject;
                        var bIsExplicitObject = TestExplicitObjects(name, out bIsOverWriteObject);
                        if (bIsExplicitObject == false)
                        {
                            summary.excluded++;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }

                        if ((bIsExplicitObject != true) && (sampleUuids?.IndexOf(uid) >= 0))
                        {
                            summary.excluded++;
                            log.InfoFormat("EXCLUDED - {0}", name);
                            continue;
                        }

                        // Only command alerts match. An alert of another type with the same name
                        // is not found, and a new command alert is created.
                        var item = ctx.alerts.OfType<AlertCommandTable>().Where(m => m.name == name).FirstOrDefault();
                        bool bNew = item == null;
                        if (bNew)
                        {
                            // alert_type is set only when the record is created.
                            item = new AlertCommandTable()
                            {
                                uuid = Guid.NewGuid(),
                                name = name,
                                alert_type = "COMMAND",
                            };
                        }
                        else if (!GlobalVariables.g_option.overwrite && bIsOverWriteObject)
                        {
                            summary.skipped++;
                            log.InfoFormat("SKIPPED - {0} (Existing)", name);
                            continue;
                        }

                        item.description = one.dictCol2Val.GetStringValue("DESCRIPTION");

                        // The trimmed line is split at its first space, so "ping -n 3 host" gives
                        // Command "ping" and Arguments "-n 3 host". With no space, IndexOf returns
                        // -1, and with no value it gives null; in both cases the test fails and
                        // the whole string goes to Command, while Arguments keeps its existing
                        // value.
                        var strCommand = one.dictCol2Val.GetStringValue("COMMAND_LINE")?.Trim();
                        int? firstwhitespace = strCommand?.IndexOf(' ');
                        if (firstwhitespace > 0)
                        {
                            item.Command = strCommand.Substring(0, firstwhitespace.Value);
                            item.Arguments = strCommand.Substring(firstwhitespace.Value + 1);
                        }
                        else
                        {
                            item.Command = strCommand;
                        }

                        // A missing timeout defaults to 30. A missing NO_LOG value compares as
                        // null > 0, which is false, and any positive value sets the flag.
                        item.Timeout = one.dictCol2Val.GetIntValue("COMMAND_TIMEOUT") ?? 30;
                        item.bNoLog = one.dictCol2Val.GetIntValue("NO_LOG") > 0 ? true : false;

                        item.record_header.Initialize(bNew);
                        item.record_header.md5_checksum = item.calculateCheckSum();

                        if (bNew)
                            ctx.alerts.Add(item);

                        // folder
                        var csEnt = new Guid("ef8fc891-a26c-4a23-bf41-4948589f96e3");
                        var csFolder = "System Commands - Windows".ToLower();
                        UpdateObjectGSO(name, uid, item.folderPath, csFolder, item.uuid, csEnt, ref group);

                        try
                        {
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (bNew)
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
                                // Each row is saved on its own, so a failed row leaves earlier
                                // rows stored.
                                ctx.SaveChanges();

                                if (bNew)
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
                        catch (Exception e)
                        {
                            summary.failed++;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, e.ExceptionSimpleToString());
                            // The context is reset after a failed save, before the next row is
                            // read.
                            ctx.ResetContext();
                        }

                        // Counted whether the save succeeded, failed or was simulated.
                        ++nCreated;
                    }

                    // The finally block still reports the summary after this return.
                    return nCreated;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("*** FAILED *** Importing System Command Alert ({0})", e.ExceptionSimpleToString());
            }
            finally
            {
                GlobalVariables.ReportSummary("System Command Alert", summary);
            }

            // Reached only after the outer catch has logged a failure.
            return -1;
        }
        #endregion
    }
}
