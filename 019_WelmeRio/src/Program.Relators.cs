/*
 * Imports relator definitions from exported XML rows into the relator tables of the database
 * context, one relator per row. ImportRelator loads the supporting exports (monitoring groups,
 * calendars, monitor logics, alerts and node lists) and works out which nodes are unlicensed. For
 * each relator row it then decides whether to exclude, skip, add or update the relator.
 * FillRelator rebuilds a relator's prerequisite rules, rules, monitoring-group links and group
 * alerts from the row's delimited text columns. Each relator is saved on its own, so one failed
 * save is counted and the loop carries on with the next row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelvatraCommon;
using System.Text.RegularExpressions;
using System.IO;
using log4net;
using log4net.Config;
using PelvatraOmega_DAL;
using PelvatraOmegaCommon;
using PelvatraOmega_DATA;
using PelvatraOmega_DATA.Models;
using PelvatraOmegaMarshal;
using TalroNex;
using GarroLia;
using PelvatraDataCommon.Helper;
using PelvatraAtlas_DAL;
using System.Data.Entity;
using PelvatraOmegaCore;
using CsvHelper;
using CsvHelper.Configuration;
using GalbeVikHelper;
using PelvatraCommonWebApiData.Models;
using nsoftware.IPWorksZip;
using PelvatraOmegaWebDefender_DAL;
using PelvatraOmegaWebDefender_DATA.Models;

namespace WelmeRio
{
    partial class Program
    {
        /// <summary>
        /// Rebuilds every child collection of a relator from one exported row, in a fixed order:
        /// prerequisite rules, then rules, then monitoring groups, then the shared fields through
        /// FillRelatorCommon, and last the group alerts. Old child rows are marked Deleted first
        /// and new ones with fresh UUIDs are added in their place. When bQuickSync is true, no rule
        /// is checked against IsRuleDefined. Each rule name is stored as given, under
        /// assembly_prefix.
        /// </summary>
        private static void FillRelator(PelvatraOmega_DataContext context, OmegaRelatorTable relator, RSCache rc, string assembly_prefix, List<RSCache> mgs, List<RSCache> cals, List<RSCache> mls, Dictionary<Guid, string> als, string[] ATUnlicensedNodes, bool bQuickSync = false)
        {
            string sName = relator.name;
            // A new relator gets an empty rule list. An existing relator's rules are all marked
            // for deletion, so the rows built below replace them rather than add to them.
            if (relator.omegarelatorrules == null)
            {
                relator.omegarelatorrules = new List<OmegaRelatorRuleTable>();
            }
            else
            {
                // The loop runs over a ToList copy, so the collection can change while entries are
                // marked Deleted.
                foreach (OmegaRelatorRuleTable rr in relator.omegarelatorrules.ToList())
                {
                    context.Entry(rr).State = System.Data.Entity.EntityState.Deleted;
                }
            }
            string sPrereqRule = DictEx.GetStringValue(rc.dictCol2Val, "PREREQ_RULES");
            if (!string.IsNullOrEmpty(sPrereqRule))
            {
                int idx1 = sPrereqRule.LastIndexOf('\u0003');
                if(idx1 >= 0)
                {
                    try 
                    {
                        relator.not_run_rules_on_inaccessible_node = int.Parse(sPrereqRule.Substring(idx1 + 1)) > 0;
                    }
                    catch 
                    {
                        relator.not_run_rules_on_inaccessible_node = false; 
                    }
                    sPrereqRule = sPrereqRule.Substring(0, idx1);
                }
                
                idx1 = sPrereqRule.LastIndexOf('\u0002');
                if (idx1 >= 0)
                {
                    relator.run_prereq_rule_on_custom_node = sPrereqRule.Substring(idx1 + 1);
                    sPrereqRule = sPrereqRule.Substring(0, idx1);
                }
                if (!string.IsNullOrEmpty(sPrereqRule))
                {
                    foreach (string sLine in sPrereqRule.ParseStringByNewLine())
                    {
                        string[] sItems = Array.ConvertAll(sLine.Split('\u0001'), p => p.Trim());
                        // Only lines with exactly five fields are used. Other lines are ignored
                        // without a log entry. Only field 0, the rule name, is read for
                        // prerequisites.
                        if (sItems.Length == 5)
                        {
                            string sRuleName = DictEx.GetStringValue(sItems, 0);
                            // The old-to-new rule rename table is used only when a suffix option
                            // is set. It is looked up by the upper-cased assembly prefix, so that
                            // prefix must be present as a key in g_dictOld2NewRules.
                            if (!string.IsNullOrEmpty(GlobalVariables.g_option.suffix))
                            {
                                Dictionary<string, string> dictOld2New = GlobalVariables.g_dictOld2NewRules[assembly_prefix.ToUpper()];
                                if (dictOld2New.ContainsKey(sRuleName))
                                {
                                    sRuleName = dictOld2New[sRuleName];
                                }
                            }
                            try
                            {
                                // Throwing here sends quick sync straight to the catch block. That
                                // block stores the rule unchanged under the caller's prefix
                                // instead of resolving it.
                                if (bQuickSync)
                                    throw new Exception("Quick Sync");

                                string sRuleSet;
                                string[] subRules;
                                // IsRuleDefined can turn one rule into several sub-rules under its
                                // own rule set. Each sub-rule becomes its own row. An undefined
                                // rule is logged and skipped, and continue moves on to the next
                                // line.
                                if (!IsRuleDefined(assembly_prefix, sRuleName, out sRuleSet, out subRules))
                                {
                                    log.WarnFormat("*** IGNORED Rule '{0}' in Relator '{1}'. Reason: Rule is not defined", sRuleName, sName);
                                    continue;
                                }
                                foreach(string subRule in subRules)
                                {
                                    OmegaRelatorRuleTable newRelatorRule = new OmegaRelatorRuleTable
                                    {
                                        uuid = Guid.NewGuid(),
                                        mother_uuid = relator.uuid,
                                        rule = subRule,
                                        assembly_prefix = sRuleSet,
                                        prerequisite = true,
                                    };

                                    relator.omegarelatorrules.Add(newRelatorRule);
                                }
                            }
                            catch
                            {
                                // This fallback runs for quick sync and for any error from
                                // IsRuleDefined. It keeps exactly one prerequisite row with the
                                // unresolved name.
                                OmegaRelatorRuleTable newRelatorRule = new OmegaRelatorRuleTable
                                {
                                    uuid = Guid.NewGuid(),
                                    mother_uuid = relator.uuid,
                                    rule = sRuleName,
                                    assembly_prefix = assembly_prefix,
                                    prerequisite = true,
                                };

                                relator.omegarelatorrules.Add(newRelatorRule);
                            }
                        }
                    }
                }
            }
            
            string sRules = DictEx.GetStringValue(rc.dictCol2Val, "RULES");
            if (!string.IsNullOrEmpty(sRules))
            {
                foreach (string sLine in sRules.ParseStringByNewLine())
                {
                    string[] sItems = Array.ConvertAll(sLine.Split('\u0001'), p => p.Trim());
                    if (sItems.Length == 5)
                    {
                        string sAction = null;
                        try
                        {
                            // The action is worked out in this order. A GUID that matches a
                            // monitor logic row gives that row's MACRO value. Any other GUID is
                            // looked up in the alert map. If the text is not a GUID, or the map
                            // has no such key, the exception falls through to the raw field text.
                            Guid gAlert = Guid.Parse(sItems[3]);
                            RSCache alert = (from m in mls where m.uuid == gAlert select m).FirstOrDefault();
                            if (alert != null)
                            {
                                sAction = DictEx.GetStringValue(alert.dictCol2Val, "MACRO");
                            }
                            else
                            {
                                sAction = als[gAlert];
                            }
                        }
                        catch
                        {
                            sAction = DictEx.GetStringValue(sItems, 3);
                        }
                        // Old action names are mapped to their new names whatever way the action
                        // was found.
                        if (!string.IsNullOrEmpty(sAction) && GlobalVariables.g_dictOld2NewName.ContainsKey(sAction))
                        {
                            sAction = GlobalVariables.g_dictOld2NewName[sAction];
                        }
                        
                        bool fire_event_always = false;
                        bool action_output_as_rca = false;
                        if (!string.IsNullOrEmpty(sAction))
                        {
                            // The flags are read only when there is an action. Bit 0x1 sets
                            // fire_event_always and bit 0x2 sets action_output_as_rca. For
                            // example, 3 sets both, and 2 sets only action_output_as_rca. With no
                            // action, both flags stay false.
                            int? iFlags = sItems.GetIntValue(4);
                            fire_event_always = (iFlags & 0x1) != 0;
                            action_output_as_rca = (iFlags & 0x2) != 0;
                        }
                        string sRuleName = DictEx.GetStringValue(sItems, 0);
                        if (!string.IsNullOrEmpty(GlobalVariables.g_option.suffix))
                        {
                            Dictionary<string, string> dictOld2New = GlobalVariables.g_dictOld2NewRules[assembly_prefix.ToUpper()];
                            if (dictOld2New.ContainsKey(sRuleName))
                            {
                                sRuleName = dictOld2New[sRuleName];
                            }
                        }

                        try
                        {
                            if (bQuickSync)
                                throw new Exception("Quick Sync");

                            string sRuleSet;
                            string[] subRules;
                            if (!IsRuleDefined(assembly_prefix, sRuleName, out sRuleSet, out subRules))
                            {
                                log.WarnFormat("*** IGNORED Rule '{0}' in Relator '{1}'. Reason: Rule is not defined", sRuleName, sName);
                                continue;
                            }
                            foreach(string subRule in subRules)
                            {
                                OmegaRelatorRuleTable newRelatorRule = new OmegaRelatorRuleTable
                                {
                                    uuid = Guid.NewGuid(),
                                    mother_uuid = relator.uuid,
                                    rule = subRule,
                                    assembly_prefix = sRuleSet,
                                    prerequisite = false,
                                    action = sAction,
                                    fire_event_always = fire_event_always,
                                    action_output_as_rca = action_output_as_rca,
                                };

                                relator.omegarelatorrules.Add(newRelatorRule);
                            }
                        }
                        catch
                        {
                            // Quick sync always ends up here on purpose, so the warning is logged
                            // only for real failures from IsRuleDefined.
                            if (!bQuickSync)
                            {
                                log.WarnFormat("*** DOUBLE CHECK Rule '{0}' in Relator '{1}'. Reason: Internal error", sRuleName, sName);
                            }
                            OmegaRelatorRuleTable newRelatorRule = new OmegaRelatorRuleTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = relator.uuid,
                                rule = sRuleName,
                                assembly_prefix = assembly_prefix,
                                prerequisite = false,
                                action = sAction,
                                fire_event_always = fire_event_always,
                                action_output_as_rca = action_output_as_rca,
                            };

                            relator.omegarelatorrules.Add(newRelatorRule);
                        }
                    }
                }
            }

            // POOL_ID is copied as read. EXCLUDE_NODES is split on ';', empty entries are dropped
            // and each name is trimmed. For example, "n1; n2;" becomes ["n1","n2"]. A missing or
            // empty value gives null, not an empty list.
            relator.pool_id = DictEx.GetIntValue(rc.dictCol2Val, "POOL_ID");
            string sExcludeNodes = DictEx.GetStringValue(rc.dictCol2Val, "EXCLUDE_NODES");
            List<string> nodesInRelator = string.IsNullOrEmpty(sExcludeNodes) ? null : Array.ConvertAll(sExcludeNodes.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries), p => p.Trim()).ToList();

            // Monitoring-group links are cleared and rebuilt in the same way as the rules above.
            if (relator.omegarelatormgroups == null)
            {
                relator.omegarelatormgroups = new List<OmegaRelatorMGroupTable>();
            }
            else
            {
                foreach (OmegaRelatorMGroupTable mg in relator.omegarelatormgroups.ToList())
                {
                    context.Entry(mg).State = System.Data.Entity.EntityState.Deleted;
                }
            }
            
            string sNodes = DictEx.GetStringValue(rc.dictCol2Val, "NODES");
            if (!string.IsNullOrEmpty(sNodes))
            {
                foreach (string sLine in sNodes.ParseStringByNewLine())
                {
                    string[] sItems = Array.ConvertAll(sLine.Split('\u0001'), p => p.Trim());
                    // Each NODES line must have four fields: group UUID, engine, ';'-separated
                    // backup engines, and a local-engine flag. Lines whose group UUID does not
                    // parse, or does not match a loaded monitoring group, are skipped without a
                    // log entry.
                    if (sItems.Length == 4)
                    {
                        Guid mg_uuid;
                        if (Guid.TryParse(sItems[0], out mg_uuid))
                        {
                            RSCache mgRSCache = (from m in mgs where m.uuid == mg_uuid select m).FirstOrDefault();
                            if (mgRSCache != null)
                            {
                                List<string> backup_engines = new List<string>();
                                if (!string.IsNullOrEmpty(sItems[2]))
                                {
                                    // Each backup engine goes through GetMappedEngine and the
                                    // results are joined with commas. For example, "a;b" is stored
                                    // as the mapped names of a and b, joined by ",".
                                    foreach (string backup_engine in sItems[2].Split(new char[]{';'}).ToList())
                                    {
                                        backup_engines.Add(GlobalVariables.GetMappedEngine(backup_engine));
                                    }
                                }
                                // A missing or non-numeric flag counts as 0, so use_local_engine
                                // is false.
                                bool use_local_engine = (sItems.GetIntValue(3) ?? 0) > 0;
                                string mgname = DictEx.GetStringValue(mgRSCache.dictCol2Val, "NAME");
                                if (!string.IsNullOrEmpty(mgname) && GlobalVariables.g_dictOld2NewName.ContainsKey(mgname))
                                {
                                    mgname = GlobalVariables.g_dictOld2NewName[mgname];
                                }
                                OmegaRelatorMGroupTable newRelatorMG = new OmegaRelatorMGroupTable
                                {
                                    uuid = Guid.NewGuid(),
                                    mother_uuid = relator.uuid,
                                    mgroup = mgname,
                                    engine = GlobalVariables.GetMappedEngine(sItems[1]),
                                    backup_engines = string.Join(",", backup_engines),
                                    use_local_engine = use_local_engine,
                                };
                                // A group with a custom query has no fixed member list. Its
                                // exclusions are therefore every unlicensed node, plus the
                                // relator's own exclusions merged in without regard to case.
                                if (!string.IsNullOrEmpty(DictEx.GetStringValue(mgRSCache.dictCol2Val, "CUSTOM_QUERY")))
                                {
                                    //Search Query
                                    List<string> units = ATUnlicensedNodes.ToList();
                                    // This is false when nodesInRelator is null, because the
                                    // null-conditional gives null and null > 0 is false.
                                    if (nodesInRelator?.Count() > 0)
                                    {
                                        units = units.Union(nodesInRelator, StringComparer.OrdinalIgnoreCase).ToList();
                                    }
                                    newRelatorMG.exclude_nodes = string.Join(",", units);
                                }
                                else
                                {
                                    string sNodeNames = DictEx.GetStringValue(mgRSCache.dictCol2Val, "NODES");
                                    if (!string.IsNullOrEmpty(sNodeNames))
                                    {
                                        // For a fixed member list, only members that are also
                                        // unlicensed are excluded. This Contains test is
                                        // case-sensitive, unlike the Union that follows. For
                                        // example, members [A,B] with unlicensed [B,C] and relator
                                        // exclusions [d] give "B,d".
                                        List<string> units = sNodeNames.ParseStringByNewLine().Where(m => ATUnlicensedNodes.Contains(m)).ToList();
                                        if (nodesInRelator?.Count() > 0)
                                        {
                                            units = units.Union(nodesInRelator, StringComparer.OrdinalIgnoreCase).ToList();
                                        }
                                        newRelatorMG.exclude_nodes = string.Join(",", units);
                                    }
                                    else if (nodesInRelator?.Count() > 0)
                                    {
                                        newRelatorMG.exclude_nodes = string.Join(",", nodesInRelator);
                                    }
                                }

                                relator.omegarelatormgroups.Add(newRelatorMG);
                            }
                        }
                    }
                }
            }

            // Shared relator fields are filled after the group links and before the group alerts
            // are appended.
            FillRelatorCommon(relator, rc, cals, mls, als, context);

            string sGroupAlerts = DictEx.GetStringValue(rc.dictCol2Val, "GROUP_ALERTS");
            if (!string.IsNullOrEmpty(sGroupAlerts))
            {
                string[] rows = sGroupAlerts.ParseStringByNewLine();
                // The rank goes up only for rows that are accepted. Accepted rows are therefore
                // ranked 1, 2, 3 and so on in file order, even if short rows come between them.
                int nRank = 0;
                foreach (string sLine in rows)
                {
                    string[] items = Array.ConvertAll(sLine.Split('\u0001'), p => p.Trim()).ToArray();
                    // Rows need at least nine fields. Only fields 0 and 1 are read here.
                    if (items.Length >= 9)
                    {
                        OmegaRelatorAlertTable newObject = new OmegaRelatorAlertTable
                        {
                            uuid = Guid.NewGuid(),
                            mother_uuid = relator.uuid,
                            rank = ++nRank,
                        };
                        try
                        {
                            // A field that is not a GUID, or a GUID with no matching group, raises
                            // an exception. Either way the catch keeps the raw field text as the
                            // group name.
                            Guid gMG = Guid.Parse(items[0]);
                            RSCache mg = (from m in mgs where m.uuid == gMG select m).FirstOrDefault();
                            if (mg == null)
                            {
                                throw new MyUserException("Unknown Monitoring Group UUID");
                            }
                            newObject.monitoring_group = DictEx.GetStringValue(mg.dictCol2Val, "NAME");
                        }
                        catch
                        {
                            newObject.monitoring_group = DictEx.GetStringValue(items, 0);   
                        }

                        if (!string.IsNullOrEmpty(newObject.monitoring_group) && GlobalVariables.g_dictOld2NewName.ContainsKey(newObject.monitoring_group))
                        {
                            newObject.monitoring_group = GlobalVariables.g_dictOld2NewName[newObject.monitoring_group];
                        }
                        try
                        {
                            // The alert is resolved the same way as a rule action: monitor logic
                            // MACRO first, then the alert map, then the raw text.
                            Guid gAlert = Guid.Parse(items[1]);
                            RSCache alert = (from m in mls where m.uuid == gAlert select m).FirstOrDefault();
                            if (alert != null)
                            {
                                newObject.alert = DictEx.GetStringValue(alert.dictCol2Val, "MACRO");
                            }
                            else
                            {
                                newObject.alert = als[gAlert];
                            }
                        }
                        catch
                        {
                            newObject.alert = DictEx.GetStringValue(items, 1);
                        }
                        
                        if (!string.IsNullOrEmpty(newObject.alert) && GlobalVariables.g_dictOld2NewName.ContainsKey(newObject.alert))
                        {
                            newObject.alert = GlobalVariables.g_dictOld2NewName[newObject.alert];
                        }
                        
                        // Nothing here clears omegarelatoralerts first, unlike the rule and group
                        // collections above. Each accepted row is simply appended.
                        relator.omegarelatoralerts.Add(newObject);
                    }
                }
            }
        }
        
        /// <summary>
        /// When a suffix option is set, that suffix becomes the top folder. Leading '_' and '-' are
        /// trimmed from it, and the path is rebuilt with backslashes. For example, suffix "_v2"
        /// with "A/B" gives "v2\A\B", and with an empty path gives "v2". Without a suffix the path
        /// is returned unchanged.
        /// </summary>
        private static string FixFolderPath(string folderPath)
        {
            if (!string.IsNullOrEmpty(GlobalVariables.g_option.suffix))
            {
                string suffix = GlobalVariables.g_option.suffix;
                suffix = suffix.TrimStart(new char[] { '_', '-' });

                if (string.IsNullOrEmpty(folderPath))
                {
                    folderPath = suffix;
                }
                else
                {
                    // Both slash styles are split, and each part is trimmed before the parts are
                    // joined again.
                    List<string> folders = Array.ConvertAll(folderPath.Split(new char[] { '\\', '/' }), p => p.Trim()).ToList();
                    folders.Insert(0, suffix);
                    folderPath = string.Join("\\", folders);
                }
            }
            return folderPath;
        }

        /// <summary>
        /// Returns how many relator rows reached the save step, including failed and simulated
        /// saves. Excluded and skipped rows are not counted. An exception outside the per-relator
        /// save returns -1. The summary is reported in finally, so it is logged on success and on
        /// failure alike.
        /// </summary>
        private static int ImportRelator()
        {
            int count = 0;
            ImportBKUSummary summary = new ImportBKUSummary();

            try
            {
                log.InfoFormat("Reading Relators...");
                // Only two outputs are used: sPrefix picks the relator and licensed-node files,
                // and sPluginPrefix becomes the assembly prefix passed to FillRelator.
                string sPrefix = GlobalVariables.GetATPrefix(out _, out string sPluginPrefix, out _, out _, out _);
                List<RSCache> monitoringGroups = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, @"VALNEVO_AT_SERVER_GROUP.xml"));
                List<RSCache> calendars = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, @"VALNEVO_AAC_ADVSCALENDAR.xml"));
                List<RSCache> monitorLogics = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, @"VALNEVO_AAC_MACRO.xml"));
                Dictionary<Guid, string> atAlerts = GetATAlerts();
                List<RSCache> licensedNodes = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, string.Format(@"VALNEVO_{0}_LICENSED_NODE.xml", sPrefix)));
                var rows_nodes = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, @"VALNEVO_AT_NODE.xml"));
                List<string> nodes = rows_nodes.Select(m => m.GetStringValue("NAME")).Distinct().ToList();

                List<string> named_nodes = licensedNodes.Select(m => m.GetStringValue("NAME")).Distinct().ToList();
                // Unlicensed nodes are the distinct node names in the node export that are missing
                // from the licensed-node export, compared without regard to case.
                string[] ATUnlicensedNodes = nodes.Except(named_nodes, StringComparer.OrdinalIgnoreCase).ToArray();

                using (var context = PelvatraOmega_COPIA.GetDbContext())
                {
                    List<Guid> exampleRelators = null;
                    // With exclude_samples set, the UUIDs of relators found in each sample
                    // subfolder's relator file are collected. These are used below to mask sample
                    // relators that are in test mode.
                    if (GlobalVariables.g_option.exclude_samples)
                    {
                        exampleRelators = new List<Guid>();
                        foreach (string sampleFolder in Directory.GetDirectories(GlobalVariables.g_ATSampleFolder))
                        {
                            string sFileName = string.Format(@"VALNEVO_{0}_RELATOR.xml", Path.GetFileName(sampleFolder));
                            string sFile = Path.Combine(sampleFolder, sFileName);
                            if (File.Exists(sFile))
                            {
                                List<RSCache> sampleRows = RSCache.ReadXml(sFile);
                                exampleRelators.AddRange(sampleRows.Select(m => m.uuid).ToList());
                            }
                        }
                    }

                    // mgs_modified is passed by ref to every UpdateObjectGSO call, so it builds up
                    // across all relators in the loop.
                    List<string> mgs_modified = new List<string>();
                    string sFileName_Relator = string.Format(@"VALNEVO_{0}_RELATOR.xml", sPrefix);
                    foreach (RSCache rc in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, sFileName_Relator), GlobalVariables.g_option.suffix, "NAME", GlobalVariables.g_dictOld2NewName))
                    {
                        Guid gUUID = rc.uuid;
                        string name = DictEx.GetStringValue(rc.dictCol2Val, "NAME");
                        bool bExplicit;
                        // A false result excludes the relator outright. A true result exempts it
                        // from the test-mode mask below. bExplicit also blocks overwriting an
                        // existing relator.
                        bool? bTestResult = TestExplicitObjects(name, out bExplicit);
                        if (bTestResult == false)
                        {
                            summary.excluded++;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }
                        bool bTestMode = (rc.dictCol2Val.GetIntValue("TESTMODE") ?? 0) > 0;
                        // A relator is masked only when TESTMODE is above 0 and the explicit test
                        // did not return true. In that case, either the exclude-test-mode option
                        // must be set or its UUID must be among the sample relators. When
                        // exampleRelators is null the sample check is false.
                        bool bMask = bTestResult != true && bTestMode && (GlobalVariables.g_option.exclude_test_mode_relators || exampleRelators?.IndexOf(gUUID) >= 0);
                        if (bMask)
                        {
                            summary.excluded++;
                            log.InfoFormat("EXCLUDED - {0}", name);
                            continue;
                        }
                        // Existing relators are matched by name only. The source UUID is not used
                        // to find them.
                        OmegaRelatorTable newRelator = context.omegarelators.Where(m => m.name == name).FirstOrDefault();
                        bool bNew = (newRelator == null);

                        if (bNew)
                        {
                            newRelator = new OmegaRelatorTable() { uuid = Guid.NewGuid(), name = name };
                            newRelator.description = DictEx.GetStringValue(rc.dictCol2Val, "DESCRIPTION");
                            // Folder, description and a new UUID are set only for new relators.
                            // Existing relators keep their folder and UUID when overwritten.
                            newRelator.folderPath = DictEx.GetStringValue(rc.dictCol2Val, "FOLDER")?.Trim(new char[] { '\\' });
                            if (string.IsNullOrEmpty(newRelator.folderPath))
                            {
                                newRelator.folderPath = GetDefaultRelatorFolder(name);
                            }
                            newRelator.folderPath = FixFolderPath(newRelator.folderPath);
                        }
                        else if(!GlobalVariables.g_option.overwrite || bExplicit)
                        {
                            summary.skipped++;
                            log.InfoFormat("SKIPPED - {0} (Existing)", name);
                            continue;
                        }
                        FillRelator(context, newRelator, rc, sPluginPrefix, monitoringGroups, calendars, monitorLogics, atAlerts, ATUnlicensedNodes);
                        
                        // Every imported relator is stored in test mode, whatever its TESTMODE
                        // column says.
                        newRelator.testmode = true;
                        newRelator.record_header.Initialize(bNew);

                        try
                        {
                            // The source timestamps replace those set by Initialize. If either one
                            // fails to parse, the exception is swallowed and the timestamp
                            // Initialize set stays for that field.
                            newRelator.record_header.create_time_utc = DateTime.Parse(rc.GetStringValue("CREATE_TIME")).ToUniversalTime();
                            newRelator.record_header.modify_time_utc = DateTime.Parse(rc.GetStringValue("MODIFY_TIME")).ToUniversalTime();
                        }
                        catch
                        { }
                        // The checksum is taken after all fields and child rows are filled, so it
                        // covers the final state.
                        newRelator.record_header.md5_checksum = newRelator.calculateCheckSum();

                        if (bNew)
                        {
                            // Only new relators need Add. An existing one was loaded from this
                            // context and is already tracked.
                            context.omegarelators.Add(newRelator);
                        }

                        //Import it into GSO TB
                        Guid refAAMMgr = new Guid("B3368DB5-99DB-411A-86AA-86BE95AA5C6A");
                        // This runs before the save and also in simulation mode, so it does not
                        // depend on SaveChanges succeeding.
                        UpdateObjectGSO(name, gUUID, newRelator.folderPath, "relators", newRelator.uuid, refAAMMgr, ref mgs_modified);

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
                                // Changes are saved once per relator, so a failure affects only
                                // the current row. In simulation nothing is saved, but the counts
                                // and log lines still follow the added and updated paths.
                                context.SaveChanges();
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
                        catch (Exception exp_save)
                        {
                            summary.failed++;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, exp_save.ExceptionSimpleToString());
                            // The context is reset after a failed save, so the next relator does
                            // not carry this relator's pending changes.
                            context.ResetContext();
                        }

                        count++;
                    }
                }
            }
            catch (Exception exp)
            {
                log.ErrorFormat("*** FAILED *** Importing Relators ({0})", exp.ExceptionSimpleToString());
                return -1;
            }
            finally
            {
                GlobalVariables.ReportSummary("Relator", summary);
            }

            return count;
        }
    }
}
