/*
 * Imports macro definitions from one exported XML file in the work folder into the AAM database,
 * in three independent passes for program, service and SMS-recipient macros. Each pass reads every
 * row and drops rows that the explicit-object test or the optional sample exclusion list rejects.
 * It then keeps only rows whose CATEGORY matches its kind, finds the macro by name or creates it,
 * and rebuilds its items from the multi-line DEFINITION text with a per-kind line parser. It then
 * refreshes the record header and checksum, calls UpdateObjectGSO and saves unless in simulation
 * mode. Each pass opens its own context, reports an ImportBKUSummary in its finally block, and
 * returns its processed-row count or -1.
 */
using AAM_DAL;
using AAM_DATA;
using AAM_DATA.Models;
using PelvatraCommon;
using PelvatraDataCommon;
using PelvatraDataCommon.Helper;
using PelvatraGSO_DAL;
using PelvatraGSO_DATA;
using PelvatraOmega;
using PelvatraOmegaCommon;
using PelvatraOmega_DAL;
using PelvatraOmega_DATA;
using PelvatraAtlas_DAL;
using PelvatraAtlas_DATA;
using PelvatraSIEM_DAL;
using PelvatraSIEM_DATA;
using PelvatraOmegaWebDefender_DAL;
using PelvatraOmegaWebDefender_DATA;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using WelmeRio_GSO_Common;

namespace WelmeRio
{
    partial class Program
    {
        /// <summary>
        /// Imports program macros and returns the number of program-macro rows that reached the
        /// save step, or -1 when an exception escapes the row loop; the summary is reported in both
        /// cases.
        /// </summary>
        static int ImportMacroProcess()
        {
            // Counts rows that got as far as the save attempt, including simulated and failed
            // saves; ignored, excluded, skipped and other-category rows are not counted.
            int n = 0;
            var summary = new ImportBKUSummary();
            try
            {
                log.InfoFormat($"Reading Process Macro...");

                using (var dbAAM = AAM_DAL.AAM_COPIA.GetDbContext(null))
                {
                    // Get exclusion list from previous sample sets
                    var sample_xml_path = "VALNEVO_AAC_MACRO.xml";
                    // Stays null unless sample exclusion is on; with a null list the
                    // null-conditional IndexOf yields null, null >= 0 is false, and the exclusion
                    // test below never matches.
                    List<Guid>? exclusion_list = null;

                    if (GlobalVariables.g_option.exclude_samples)
                    {
                        // Strips the "VALNEVO_" prefix, so the sample file is AAC_MACRO.xml under
                        // the sample folder's AAC subfolder.
                        exclusion_list = RSCache.ReadXml((Path.Combine(GlobalVariables.g_ATSampleFolder + @"\AAC", sample_xml_path.Substring("VALNEVO_".Length))))
                            .Select(m => m.uuid)
                            .ToList();
                    }

                    var l_workhost = new List<string>();
                    // The one macro file holds all macro kinds, so this loop sees every row and
                    // the CATEGORY test further down decides which rows this method imports.
                    foreach (var row in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, sample_xml_path), GlobalVariables.g_option.suffix, "MACRO", GlobalVariables.g_dictOld2NewName))
                    {
                        var uuid = row.uuid;
                        var name = row.dictCol2Val["MACRO"];

                        // The result is tri-state: false means ignore the row outright, true lets
                        // it bypass the sample exclusion, and null falls through to that check;
                        // is_listed is used later to protect existing macros from being
                        // overwritten.
                        var is_explicit = TestExplicitObjects(name, out var is_listed);
                        if (is_explicit == false)
                        {
                            summary.excluded++;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }
                        // Skip if exluded sample object
                        if (is_explicit != true && exclusion_list?.IndexOf(uuid) >= 0)
                        {
                            // Only a null explicit result lands here, since false has already
                            // continued and true fails the != true test, and only when the row's
                            // source uuid is in the sample list.
                            summary.excluded++;
                            log.InfoFormat("EXCLUDED - {0}", name);
                            continue;
                        }

                        // The ignore and exclude counts above are taken before this category test,
                        // so a row of another macro kind can be counted as excluded in this pass
                        // as well as in the pass that owns it.
                        var category = row.dictCol2Val.GetIntValue("CATEGORY");

                        // Rows of other categories leave the loop silently, touching neither the
                        // summary nor n.
                        if (category != (int)SynchronizeCategory.ProgramMacro)
                            continue;

                        // check if exist
                        var macro = (from t in dbAAM.macroprograms
                                     where t.name == name
                                     select t).FirstOrDefault();
                        // Matching is by name only, taking the first hit; the row's own uuid is
                        // never used as the key, so a new macro gets a freshly generated Guid
                        // below.
                        bool is_new = (macro == null);
                        if (is_new)
                        {
                            macro = new MacroProgramTable()
                            {
                                uuid = Guid.NewGuid(),
                                name = name,
                            };
                        }
                        else if (GlobalVariables.g_option.overwrite == false && is_listed)
                        {
                            // Reached for an existing macro only when overwrite is off and the
                            // name was listed; an existing macro that was not listed is still
                            // updated even with overwrite off.
                            summary.skipped++;
                            log.InfoFormat("SKIPPED - {0} (Existing)", name);
                            continue;
                        }

                        // Start Update
                        macro.description = row.dictCol2Val.GetStringValue("DESCRIPTION");

                        // macro items
                        string? s_items = row.dictCol2Val.GetStringValue("DEFINITION");
                        // With a null or empty DEFINITION the existing items are left untouched;
                        // only a non-empty definition replaces the whole item list.
                        if (!string.IsNullOrEmpty(s_items))
                        {
                            if (macro.macroprogramitems == null)
                            {
                                macro.macroprogramitems = new List<MacroProgramItemTable>();
                            }
                            else
                            {
                                // ToList takes a snapshot, so the loop walks a fixed list while
                                // each existing item entry is switched to Deleted; the rows are
                                // removed from the database when SaveChanges runs.
                                foreach (var mi in macro.macroprogramitems.ToList())
                                {
                                    dbAAM.Entry(mi).State = System.Data.Entity.EntityState.Deleted;
                                }
                            }

                            // Each line of the definition becomes exactly one item.
                            var items = s_items.ParseStringByNewLine();

                            // Ranks start at 1 because of the pre-increment: three definition
                            // lines get ranks 1, 2 and 3 in file order.
                            var rank = 0;
                            foreach (var item in items)
                            {
                                var var = new MacroProgramItemTable()
                                {
                                    uuid = Guid.NewGuid(),
                                    mother_uuid = macro.uuid,
                                    rank = ++rank,
                                };
                                // A line without any space is taken whole as the item name and
                                // gets no parameter.
                                if (item.IndexOf(' ') < 0)
                                {
                                    var.name = item;
                                }
                                else
                                {
                                    // Quoted form: a line "C:\Tools\run.exe" /quiet gives name
                                    // C:\Tools\run.exe and parameter /quiet; the greedy group runs
                                    // to the last quote that is followed by whitespace and more
                                    // text.
                                    Match m = Regex.Match(item, "\"(.+)\"\\s+(.+)");
                                    if (m?.Success == true)
                                    {
                                        var.name = m.Groups[1].Value;
                                        var.parameter = m.Groups[2].Value;
                                    }
                                    else
                                    {
                                        // Unquoted form: the greedy first group splits at the last
                                        // whitespace, so run.exe -a -b gives name run.exe -a and
                                        // parameter -b.
                                        m = Regex.Match(item, "(.+)\\s+(.+)");
                                        if (m?.Success == true)
                                        {
                                            var.name = m.Groups[1].Value;
                                            var.parameter = m.Groups[2].Value;
                                        }
                                        else
                                        {
                                            // A line whose only spaces are trailing, such as
                                            // run.exe followed by a space, has nothing after its
                                            // whitespace, matches neither pattern and keeps the
                                            // whole line as the name.
                                            var.name = item;
                                        }
                                    }
                                }
                                macro.macroprogramitems.Add(var);
                            }
                        }

                        // update header
                        macro.record_header.Initialize(is_new);
                        // The checksum is computed only after the description and items have been
                        // rebuilt, so it is taken from the imported content rather than the
                        // previous one.
                        macro.record_header.md5_checksum = macro.calculateCheckSum();

                        // A new macro is added to the set only once it is fully filled; an
                        // existing one is already tracked by the context from the name query.
                        if (is_new)
                            dbAAM.macroprograms.Add(macro);

                        // GSO
                        var guid_category = new Guid("a5f6888d-f742-4406-9e13-020cad481c77");
                        var lowercase_category_name = "Program Macros".ToLower();
                        // Called before the save and also in simulation mode; it receives both the
                        // source row uuid and the database macro uuid, and l_workhost is one list
                        // shared by reference across all rows of this pass.
                        UpdateObjectGSO(name, uuid, macro.folderPath, lowercase_category_name, macro.uuid, guid_category, ref l_workhost);

                        try
                        {
                            // In simulation nothing is saved, yet added and updated are counted as
                            // if it were; the tracked changes are discarded when the context is
                            // disposed at the end of the using block.
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (is_new)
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
                                // Commits the description change, the item deletions and the new
                                // items of this row together.
                                dbAAM.SaveChanges();
                                if (is_new)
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
                            // A failed SaveChanges leaves its changes tracked in this context,
                            // which every row shares, so the context is reset before the loop
                            // moves on.
                            dbAAM.ResetContext();
                        }

                        // Counted after failed saves too, so n can exceed added plus updated.
                        n++;
                    }

                    // Returned from inside the try, so the finally below still reports the summary
                    // before the caller receives n.
                    return n;
                }
            }
            catch (Exception ex)
            {
                // Reached for errors outside the per-row save, for example while reading either
                // XML file, in the name query or in UpdateObjectGSO; the rest of the rows are then
                // not processed.
                log.ErrorFormat("*** FAILED *** Importing Process Macro ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                // Runs on both the normal and the failing path, so partial counts are always
                // reported.
                GlobalVariables.ReportSummary("Process Macro", summary);
            }
            // Only reached after the outer catch has logged an error.
            return -1;
        }

        /// <summary>
        /// Imports service macros with the same flow and return rule as ImportMacroProcess; only
        /// the target table, category value, item parsing and GSO category differ.
        /// </summary>
        static int ImportMacroService()
        {
            int n = 0;
            var summary = new ImportBKUSummary();
            try
            {
                log.InfoFormat($"Reading Service Macro...");

                using (var dbAAM = AAM_DAL.AAM_COPIA.GetDbContext(null))
                {
                    // Get exclusion list from previous sample sets
                    var sample_xml_path = "VALNEVO_AAC_MACRO.xml";
                    List<Guid>? exclusion_list = null;

                    if (GlobalVariables.g_option.exclude_samples)
                    {
                        // Same sample file as the program pass, AAC_MACRO.xml in the sample
                        // folder's AAC subfolder.
                        exclusion_list = RSCache.ReadXml((Path.Combine(GlobalVariables.g_ATSampleFolder + @"\AAC", sample_xml_path.Substring("VALNEVO_".Length))))
                            .Select(m => m.uuid)
                            .ToList();
                    }

                    var l_workhost = new List<string>();

                    // Reads the whole macro file again, independently of the other passes.
                    foreach (var row in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, sample_xml_path), GlobalVariables.g_option.suffix, "MACRO", GlobalVariables.g_dictOld2NewName))
                    {
                        var uuid = row.uuid;
                        var name = row.dictCol2Val["MACRO"];

                        // Skip if excluded by wildcards
                        var is_explicit = TestExplicitObjects(name, out var is_listed);
                        // False means ignored; true bypasses the sample exclusion; null is checked
                        // against it.
                        if (is_explicit == false)
                        {
                            summary.excluded++;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }
                        // Skip if exluded sample object
                        if (is_explicit != true && exclusion_list?.IndexOf(uuid) >= 0)
                        {
                            // Only a null explicit result with the row's uuid in the sample list
                            // reaches this line.
                            summary.excluded++;
                            log.InfoFormat("EXCLUDED - {0}", name);
                            continue;
                        }

                        var category = row.dictCol2Val.GetIntValue("CATEGORY");

                        // Only rows whose CATEGORY equals the service-macro value continue; others
                        // leave without being counted.
                        if (category != (int)SynchronizeCategory.ServiceMacro)
                            continue;

                        // check if exist
                        var macro = (from t in dbAAM.macroservices
                                     where t.name == name
                                     select t).FirstOrDefault();
                        // Looked up by name in the service macro table only, so a program macro
                        // with the same name does not make this one existing.
                        bool is_new = (macro == null);
                        if (is_new)
                        {
                            macro = new MacroServiceTable()
                            {
                                uuid = Guid.NewGuid(),
                                name = name,
                            };
                        }
                        else if (GlobalVariables.g_option.overwrite == false && is_listed)
                        {
                            // An existing, listed macro is kept as it is when overwrite is off.
                            summary.skipped++;
                            log.InfoFormat("SKIPPED - {0} (Existing)", name);
                            continue;
                        }

                        // Start Update
                        macro.description = row.dictCol2Val.GetStringValue("DESCRIPTION");

                        // macro items
                        string? s_items = row.dictCol2Val.GetStringValue("DEFINITION");
                        // An empty definition keeps the current service items.
                        if (!string.IsNullOrEmpty(s_items))
                        {
                            if (macro.macroserviceitems == null)
                            {
                                macro.macroserviceitems = new List<MacroServiceItemTable>();
                            }
                            else
                            {
                                // Snapshot of the current items, each marked Deleted before the
                                // replacements are built.
                                foreach (var mi in macro.macroserviceitems.ToList())
                                {
                                    dbAAM.Entry(mi).State = System.Data.Entity.EntityState.Deleted;
                                }
                            }

                            var items = s_items.ParseStringByNewLine();

                            var rank = 0;
                            foreach (var item in items)
                            {
                                // Ranks again start at 1 and follow line order.
                                var var = new MacroServiceItemTable()
                                {
                                    uuid = Guid.NewGuid(),
                                    mother_uuid = macro.uuid,
                                    Rank = ++rank,
                                };
                                // Each line is expected as a display name, a space, then the
                                // service name in parentheses: Print Spooler (Spooler) gives
                                // display name Print Spooler and service name Spooler; with A (x)
                                // (y) the greedy first group makes the display name A (x) and the
                                // service name y.
                                Match m = Regex.Match(item, "(.+) \\((.+)\\)");
                                if (m?.Success != true || m.Groups.Count != 3)
                                {
                                    // A line not in that form, such as a bare Spooler, is stored
                                    // as both the service name and the display name.
                                    var.ServiceName = item;
                                    var.DisplayName = item;
                                }
                                else
                                {
                                    var.DisplayName = m.Groups[1].Value;
                                    var.ServiceName = m.Groups[2].Value;
                                }
                                macro.macroserviceitems.Add(var);
                            }
                        }

                        // update header
                        macro.record_header.Initialize(is_new);
                        // Taken after the item rebuild so it covers the new service list.
                        macro.record_header.md5_checksum = macro.calculateCheckSum();

                        if (is_new)
                            dbAAM.macroservices.Add(macro);

                        // GSO
                        var guid_category = new Guid("65caafad-c9a8-42f9-87c3-cc442a11fa4f");
                        var lowercase_category_name = "Service Macros".ToLower();
                        // Registers the macro under the service-macro category, again before any
                        // save and also when simulating.
                        UpdateObjectGSO(name, uuid, macro.folderPath, lowercase_category_name, macro.uuid, guid_category, ref l_workhost);

                        try
                        {
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (is_new)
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
                                // Saves this row's changes; a failure lands in the catch below and
                                // counts as failed.
                                dbAAM.SaveChanges();
                                if (is_new)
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
                            // The shared context still holds the failed changes, so it is reset
                            // before the next row.
                            dbAAM.ResetContext();
                        }

                        // Counted whether the save succeeded, failed or was simulated.
                        n++;
                    }

                    return n;
                }
            }
            catch (Exception ex)
            {
                // Any error outside the per-row save ends the pass and makes the method return -1.
                log.ErrorFormat("*** FAILED *** Importing Service Macro ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                // Reported on every exit path, including after a failure.
                GlobalVariables.ReportSummary("Service Macro", summary);
            }
            return -1;
        }

        /// <summary>
        /// Imports SMS recipient macros with the same flow as the other two passes; each item is a
        /// recipient line holding a phone number and numeric options.
        /// </summary>
        static int ImportMacroSMS()
        {
            int n = 0;
            var summary = new ImportBKUSummary();
            try
            {
                log.InfoFormat($"Reading SMS Macro...");

                using (var dbAAM = AAM_DAL.AAM_COPIA.GetDbContext(null))
                {
                    // Get exclusion list from previous sample sets
                    var sample_xml_path = "VALNEVO_AAC_MACRO.xml";
                    List<Guid>? exclusion_list = null;

                    if (GlobalVariables.g_option.exclude_samples)
                    {
                        // Same sample file as the other passes.
                        exclusion_list = RSCache.ReadXml((Path.Combine(GlobalVariables.g_ATSampleFolder + @"\AAC", sample_xml_path.Substring("VALNEVO_".Length))))
                            .Select(m => m.uuid)
                            .ToList();
                    }

                    var l_workhost = new List<string>();

                    foreach (var row in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, sample_xml_path), GlobalVariables.g_option.suffix, "MACRO", GlobalVariables.g_dictOld2NewName))
                    {
                        var uuid = row.uuid;
                        var name = row.dictCol2Val["MACRO"];

                        // Tri-state test: false ignores the row, true skips the sample check, null
                        // is checked against it.
                        var is_explicit = TestExplicitObjects(name, out var is_listed);
                        if (is_explicit == false)
                        {
                            summary.excluded++;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }
                        // Skip if exluded sample object
                        if (is_explicit != true && exclusion_list?.IndexOf(uuid) >= 0)
                        {
                            // Only a null explicit result with the uuid in the sample list reaches
                            // here.
                            summary.excluded++;
                            log.InfoFormat("EXCLUDED - {0}", name);
                            continue;
                        }

                        var category = row.dictCol2Val.GetIntValue("CATEGORY");

                        // Only SMS-recipient rows continue; rows counted above as ignored or
                        // excluded may belong to other kinds.
                        if (category != (int)SynchronizeCategory.SMSRecipientMacro)
                            continue;

                        // check if exist
                        var macro = (from t in dbAAM.macrosmss
                                     where t.name == name
                                     select t).FirstOrDefault();
                        // Looked up by name in the SMS macro table only; a new one gets a fresh
                        // Guid rather than the row uuid.
                        bool is_new = (macro == null);
                        if (is_new)
                        {
                            macro = new MacroSMSTable()
                            {
                                uuid = Guid.NewGuid(),
                                name = name,
                            };
                        }
                        else if (GlobalVariables.g_option.overwrite == false && is_listed)
                        {
                            // Existing, listed macros are left alone unless overwrite is on.
                            summary.skipped++;
                            log.InfoFormat("SKIPPED - {0} (Existing)", name);
                            continue;
                        }

                        // Start Update
                        macro.description = row.dictCol2Val.GetStringValue("DESCRIPTION");

                        // macro items
                        string? s_items = row.dictCol2Val.GetStringValue("DEFINITION");
                        // An empty definition keeps the current recipients.
                        if (!string.IsNullOrEmpty(s_items))
                        {
                            if (macro.macrosmsitems == null)
                            {
                                macro.macrosmsitems = new List<MacroSMSItemTable>();
                            }
                            else
                            {
                                // Snapshot of the current recipients, each marked Deleted before
                                // the replacements are built.
                                foreach (var mi in macro.macrosmsitems.ToList())
                                {
                                    dbAAM.Entry(mi).State = System.Data.Entity.EntityState.Deleted;
                                }
                            }

                            var items = s_items.ParseStringByNewLine();

                            var rank = 0;
                            foreach (var item in items)
                            {
                                var var = new MacroSMSItemTable()
                                {
                                    uuid = Guid.NewGuid(),
                                    mother_uuid = macro.uuid,
                                    Rank = ++rank,
                                };
                                // Fields within a line are separated by the U+0001 control
                                // character and each is trimmed, so spaces around a field do not
                                // reach the stored values.
                                var ss = item.Split('\x1').Select(p => p.Trim()).ToArray();
                                // Field 0 is the phone number, 1 the option, 2 and 3 the two
                                // values; for example 5550100, 2 and 30 separated that way give
                                // phone 5550100, option 2 and value_1 30.
                                var.PhoneNumber = ss.GetStringValue(0);
                                // The option falls back to 0 when GetIntValue yields null, while
                                // value_1 and value_2 keep whatever nullable result it returns.
                                var.option = ss.GetIntValue(1) ?? 0;
                                var.value_1 = ss.GetIntValue(2);
                                var.value_2 = ss.GetIntValue(3);

                                macro.macrosmsitems.Add(var);
                            }
                        }

                        // update header
                        macro.record_header.Initialize(is_new);
                        // Computed after the recipients are rebuilt so it reflects them.
                        macro.record_header.md5_checksum = macro.calculateCheckSum();

                        if (is_new)
                            dbAAM.macrosmss.Add(macro);

                        // GSO
                        var guid_category = new Guid("e2d41c9e-7c72-42ea-ba73-29cc611bea75");
                        var lowercase_category_name = "SMS Recipient Macros".ToLower();
                        // Registers the macro under the SMS-recipient category before the save,
                        // even when simulating.
                        UpdateObjectGSO(name, uuid, macro.folderPath, lowercase_category_name, macro.uuid, guid_category, ref l_workhost);

                        try
                        {
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (is_new)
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
                                // Commits the description, the recipient deletions and the new
                                // recipients together.
                                dbAAM.SaveChanges();
                                if (is_new)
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
                            // Resets the shared context because the failed changes are still
                            // tracked in it.
                            dbAAM.ResetContext();
                        }

                        // Counted for saved, simulated and failed rows alike.
                        n++;
                    }

                    return n;
                }
            }
            catch (Exception ex)
            {
                // Errors outside the per-row save stop the pass and lead to the -1 return.
                log.ErrorFormat("*** FAILED *** Importing SMS Macro ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                // Reported on every exit path with whatever counts were reached.
                GlobalVariables.ReportSummary("SMS Macro", summary);
            }
            // Only reached after the outer catch has logged the failure.
            return -1;
        }
    }
}
