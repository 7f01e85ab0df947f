/*
 * Imports user-category macros from an XML export in the work folder into the database, and builds
 * a map from node UUIDs to installed application names from a second export. ImportMacroUser reads
 * each macro row, then filters it by the explicit-object lists in GlobalVariables (through
 * TestExplicitObjects and its helper), by the backed-up sample UUIDs and by category. It then adds
 * or updates a MacroUserTable row matched by name and passes it on to UpdateObjectGSO. Outcome
 * counters build up in one summary, which the finally block reports even when the import fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;

using AAM_DATA;
using AAM_DAL;
using PelvatraCommon;
using PelvatraDataCommon.Helper;
using PelvatraOmegaCommon;
using AAM_DATA.Models;
using log4net.Layout;
using System.Security.Cryptography.X509Certificates;
using System.Data;

namespace WelmeRio
{
    partial class Program
    {
        /// <summary>
        /// Returns how many macros reached the save step, including simulated and failed saves, or
        /// -1 if an exception escapes the per-record handling; excluded, skipped and non-user rows
        /// are not counted.
        /// </summary>
        static int ImportMacroUser()
        {
            int returnValue = 0;

            ImportBKUSummary summary = new ImportBKUSummary();
            try
            {
                log.InfoFormat("Reading User Macro...");

                using (AAM_DataContext dc = AAM_COPIA.GetDbContext())
                {
                    string fileName = "VALNEVO_AAC_MACRO.xml";

                    // Read backup info relevant to the 'exclude_samples' option
                    List<Guid> samples = null;
                    // The sample file is the same export without its "VALNEVO_" prefix, read from
                    // the AAC subfolder of the sample folder: "AAC_MACRO.xml".
                    if (GlobalVariables.g_option.exclude_samples)
                        samples = PelvatraOmegaCommon.RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + "\\AAC",
                            fileName.Substring("VALNEVO_".Length)))
                            .Select(m => m.uuid).ToList();

                    List<string> listP = new List<string>();

                    foreach (RSCache item in PelvatraOmegaCommon.RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, fileName), GlobalVariables.g_option.suffix, "MACRO", GlobalVariables.g_dictOld2NewName))
                    {
                        var uuid = item.uuid;
                        var name = item.dictCol2Val["MACRO"];
                        bool bExplicitImplied;
                        // The result has three states: null when no explicit list is configured,
                        // true for a listed or implied name, and false when a list exists but the
                        // name is neither listed nor implied.
                        var bTrueExplicit = TestExplicitObjects(name, out bExplicitImplied);

                        if (false.Equals(bTrueExplicit))
                        {
                            summary.excluded++;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }
                        
                        // Because false has already been skipped above, this test only applies
                        // when no explicit list is configured. When samples is null, the
                        // null-conditional comparison is false, so nothing is excluded.
                        if (!true.Equals(bTrueExplicit) && samples?.IndexOf(uuid) >= 0)
                        {
                            summary.excluded++;
                            log.InfoFormat("EXCLUDED - {0}", name);
                            continue;
                        }

                        // Rows with a missing or non-user category are dropped silently and add to
                        // no counter.
                        int? categoryID = item.dictCol2Val.GetIntValue("CATEGORY");
                        if (categoryID == null || categoryID != (int)PelvatraOmegaCommon.EUMacroCategory.User)
                            continue;

                        // Existing rows are matched by name, not by the source UUID, so an
                        // existing row keeps its own uuid.
                        MacroUserTable rec = dc.macrousers.Where(m => m.name == name).FirstOrDefault();
                        bool bAdd = (rec == null);
                        if (bAdd)
                            rec = new MacroUserTable() { uuid = Guid.NewGuid(), name = name };
                        else
                        {
                            // An existing row is left alone only when overwrite is off and the
                            // name matched through the implied list. Direct matches, and every row
                            // when no list is configured, are updated.
                            if (!GlobalVariables.g_option.overwrite && bExplicitImplied)
                            {
                                summary.skipped++;
                                log.InfoFormat("SKIPPED - {0} (Existing)", name);
                                continue;
                            }
                        }

                        rec.description = item.dictCol2Val.GetStringValue("DESCRIPTION");

                        string def = item.dictCol2Val.GetStringValue("DEFINITION");
                        if (string.IsNullOrEmpty(def))
                            rec.definition = null;
                        else
                        {
                            // The lines returned by ParseStringByNewLine are stored joined by
                            // commas, so a two-line definition "a" and "b" becomes "a,b".
                            var items = def.ParseStringByNewLine();
                            rec.definition = string.Join(",", items);
                        }
                        rec.record_header.Initialize(bAdd);
                        // The checksum is taken after the description and definition are set, so
                        // it reflects the imported values.
                        rec.record_header.md5_checksum = rec.calculateCheckSum();

                        if (bAdd)
                        {
                            dc.macrousers.Add(rec);
                        }

                        // Every user macro is placed under this fixed group UUID with the
                        // lowercase path "user macros".
                        Guid policyGrp_Uuid = new Guid("574d1374-63a3-4f7c-9f1F-e4bf4c8260a3"); // User Macros

                        var namePath = "User Macros".ToLower();
                        // Both the source UUID and the database row's UUID are passed on, and
                        // listP is shared across all iterations by reference.
                        UpdateObjectGSO(name, uuid, rec.folderPath, namePath, rec.uuid, policyGrp_Uuid, ref listP);

                        try
                        {
                            // In simulation the new entity is still added to the context but
                            // SaveChanges is never called, and the counters report what would have
                            // happened.
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (bAdd) { summary.added++; log.InfoFormat("(Simulation) ADDED - {0}", name); }
                                else { summary.updated++; log.InfoFormat("(Simulation) UPDATED - {0}", name); }
                            }
                            else
                            {
                                dc.SaveChanges();
                                if (bAdd) { summary.added++; log.InfoFormat("ADDED - {0}", name);  }
                                else { summary.updated++; log.InfoFormat("UPDATED - {0}", name); }
                            }
                        }
                        catch (Exception ex)
                        {
                            summary.failed++;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());

                            // After a failed save the context is reset, so the next record's
                            // SaveChanges does not carry the same pending changes.
                            dc.ResetContext();
                        }

                        returnValue++;
                    }
                }
            }

            catch (Exception ex)
            {
                log.ErrorFormat("*** FAILED *** Importing User Macro ({0})", ex.ExceptionSimpleToString());
                returnValue = -1;
            }
            finally
            {
                // The summary is reported on every path, including after an outer failure.
                GlobalVariables.ReportSummary("User Macro", summary);
            }

            return returnValue;
        }

        // Map node_uuid to list of application names
        static Dictionary<Guid, List<string>> ReadApps()
        {
            Dictionary<Guid, List<string>> dictApps = new Dictionary<Guid, List<string>>();
            try
            {
                log.InfoFormat("Reading Installed Applications...");

                foreach (RSCache item in PelvatraOmegaCommon.RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, "VALNEVO_AT_NODE_APPLICATION.xml")))
                {
                    var uuid = item.uuid;
                    try
                    {
                        var name = item.dictCol2Val["NAME"];
                        Guid? node_Uuid = item.dictCol2Val.GetGuidValue("NODE_UUID");
                        if (node_Uuid != null)
                        {
                            List<string> listApps;

                            // The indexer throws for a node not yet seen, and the catch creates
                            // that node's list. Duplicate application names are kept.
                            try
                            {
                                listApps = dictApps[(Guid)node_Uuid];
                            }
                            catch
                            {
                                listApps = new List<string>();
                                dictApps[(Guid)node_Uuid] = listApps;
                            }

                            listApps.Add(name);
                        }
                    }
                    catch
                    {
                    }
                }
            }

            catch (Exception ex)
            {
                log.ErrorFormat("*** FAILED *** Importing Installed Applications ({0})", ex.ExceptionSimpleToString());
            }
            return dictApps;

        }

        #region "Helper"
        /// <summary>
        /// Tries a case-insensitive exact match first, then only the entries containing '*' or '?',
        /// each turned into a regex by IsLikeRegEx. Despite the nullable type, it returns only true
        /// or false.
        /// </summary>
        static bool? TestExplicitObjectsHelper(string name)
        {
            // Test exact name match
            if (GlobalVariables.g_explict_objects.Any(m => string.Compare(m, name, true) == 0))
                return true;

            // Only test if wildcard is specified
            var itemsWithWildcards = GlobalVariables.g_explict_objects.Where(m => m.IndexOfAny(new[] { '*', '?' }) >= 0).ToArray();
            if (itemsWithWildcards.Length == 0)
                return false;

            foreach (var wildcard in itemsWithWildcards)
                if (PelvatraCommon.Utilities.IsLikeRegEx(wildcard).IsMatch(name))
                    return true;

            return false;
        }

        /// <summary>
        /// A null or empty explicit list yields null, with bImplicit left false.
        /// </summary>
        static bool? TestExplicitObjects(string name, out bool bImplicit)
        {
            bImplicit = false;
            if (GlobalVariables.g_explict_objects == null || GlobalVariables.g_explict_objects.Length == 0)
                return null;

            var result = TestExplicitObjectsHelper(name);
            // Only a name that fails the explicit test is checked against the implied list,
            // case-insensitively; a null implied list counts as no match.
            if (true.Equals(result))
                return true;

            // Check for implicit names
            bImplicit = GlobalVariables.g_implied_explict_objects?.Any(m => string.Compare(m, name, true) == 0) ?? false;
            return bImplicit;
        }
        #endregion
    }
}
