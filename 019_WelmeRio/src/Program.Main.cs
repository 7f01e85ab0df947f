/*
 * Scans the relators in the working folder's VALNEVO_<prefix>_RELATOR.xml. From each relator's
 * PREREQ_RULES, RULES, NODES and GROUP_ALERTS columns it collects the rule names, MGroup uuids,
 * alert or macro uuids and calendar uuids they reference. The lists are deduplicated and stored in
 * GlobalVariables. When samples are excluded, the relator files in each sample subfolder are read
 * first, so that sample relators still in test mode can be skipped. ShowUsage prints the accepted
 * command-line forms. Main installs the assembly-resolve hook before handing control to
 * MainHelper.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;

using PelvatraAtlas_DAL;
using PelvatraAtlas_DATA;
using PelvatraAtlasHelper;

using PelvatraCommon;

using PelvatraDataCommon;

using PelvatraGSOHelper;

using PelvatraOmega_DAL;
using PelvatraOmega_DATA;

using PelvatraOmegaCommon;

using PelvatraOmegaDataLink;

using PelvatraOmegaWebDefender_DAL;
using PelvatraOmegaWebDefender_DATA;

using PelvatraRTCore;

using log4net;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelmeRio
{
    internal partial class Program
    {
        /// <summary>
        /// Reads g_WorkFolder, g_ATSampleFolder and g_option, so these must be set before the call.
        /// It replaces the four g_Used* globals outright rather than merging into them.
        /// </summary>
        private static void GetUsedATObjects()
        {
            // Rules are tracked by name; the other three kinds are tracked by Guid.
            List<string> usedRules = new List<string>();

            List<Guid> usedMGroups = new List<Guid>();
            List<Guid> usedAlertOrMacros = new List<Guid>();
            List<Guid> usedCalendars = new List<Guid>();

            // Only the returned prefix is used here; all the out values are ignored.
            string atPrefix = GlobalVariables.GetATPrefix(out string sAWI, out string sWI, out string sEngineAlias, out string sAT, out bool exist);

            // Stays null unless exclude_samples is set. Through the null-conditional test below, a
            // null list means no relator is ever skipped.
            List<Guid> templateRelatorUuids = null;
            if (GlobalVariables.g_option.exclude_samples)
            {
                templateRelatorUuids = new List<Guid>();

                var subdirs = Directory.GetDirectories(GlobalVariables.g_ATSampleFolder);
                foreach (var subdir in subdirs)
                {
                    var ccsdir = Path.Combine(subdir, string.Format("VALNEVO_{0}_RELATOR.xml", atPrefix));
                    if (File.Exists(ccsdir))
                    {
                        // Sample files are read with null suffix, column and rename map, unlike
                        // the working-folder read below.
                        var cm = RSCache.ReadXml(ccsdir, null, null, null);
                        templateRelatorUuids.AddRange(cm.Select(m => m.uuid).ToList());
                    }
                }
            }

            // The working file is read with the run's suffix, the NAME column and the old-to-new
            // name map.
            var rs = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, string.Format("VALNEVO_{0}_RELATOR.xml", atPrefix)), GlobalVariables.g_option.suffix, "NAME", GlobalVariables.g_dictOld2NewName);
            foreach (var m in rs)
            {
                int? nRelatorTestMode = m.dictCol2Val.GetIntValue("TESTMODE");
                // A relator is skipped only when both conditions hold: its uuid matches a sample
                // relator and TESTMODE is above zero. A missing TESTMODE gives null, the lifted
                // comparison is false, and the relator is kept. For example, a sample relator with
                // TESTMODE 1 is skipped, but one with TESTMODE 0 is kept.
                if ((templateRelatorUuids?.IndexOf(m.uuid) >= 0)
                    && (nRelatorTestMode > 0))
                    continue;

                {
                    string prereqRuleText = m.dictCol2Val.GetStringValue("PREREQ_RULES");
                    if (!string.IsNullOrEmpty(prereqRuleText))
                    {
                        // Everything from the last 0x0003 onward is cut, then everything from the
                        // last 0x0002 in what remains. For example, "A\x0002B\x0003C" becomes
                        // "A\x0002B" and then "A". The text is checked for empty again afterwards,
                        // because a cut can leave nothing.
                        int nCAL_END_CHARter = prereqRuleText.LastIndexOf((char)0x0003);
                        if (nCAL_END_CHARter >= 0)
                            prereqRuleText = prereqRuleText.Substring(0, nCAL_END_CHARter);
                        nCAL_END_CHARter = prereqRuleText.LastIndexOf((char)0x0002);
                        if (nCAL_END_CHARter >= 0)
                            prereqRuleText = prereqRuleText.Substring(0, nCAL_END_CHARter);

                        if (!string.IsNullOrEmpty(prereqRuleText))
                        {
                            var lines = prereqRuleText.ParseStringByNewLine(true, false);
                            foreach (var line in lines)
                            {
                                // The rule name is the first trimmed 0x0001-separated field of
                                // each line. The suffix is appended so the name matches the
                                // suffixed rule names.
                                string prereqRule = DictEx.GetStringValue(Array.ConvertAll(line.Split('\x0001'), p => p.Trim()), 0);
                                if (!string.IsNullOrEmpty(prereqRule) && !string.IsNullOrEmpty(GlobalVariables.g_option.suffix))
                                    prereqRule += GlobalVariables.g_option.suffix;
                                // The IndexOf check avoids duplicate names while collecting; the
                                // final Distinct repeats this for safety across all lists.
                                if (!string.IsNullOrEmpty(prereqRule) && (usedRules.IndexOf(prereqRule) < 0))
                                    usedRules.Add(prereqRule);
                            }
                        }
                    }
                }

                {
                    string ruleText = m.dictCol2Val.GetStringValue("RULES");
                    if (!string.IsNullOrEmpty(ruleText))
                    {
                        var lines = ruleText.ParseStringByNewLine(true, false);
                        foreach (var line in lines)
                        {
                            string rule = DictEx.GetStringValue(Array.ConvertAll(line.Split('\x0001'), p => p.Trim()), 0);
                            if (!string.IsNullOrEmpty(rule) && !string.IsNullOrEmpty(GlobalVariables.g_option.suffix))
                                rule += GlobalVariables.g_option.suffix;
                            if (!string.IsNullOrEmpty(rule) && (usedRules.IndexOf(rule) < 0))
                                usedRules.Add(rule);
                        }
                    }
                }

                {
                    string nodeText = m.dictCol2Val.GetStringValue("NODES");
                    if (!string.IsNullOrEmpty(nodeText))
                    {
                        var lines = nodeText.ParseStringByNewLine(true, false);
                        foreach (var line in lines)
                        {
                            Guid? nodeUuid = DictEx.GetGuidValue(Array.ConvertAll(line.Split('\x0001'), p => p.Trim()), 0);
                            // MGroup uuids are not deduplicated here; the Distinct at the end
                            // removes the repeats.
                            if (nodeUuid != null)
                                usedMGroups.Add(nodeUuid.Value);
                        }
                    }
                }

                // Adds the relator's alert or macro uuids and calendar uuids to the shared lists
                // passed by ref.
                GetUsedAlertAndCalendars(m, ref usedAlertOrMacros, ref usedCalendars);

                {
                    string groupAlertText = m.dictCol2Val.GetStringValue("GROUP_ALERTS");
                    if (!string.IsNullOrEmpty(groupAlertText))
                    {
                        var lines = groupAlertText.ParseStringByNewLine(true, false);
                        foreach (var line in lines)
                        {
                            // Field 0 is an MGroup uuid and field 1 is an alert uuid. Each is
                            // added on its own when it parses, so a line can add one, both or
                            // neither.
                            var words = Array.ConvertAll(line.Split('\x0001'), p => p.Trim()).ToArray();
                            Guid? nodeUuid = DictEx.GetGuidValue(words, 0);
                            if (nodeUuid != null)
                                usedMGroups.Add(nodeUuid.Value);

                            Guid? alertUuid = DictEx.GetGuidValue(words, 1);
                            if (alertUuid != null)
                                usedAlertOrMacros.Add(alertUuid.Value);
                        }
                    }
                }
            }

            // Distinct keeps the first occurrence of each value in collection order.
            GlobalVariables.g_UsedRules = usedRules.Distinct().ToList();
            GlobalVariables.g_UsedMGroups = usedMGroups.Distinct().ToList();
            GlobalVariables.g_UsedAlertOrMacros = usedAlertOrMacros.Distinct().ToList();
            GlobalVariables.g_UsedCalendars = usedCalendars.Distinct().ToList();
        }

        static private void ShowUsage()
        {
            // Uses the entry assembly's file name so the usage lines show the executable's actual
            // name.
            string sExeName = Path.GetFileName(Assembly.GetEntryAssembly().Location);
            Console.WriteLine("Usage: {0} [/help | /?]", sExeName);
            Console.WriteLine("Usage: {0} [/wo=xxxx] [/engine_alias=xxxx]", sExeName);

            Console.WriteLine("Usage: {0} /bku=xxxx [/overwrite] [/simulate] [/include_nodes_not_licensed] [/include_test_mode_relators] [/include_samples] [/objects=xxxxx] [/engine_alias=xxxx] [/cmdbx:only|new] [/csv=xxxxx]", sExeName);
            Console.WriteLine("Usage: {0} /bku=xxxx [/overwrite] [/simulate] [/objects=xxxxx] [/engine_alias=xxxx] [/restore_engine]", sExeName);

            Console.WriteLine("Usage: {0} /bku=xxxx [/overwrite] [/simulate] [/objects=xxxxx] [/engine_alias=xxxx] [/cross_check | /cross_check_and_sync] [/remove_test_mode] [/csv=xxxxx]", sExeName);
            Console.WriteLine("Usage: {0} /bku=xxxx [/overwrite] [/simulate] [/objects=xxxxx] [/engine_alias=xxxx] [/relator] [/production | /test_mode] [/csv=xxxxx]", sExeName);
            Console.WriteLine("Usage: {0} /bku=xxxx [/overwrite] [/simulate] [/objects=xxxxx] [/engine_alias=xxxx] [/relator] [/production | /test_mode | /switch_on] [/csv=xxxxx]", sExeName);
        }

        static private int Main(string[] args)
        {
            // The hook is installed in a separate method before MainHelper runs. That way,
            // assemblies needed by MainHelper's code are requested only once the handler is in
            // place. MainHelper's result becomes the process exit code.
            MyResolveAssembly.HookAssemblyResolveEvent(AppDomain.CurrentDomain);
            return MainHelper(args);
        }

    }
}
