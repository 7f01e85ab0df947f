/*
 * Imports alert, event ID and email macros from one shared backup XML into the AAM database, one
 * category per call. Each entry point hands ImportMacros a category, a GSO category guid and
 * lambdas that find a macro by name, create one, attach a new one, read its folder path and fill
 * its fields from a row. ImportMacros runs the shared loop. It reads the rows and applies the
 * explicit-object, sample-exclusion, category and overwrite checks. It then lets fill set the
 * fields, stamps the record header and checksum, registers the object through UpdateObjectGSO, and
 * saves or only counts in simulation. Counts collect in an ImportBKUSummary that is reported
 * whether the run succeeds or throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Data.Entity;
using log4net;
using OmegaConsole;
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

using WelmeRio_GSO_Common;

namespace WelmeRio
{
    partial class Program
    {
        /// <summary>
        /// Item lines may name their alert by uuid; that uuid is turned into the string held in the
        /// GetATAlerts map before storing.
        /// </summary>
        static int ImportMacroAlert()
        {
            // Read once per call and captured by the fill lambda, so every row's items resolve
            // against the same map.
            Dictionary<Guid, string> alerts = GetATAlerts();
            return ImportMacros("Alert Macro", SynchronizeCategory.AlertMacro, new Guid("c1b3e7a4-5d2f-4c8e-9a61-3f0b8d7e2a15"),
                (db, name) => db.macroalerts.FirstOrDefault(m => m.name == name),
                name => new MacroAlertTable { uuid = Guid.NewGuid(), name = name },
                (db, macro) => db.macroalerts.Add(macro),
                macro => macro.folderPath,
                (db, macro, description, items) =>
                {
                    // The description is written even when DEFINITION is empty, so an existing
                    // macro can get a new description yet keep its old items.
                    macro.description = description;
                    // A null items array stands for an empty DEFINITION; existing items are left
                    // untouched rather than cleared.
                    if (items == null)
                        return;
                    // On a rewrite every existing item is marked Deleted and the new ones
                    // appended, so the stored list is replaced as a whole. ToList walks a copy, so
                    // changing entry states cannot alter the collection being enumerated.
                    if (macro.macroalertitems == null)
                        macro.macroalertitems = new List<MacroAlertItemTable>();
                    else
                        foreach (var mi in macro.macroalertitems.ToList())
                            db.Entry(mi).State = EntityState.Deleted;

                    // Fields: alert (its uuid in the backup), seconds to sleep before it, and its
                    // two parameters.
                    var rank = 0;
                    // rank is pre-incremented, so items are numbered 1, 2, 3 in file order,
                    // starting again at 1 for each macro.
                    foreach (var item in items)
                    {
                        // Fields are taken by position after splitting on the '\x1' character and
                        // trimming. For example "A \x1 5 \x1 x \x1 y" gives alert "A", sleep 5 and
                        // parameters "x" and "y".
                        var ss = item.Split('\x1').Select(p => p.Trim()).ToArray();
                        string alert = ss.GetStringValue(0);
                        // The first field is kept as raw text unless it also parses as a Guid
                        // present in the map, in which case the mapped string replaces it.
                        Guid? alertUuid = ss.GetGuidValue(0);
                        if (alertUuid != null && alerts.ContainsKey(alertUuid.Value))
                            alert = alerts[alertUuid.Value];
                        // The rename map is applied after uuid resolution, so both uuid and
                        // old-name references are stored under the mapped name.
                        if (!string.IsNullOrEmpty(alert) && GlobalVariables.g_dictOld2NewName.ContainsKey(alert))
                            alert = GlobalVariables.g_dictOld2NewName[alert];
                        // sleep_before_action falls back to 0 when GetIntValue yields null; the
                        // two parameters stay as returned.
                        macro.macroalertitems.Add(new MacroAlertItemTable
                        {
                            uuid = Guid.NewGuid(),
                            mother_uuid = macro.uuid,
                            rank = ++rank,
                            alert = alert,
                            sleep_before_action = ss.GetIntValue(1) ?? 0,
                            parameter_1 = ss.GetStringValue(2),
                            parameter_2 = ss.GetStringValue(3),
                        });
                    }
                });
        }

        /// <summary>
        /// Event ID macros have no item table; the whole definition is stored as one string.
        /// </summary>
        static int ImportMacroEventID()
        {
            return ImportMacros("Event ID Macro", SynchronizeCategory.EventIDMacro, new Guid("4e8a2d61-b7c3-4f90-8d15-6a2c9e0b3f47"),
                (db, name) => db.macroeventids.FirstOrDefault(m => m.name == name),
                name => new MacroEventIDTable { uuid = Guid.NewGuid(), name = name },
                (db, macro) => db.macroeventids.Add(macro),
                macro => macro.folderPath,
                (db, macro, description, items) =>
                {
                    // Unlike the other two categories, an empty DEFINITION clears the stored
                    // definition to null, because the assignment below runs regardless.
                    macro.description = description;
                    // The event IDs are stored joined with commas, as a user macro's definition.
                    macro.definition = items == null ? null : string.Join(",", items);
                });
        }

        /// <summary>
        /// Email macros rebuild their item list as alert macros do, but fields are stored as read
        /// with no name mapping.
        /// </summary>
        static int ImportMacroEmail()
        {
            return ImportMacros("Email Macro", SynchronizeCategory.EmailMacro, new Guid("9d7f1c38-2a64-4b5e-b0c9-e58f3a1d6b72"),
                (db, name) => db.macroemails.FirstOrDefault(m => m.name == name),
                name => new MacroEmailTable { uuid = Guid.NewGuid(), name = name },
                (db, macro) => db.macroemails.Add(macro),
                macro => macro.folderPath,
                (db, macro, description, items) =>
                {
                    // As for alert macros, an empty DEFINITION updates only the description and
                    // keeps the existing items.
                    macro.description = description;
                    if (items == null)
                        return;
                    // Existing items are marked Deleted and the new ones appended, so the stored
                    // list is replaced as a whole.
                    if (macro.macroemailitems == null)
                        macro.macroemailitems = new List<MacroEmailItemTable>();
                    else
                        foreach (var mi in macro.macroemailitems.ToList())
                            db.Entry(mi).State = EntityState.Deleted;

                    // Fields as for an SMS recipient macro: address, option, value_1 and value_2.
                    var rank = 0;
                    // Ranks start at 1 for each macro and follow file order.
                    foreach (var item in items)
                    {
                        // option falls back to 0 when field 1 yields null, while value_1 and
                        // value_2 stay null in that case.
                        var ss = item.Split('\x1').Select(p => p.Trim()).ToArray();
                        macro.macroemailitems.Add(new MacroEmailItemTable
                        {
                            uuid = Guid.NewGuid(),
                            mother_uuid = macro.uuid,
                            Rank = ++rank,
                            EmailAddress = ss.GetStringValue(0),
                            option = ss.GetIntValue(1) ?? 0,
                            value_1 = ss.GetIntValue(2),
                            value_2 = ss.GetIntValue(3),
                        });
                    }
                });
        }

        /// <summary>
        /// Imports the macros of one category from the shared macro backup file with the filtering,
        /// overwrite, simulation and save rules of ImportMacroProcess. fill takes the description
        /// and the lines of DEFINITION (null when it is empty). Returns the number of
        /// rows that reached the save step, or -1 if reading or the loop throws. The summary is
        /// reported in both cases.
        /// </summary>
        static int ImportMacros<T>(string kind, SynchronizeCategory category, Guid guid_category,
            Func<AAM_DataContext, string, T> find, Func<string, T> create, Action<AAM_DataContext, T> add, Func<T, string> folderPath,
            Action<AAM_DataContext, T, string, string[]> fill) where T : PelvatraDataCommon.DbLockObject
        {
            // n counts rows that reached the save step, failed saves included; ignored, excluded,
            // other-category and skipped rows are not counted.
            int n = 0;
            var summary = new ImportBKUSummary();
            try
            {
                log.InfoFormat("Reading {0}...", kind);

                // One context serves the whole loop, and each SaveChanges commits everything it
                // tracks.
                using (var dbAAM = AAM_COPIA.GetDbContext(null))
                {
                    // Dropping the 8-character "VALNEVO_" prefix gives "AAC_MACRO.xml", which is
                    // read from the sample folder's AAC subfolder. Unlike the alert importers,
                    // these sample uuids are not filtered against g_UsedAlertOrMacros.
                    var sample_xml_path = "VALNEVO_AAC_MACRO.xml";
                    List<Guid> exclusion_list = null;
                    if (GlobalVariables.g_option.exclude_samples)
                    {
                        exclusion_list = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + @"\AAC", sample_xml_path.Substring("VALNEVO_".Length)))
                            .Select(m => m.uuid)
                            .ToList();
                    }

                    // Passed by ref to UpdateObjectGSO for each row, so whatever it gathers
                    // accumulates over the whole run.
                    var l_workhost = new List<string>();
                    // All three macro categories share this file; rows of other categories are
                    // dropped by the CATEGORY check below.
                    foreach (var row in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, sample_xml_path), GlobalVariables.g_option.suffix, "MACRO", GlobalVariables.g_dictOld2NewName))
                    {
                        var uuid = row.uuid;
                        var name = row.dictCol2Val["MACRO"];

                        // A false result skips the row outright, true bypasses the sample
                        // exclusion, and null leaves the decision to the sample list. The out flag
                        // is used again by the overwrite check.
                        var is_explicit = TestExplicitObjects(name, out var is_listed);
                        if (is_explicit == false)
                        {
                            summary.excluded++;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }
                        // When exclusion_list is null, IndexOf yields null and null >= 0 is false,
                        // so no row is excluded.
                        if (is_explicit != true && exclusion_list?.IndexOf(uuid) >= 0)
                        {
                            summary.excluded++;
                            log.InfoFormat("EXCLUDED - {0}", name);
                            continue;
                        }

                        // This check follows the exclusion checks, so an ignored or excluded row
                        // of another category still counts here. For example, ImportMacroEmail
                        // reading an excluded alert-macro row adds 1 to Email Macro's excluded
                        // count.
                        if (row.dictCol2Val.GetIntValue("CATEGORY") != (int)category)
                            continue;

                        // Lookup is by name, not by the backup uuid. A new macro gets a fresh
                        // Guid, and the backup uuid only goes to UpdateObjectGSO.
                        var macro = find(dbAAM, name);
                        bool is_new = (macro == null);
                        if (is_new)
                        {
                            macro = create(name);
                        }
                        else if (GlobalVariables.g_option.overwrite == false && is_listed)
                        {
                            // An existing macro is skipped only when overwrite is off and
                            // TestExplicitObjects set its out flag; otherwise it is updated in
                            // place.
                            summary.skipped++;
                            log.InfoFormat("SKIPPED - {0} (Existing)", name);
                            continue;
                        }

                        // A missing or empty DEFINITION reaches fill as null, which each
                        // category's fill treats in its own way.
                        string s_items = row.dictCol2Val.GetStringValue("DEFINITION");
                        fill(dbAAM, macro, row.dictCol2Val.GetStringValue("DESCRIPTION"), string.IsNullOrEmpty(s_items) ? null : s_items.ParseStringByNewLine());

                        // The header is initialised and the checksum computed after fill, so the
                        // checksum reflects the values just written.
                        macro.record_header.Initialize(is_new);
                        macro.record_header.md5_checksum = macro.calculateCheckSum();

                        // Only new macros are added; an existing one came from find through this
                        // context and is already tracked, so SaveChanges picks up its edits.
                        if (is_new)
                            add(dbAAM, macro);

                        // The element name is kind plus "s" in lower case; for example, "Alert
                        // Macro" becomes "alert macros". The call comes before the save and also
                        // runs in simulation mode.
                        UpdateObjectGSO(name, uuid, folderPath(macro), (kind + "s").ToLower(), macro.uuid, guid_category, ref l_workhost);

                        try
                        {
                            // In simulation nothing is saved, but the counters and log lines match
                            // a real run.
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (is_new) { summary.added++; log.InfoFormat("(Simulation) ADDED - {0}", name); }
                                else { summary.updated++; log.InfoFormat("(Simulation) UPDATED - {0}", name); }
                            }
                            else
                            {
                                dbAAM.SaveChanges();
                                if (is_new) { summary.added++; log.InfoFormat("ADDED - {0}", name); }
                                else { summary.updated++; log.InfoFormat("UPDATED - {0}", name); }
                            }
                        }
                        catch (Exception ex)
                        {
                            summary.failed++;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
                            // The context is reset after a failed save so the failing changes are
                            // not resubmitted by the next row's SaveChanges.
                            dbAAM.ResetContext();
                        }

                        n++;
                    }

                    // Returning inside try still runs finally, so the summary is reported on
                    // success too.
                    return n;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("*** FAILED *** Importing {0} ({1})", kind, ex.ExceptionSimpleToString());
            }
            finally
            {
                GlobalVariables.ReportSummary(kind, summary);
            }
            // Reached only after the outer catch: a throw while reading the files, or anywhere
            // outside the per-row try, ends the whole category.
            return -1;
        }
    }
}
