/*
 * Imports WMI-action alerts and email alerts from XML work files into the database, and provides a
 * helper that parses calendar dates. Both importers follow the same per-row path. Each row is
 * filtered by TestExplicitObjects and an optional list of sample uuids, then matched by name
 * against existing alerts and either created or updated. Its checksum is refreshed,
 * UpdateObjectGSO is called, and the row is saved on its own unless simulating. A failing row is
 * counted, the shared context is reset, and the loop continues. Email alerts with overlong To or
 * Cc lists get a recipient macro through UseRM, which edits the same context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using log4net;
using log4net.Config;
using System.Data;
using System.Data.Entity;
using PelvatraCommon;
using PelvatraDataCommon.Helper;
using PelvatraOmegaCommon;

namespace WelmeRio
{
    partial class Program
    {
        /// <summary>
        /// Returns the number of rows that reached the save step, including rows whose save failed,
        /// or -1 if the import as a whole threw. Rows that are ignored, excluded or skipped are not
        /// counted. The summary is reported from finally, so it is logged on both paths.
        /// </summary>
        private static int ImportAlertWMI()
        {
            int importedCount = 0;
            PelvatraOmegaCommon.ImportBKUSummary import = new PelvatraOmegaCommon.ImportBKUSummary();

            try
            {
                log.InfoFormat("Reading WMI Alert...");
                using (var context = AAM_DAL.AAM_COPIA.GetDbContext())
                {
                    const string aalFile = "VALNEVO_AAC_WMIACTION.xml";
                    // Stays null unless exclude_samples is set, and then nothing is excluded.
                    // Removing g_UsedAlertOrMacros from the sample uuids keeps sample alerts that
                    // are still in use importable.
                    List<Guid> usedIds = null;
                    // The sample list is read from the sample folder's AAC subfolder, using the
                    // work file's name without its "VALNEVO_" prefix.
                    if (GlobalVariables.g_option.exclude_samples)
                        usedIds = PelvatraOmegaCommon.RSCache.ReadXml(System.IO.Path.Combine(GlobalVariables.g_ATSampleFolder + @"\" + "AAC", aalFile.Substring("VALNEVO_".Length)))
                            .Select(m => m.uuid).Except(GlobalVariables.g_UsedAlertOrMacros).ToList();

                    var importedAlertEmails = new List<string>();
                    // Each row carries the source uuid and a column-to-value dictionary keyed by
                    // column name. The read is given the name suffix option and the old-to-new
                    // name map.
                    foreach (var row in PelvatraOmegaCommon.RSCache.ReadXml(System.IO.Path.Combine(GlobalVariables.g_WorkFolder, aalFile),
                         GlobalVariables.g_option.suffix, "ALERT", GlobalVariables.g_dictOld2NewName))
                    {
                        Guid oldUuid = row.uuid;
                        var name = row.dictCol2Val["ALERT"];

                        bool isExistingSystemObject;
                        var extype = TestExplicitObjects(name, out isExistingSystemObject);
                        // A false result always drops the row. A true result makes the row bypass
                        // the sample exclusion below; any other result leaves it subject to it.
                        if (extype == false)
                        {
                            ++import.excluded;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }
                        // When usedIds is null, the null-conditional yields a null int?, and null
                        // >= 0 is false, so no row is excluded.
                        if (extype != true && usedIds?.IndexOf(oldUuid) >= 0)
                        {
                            ++import.excluded;
                            log.InfoFormat("EXCLUDED - {0}", name);
                            continue;
                        }

                        // Alerts are matched by name only, within the WMI-action subtype, so an
                        // alert of another type with the same name is not found here.
                        var item = context.alerts.OfType<AAM_DATA.Models.AlertWMIActionTable>().Where(m => m.name == name).FirstOrDefault();
                        // An existing alert is updated in place unless overwrite is off and
                        // TestExplicitObjects flagged it as an existing system object; in that
                        // case it is left untouched and counted as skipped.
                        bool isNew = (item == null);
                        if (isNew)
                        {
                            item = new AAM_DATA.Models.AlertWMIActionTable()
                            {
                                uuid = Guid.NewGuid(),
                                name = name,
                                alert_type = "WMI",
                            };                            
                        }
                        else if (!GlobalVariables.g_option.overwrite && isExistingSystemObject)
                        {
                            ++import.skipped;
                            log.InfoFormat("SKIPPED - {0} (Existing)", name);
                            continue;
                        }
                        item.description = row.dictCol2Val.GetStringValue("DESCRIPTION");
                                                
                        item.Script = row.dictCol2Val.GetStringValue("VBSCRIPT");
                        // A missing or non-numeric SCRIPT_TIMEOUT, seen as null, falls back to
                        // 300.
                        item.Timeout = row.dictCol2Val.GetIntValue("SCRIPT_TIMEOUT") ?? 300;

                        // The header is initialised and the checksum computed only after every
                        // field is assigned, so the checksum covers the final values; moving this
                        // above the assignments would leave a stale checksum.
                        item.record_header.Initialize(isNew);
                        item.record_header.md5_checksum = item.calculateCheckSum();

                        if (isNew)
                            context.alerts.Add(item);

                        var folder_uuid = new Guid("2c149060-e3fe-4f19-861b-c61472a84b79");
                        // This runs before SaveChanges, so for a new alert it receives the uuid
                        // generated above. The importedAlertEmails list lives for the whole loop
                        // and is passed by ref on every row.
                        UpdateObjectGSO(name, oldUuid, item.folderPath, "WMI".ToLower(), item.uuid, folder_uuid, ref importedAlertEmails);

                        try
                        {
                            // Simulation still builds and tracks the entities but never calls
                            // SaveChanges, so the counts and logs are produced without writing
                            // anything.
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (isNew)
                                {
                                    ++import.added;
                                    log.InfoFormat("(Simulation) ADDED - {0}", name);
                                }
                                else
                                {
                                    ++import.updated;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", name);
                                }
                            }
                            else
                            {
                                context.SaveChanges();
                                if (isNew)
                                {
                                    ++import.added;
                                    log.InfoFormat("ADDED - {0}", name);
                                }
                                else
                                {
                                    ++import.updated;
                                    log.InfoFormat("UPDATED - {0}", name);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The context serves every row, so it is reset after a failed save
                            // before the next row is processed.
                            ++import.failed;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
                            context.ResetContext();
                        }

                        // Reached by both saved and failed rows, because the catch above does not
                        // continue.
                        ++importedCount;
                    }

                    return importedCount;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("*** FAILED *** Importing WMI Alert ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                // Runs whether the loop returned normally or the outer catch fired, so the summary
                // always reflects the counters reached so far.
                GlobalVariables.ReportSummary("WMI Action Alert", import);
            }

            return -1;
        }

        /// <summary>
        /// Builds or refreshes a recipient macro holding the addresses from a list too long for the
        /// alert field, and returns the macro name to store in its place. Changes are only tracked
        /// here; they are written by the caller's SaveChanges for the alert.
        /// </summary>
        private static string UseRM(AAM_DATA.AAM_DataContext context, string name, string to)
        {
            // The name must be at least as long as "EMAIL_". For example, "EMAIL_OPS" gives
            // "&RM_OPS", and the Cc call with "EMAIL_OPS_CC" gives "&RM_OPS_CC".
            var rm_name = "&RM_" + name.Substring("EMAIL_".Length);
            log.WarnFormat("*** To Field Value Too Long (> 256), use Email Recipient Macro: {0}", rm_name);

            var isNewRM = false;
            var rm = context.macroemails.Where(m => (m.name == rm_name)).FirstOrDefault();
            if (rm == null)
            {
                rm = new AAM_DATA.Models.MacroEmailTable()
                {
                    uuid = Guid.NewGuid(),
                    name = rm_name,
                };
                context.macroemails.Add(rm);

                isNewRM = true;
            }
            // An existing macro's items are all marked deleted, and the full list is rebuilt from
            // the new addresses. ToList copies the collection first so the loop does not walk the
            // set it is changing.
            if (rm.macroemailitems == null)
            {
                rm.macroemailitems = new List<AAM_DATA.Models.MacroEmailItemTable>();
            }
            else
            {
                foreach (var rmi0 in rm.macroemailitems.ToList())
                    context.Entry(rmi0).State = EntityState.Deleted;
            }
            var receipants = Array.ConvertAll(to.Split(',', ';'), p => p.Trim());
            int rank = 0;
            foreach (var email in receipants)
            {
                var rmi = new AAM_DATA.Models.MacroEmailItemTable() 
                { 
                    uuid = Guid.NewGuid(), 
                    mother_uuid = rm.uuid, 
                    EmailAddress = email,
                    Rank = ++rank ,
                };
                rm.macroemailitems.Add(rmi);
            }
            // Computed after the items are added, so the checksum sees the rebuilt item list.
            rm.record_header.Initialize(isNewRM);
            rm.record_header.md5_checksum = rm.calculateCheckSum();

            // These lines only log; unlike the alert rows, nothing is counted in the import
            // summary for the macro.
            if (GlobalVariables.g_option.simulate)
            {
                if (isNewRM)
                    log.InfoFormat("(Simulation) ADDED - {0}", rm_name);
                else
                    log.InfoFormat("(Simulation) UPDATED - {0}", rm_name);
            }
            else
            {
                if (isNewRM)
                    log.InfoFormat("ADDED - {0}", rm_name);
                else
                    log.InfoFormat("UPDATED - {0}", rm_name);
            }

            return rm_name;
        }

        /// <summary>
        /// Follows the same filtering, lookup, checksum, save and counting rules as the WMI import,
        /// including -1 on an outer failure. It differs in the email-specific fields it maps and
        /// the length limits it applies.
        /// </summary>
        private static int ImportAlertEmail()
        {
            int importedCount = 0;
            PelvatraOmegaCommon.ImportBKUSummary import = new PelvatraOmegaCommon.ImportBKUSummary();

            try
            {
                log.InfoFormat("Reading Email Alert...");
                using (var context = AAM_DAL.AAM_COPIA.GetDbContext())
                {
                    const string aalFile = "VALNEVO_AAC_EMAILALERT.xml";
                    List<Guid> usedIds = null;
                    if (GlobalVariables.g_option.exclude_samples)
                        usedIds = PelvatraOmegaCommon.RSCache.ReadXml(System.IO.Path.Combine(GlobalVariables.g_ATSampleFolder + @"\" + "AAC", aalFile.Substring("VALNEVO_".Length)))
                            .Select(m => m.uuid).Except(GlobalVariables.g_UsedAlertOrMacros).ToList();

                    var importedAlertEmails = new List<string>();
                    foreach (var row in PelvatraOmegaCommon.RSCache.ReadXml(System.IO.Path.Combine(GlobalVariables.g_WorkFolder, aalFile),
                        GlobalVariables.g_option.suffix, "ALERT", GlobalVariables.g_dictOld2NewName))
                    {
                        Guid oldUuid = row.uuid;
                        var name = row.dictCol2Val["ALERT"];

                        bool isExistingSystemObject;
                        var extype = TestExplicitObjects(name, out isExistingSystemObject);
                        if (extype == false)
                        {
                            ++import.excluded;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }
                        if (extype != true && usedIds?.IndexOf(oldUuid) >= 0)
                        {
                            ++import.excluded;
                            log.InfoFormat("EXCLUDED - {0}", name);
                            continue;
                        }

                        var item = context.alerts.OfType<AAM_DATA.Models.AlertEmailTable>().Where(m => m.name == name).FirstOrDefault();
                        bool isNew = (item == null);
                        if (isNew)
                        {
                            item = new AAM_DATA.Models.AlertEmailTable()
                            {
                                uuid = Guid.NewGuid(),
                                name = name,
                                alert_type = "EMAIL",
                            };
                        }
                        else if (!GlobalVariables.g_option.overwrite && isExistingSystemObject)
                        {
                            ++import.skipped;
                            log.InfoFormat("SKIPPED - {0} (Existing)", name);
                            continue;
                        }
                        item.description = row.dictCol2Val.GetStringValue("DESCRIPTION");

                        item.AttachFile = row.dictCol2Val.GetStringValue("ATTACH");
                        // An attachment path over 512 characters is dropped rather than truncated,
                        // and the alert is still imported without it.
                        if (item.AttachFile?.Length > 512)
                        {
                            item.AttachFile = null;
                            log.WarnFormat("*** Attachment Field Value Too Long (> 512), Not Imported ({0})", name);
                        }

                        // A missing value defaults to 99, which maps to Other. Only 0, 1 and 3
                        // have their own types, so 2 also becomes Other.
                        var typ = row.dictCol2Val.GetIntValue("EMAIL_TYPE") ?? 99;
                        if (typ == 0)
                            item.EmailType = PelvatraDataCommon.EmailTypeEnum.Immediate;
                        else if (typ == 1)
                            item.EmailType = PelvatraDataCommon.EmailTypeEnum.Queued;
                        else if (typ == 3)
                            item.EmailType = PelvatraDataCommon.EmailTypeEnum.User;
                        else
                            item.EmailType = PelvatraDataCommon.EmailTypeEnum.Other;
                        item.To = row.dictCol2Val.GetStringValue("EMAIL_TO");
                        // Lists longer than 256 characters are replaced by a recipient macro
                        // holding the individual addresses; the Cc list's macro ends in "_CC".
                        if (item.To?.Length > 256)
                        {                            
                            // The macro's changes sit in the same context, so this row's
                            // SaveChanges writes them together with the alert; in simulation
                            // neither is written.
                            item.To = UseRM(context, name, item.To);
                        }
                        item.Cc = row.dictCol2Val.GetStringValue("EMAIL_CC");
                        if (item.Cc?.Length > 256)
                        {
                            item.Cc = UseRM(context, name + "_CC", item.Cc);
                        }
                        item.Subject  = row.dictCol2Val.GetStringValue("SUBJECT");
                        item.MessageText = row.dictCol2Val.GetStringValue("MESSAGE");
                        // A null message gives a null comparison, which is false, so it stays
                        // null. Text without "<html>", checked case-insensitively, is wrapped. For
                        // example, "Hi" and "Bye" on two lines become "<div>", "Hi", "<br>Bye",
                        // "</div>", joined by newlines.
                        if (item.MessageText?.ToLower().IndexOf("<html>") < 0)
                        {
                            var lines = item.MessageText.ParseStringByNewLine();
                            item.MessageText = "<div>" + Environment.NewLine +
                                string.Join(Environment.NewLine + "<br>", lines) + Environment.NewLine +
                                   "</div>";
                        }
                        // A missing IMPORTANCE becomes 0, and the integer is cast to the enum
                        // without range checks.
                        item.Importance = (PelvatraDataCommon.MailPriorityEnum)(row.dictCol2Val.GetIntValue("IMPORTANCE") ?? 0);
                        item.SenderName = row.dictCol2Val.GetStringValue("SENDER_NAME");
                        item.ReplyTo = row.dictCol2Val.GetStringValue("REPLY_TO");

                        item.record_header.Initialize(isNew);
                        item.record_header.md5_checksum = item.calculateCheckSum();

                        if (isNew)
                            context.alerts.Add(item);

                        // A fixed folder uuid for email alerts, distinct from the one used for WMI
                        // alerts; "email" is the type tag passed with it.
                        var folder_uuid = new Guid("88f447b8-6bf2-44b8-b1ef-9502f716b783"); 

                        UpdateObjectGSO(name, oldUuid, item.folderPath, "Email".ToLower(), item.uuid, folder_uuid, ref importedAlertEmails);

                        try
                        {
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (isNew)
                                {
                                    ++import.added;
                                    log.InfoFormat("(Simulation) ADDED - {0}", name);
                                }
                                else
                                {
                                    ++import.updated;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", name);
                                }
                            }
                            else
                            {
                                // A failure here lands in the catch below; the row is still
                                // counted in importedCount and the loop moves on.
                                context.SaveChanges();
                                if (isNew)
                                {
                                    ++import.added;
                                    log.InfoFormat("ADDED - {0}", name);
                                }
                                else
                                {
                                    ++import.updated;
                                    log.InfoFormat("UPDATED - {0}", name);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ++import.failed;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
                            context.ResetContext();
                        }

                        // Counts saved and failed rows alike, as in the WMI import.
                        ++importedCount;
                    }

                    return importedCount;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("*** FAILED *** Importing Email Alert ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                GlobalVariables.ReportSummary("Email Alert", import);
            }

            return -1;
        }

        /// <summary>
        /// Tries two text formats in turn. It returns true with month, day and year set (a null
        /// year meaning any year), throws MyUserException for an out-of-range month or day in the
        /// numeric form, and returns false when neither format matches.
        /// </summary>
        private static bool IsCalendarSpecificDate(string value, out int month, out int day, out int? year)
        {
            var match = System.Text.RegularExpressions.Regex.Match(value, @"^(\d{1,2})\/(\d{1,2})\/(\*|\d{2}|\d{4})$");
            if (match?.Success == true)
            {
                month = int.Parse(match.Groups[1].Value);
                if (month <= 0 || month > 12)
                    throw new PelvatraCommon.MyUserException("*** Bad date format: {0}", value);
                day = int.Parse(match.Groups[2].Value);
                if (day <= 0 || day > 31)
                    throw new PelvatraCommon.MyUserException("*** Bad date format: {0}", value);
                var sear = match.Groups[3].Value;
                if (sear == "*")
                    year = null;
                else
                {
                    year = int.Parse(sear);
                    // Two-digit years pivot at 23. For example, "22" becomes 2022 and "23" becomes
                    // 1923; four-digit years pass through unchanged.
                    if (year < 100)
                        year += (year < 23) ? 2000 : 1900;
                }
                return true;
            }
            // Text form such as "15 Mar of 2024", "15 mar of 24" or "15 Mar of Any Year", matched
            // case-insensitively. The day comes first and the month is a three-letter
            // abbreviation.
            match = System.Text.RegularExpressions.Regex.Match(value, @"^(\d+) (Jan|Feb|Mar|Apr|May|Jun|Jul|Aug|Sep|Oct|Nov|Dec) of (\d\d\d\d|\d\d|Any Year)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (match?.Success == true)
            {
                day = int.Parse(match.Groups[1].Value);
                var pear = match.Groups[3].Value;
                // The comparison ignores case, matching the IgnoreCase regex, so "any year" also
                // means no year.
                if (string.Compare(pear, "Any Year", true) == 0)
                    year = null;                                
                else
                {
                    year = int.Parse(pear);
                    if (year < 100)
                        year += (year < 23) ? 2000 : 1900;
                }
                // The month group is upper-cased so the cases match regardless of input case. For
                // example, "Mar" becomes "MAR", which gives 3.
                switch (match.Groups[2].Value.ToUpper())
                {
                    case "JAN":
                        month = 1;
                        break;
                    case "FEB":
                        month = 2;
                        break;
                    case "MAR":
                        month = 3;
                        break;
                    case "APR":
                        month = 4;
                        break;
                    case "MAY":
                        month = 5;
                        break;
                    case "JUN":
                        month = 6;
                        break;
                    case "JUL":
                        month = 7;
                        break;
                    case "AUG":
                        month = 8;
                        break;
                    case "SEP":
                        month = 9;
                        break;
                    case "OCT":
                        month = 10;
                        break;
                    case "NOV":
                        month = 11;
                        break;
                    case "DEC":
                        month = 12;
                        break;
                    default:
                        throw new PelvatraCommon.MyUserException("*** Bad date format: {0}", value);
                }
                return true;
            }
            // The out parameters must be assigned on every path, so a non-matching value returns
            // zeros and a null year with false.
            month = day = 0;
            year = null;
            return false;
        }
    }
}
