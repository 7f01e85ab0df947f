/*
 * Compares relator definitions read from a cached XML export with the relators stored in the Omega
 * database, and when bSync is true it also brings the database into line. Each source relator is
 * filtered by TestExplicitObjects and its TESTMODE column, then looked up by name: a missing one
 * is either reported or created through FillRelator, and an existing one has its monitoring
 * groups, prerequisite rules and regular rules checked and, in sync mode, filled in. Rule and
 * monitoring-group names gathered in staged_rules and staged_mgroups along the way are then, in
 * sync mode only, imported into the rule store and the Atlas monitoring-group table. Counters in
 * abm and rows in csv build up through every step, and the finally block logs the totals and
 * writes the CSV even when the method fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CsvHelper;
using PelvatraOmega_DATA.Models;
using log4net;
using PelvatraOmega_DAL;
using PelvatraOmega_DATA;
using PelvatraDataCommon;
using PelvatraOmegaDataCommon;
using System.Data.Entity;
using PelvatraCommon;
using PelvatraAtlas_DAL;
using PelvatraAtlas_DATA;
using PelvatraOmegaCommon;
using PelvatraCommonWebApiData;
using PelvatraOmegaMarshal;
using static WelmeRio.GlobalVariables;

namespace WelmeRio
{
    partial class Program
    {
        /**********************************************RELATOR BKU OPERATIONS*************************************************/
        private static int CompareRelator(bool bSync)
        {
            //to hold compare result
            var abm = new PelvatraOmegaCommon.ImportBKUSummary();
            // One row per difference or change, with the relator in name and the offending object
            // and its kind in missing_object and missing_category; the finally block writes these
            // rows out whenever the list is not empty.
            var csv = new List<RelatorCompareInfo>();

            // Any exception that escapes this block makes the method return -1, but the finally
            // block still writes every CSV row gathered up to that point.
            try
            {
                log.InfoFormat("Reading Relators...");
                // The returned prefix is built into the names of the relator, licensed-node and
                // monitor-rule XML files, and dn is used later as each new rule's assembly_prefix
                // and to choose between the two rule-import paths.
                var prefix = GlobalVariables.GetATPrefix(out var dd, out var dn, out var pk, out var rn, out var tls);

                //Load MG
                var at_server_groups = PelvatraOmegaCommon.RSCache.ReadXml(Path.Combine(g_WorkFolder, "VALNEVO_AT_SERVER_GROUP.xml"));

                //Load Schedule
                var schedules = PelvatraOmegaCommon.RSCache.ReadXml(Path.Combine(g_WorkFolder, "VALNEVO_AAC_ADVSCALENDAR.xml"));

                //Load Macro
                var macros = PelvatraOmegaCommon.RSCache.ReadXml(Path.Combine(g_WorkFolder, "VALNEVO_AAC_MACRO.xml"));

                //Load alerts
                var at_alerts = GetATAlerts();

                //Get AT License
                var licensedNodes = PelvatraOmegaCommon.RSCache.ReadXml(Path.Combine(g_WorkFolder, $@"VALNEVO_{prefix}_LICENSED_NODE.xml"));
                // Nodes that are monitored but not licensed end up in the exclude list of each
                // monitoring group added to a relator further down.
                var monitoringNodes = PelvatraOmegaCommon.RSCache.ReadXml(Path.Combine(g_WorkFolder, "VALNEVO_AT_NODE.xml"));
                var monitoringNodeNames = monitoringNodes.Select(m => m.GetStringValue("NAME")).Distinct().ToList();
                var licensedNodeNames = licensedNodes.Select(m => m.GetStringValue("NAME")).Distinct().ToList();
                // Except with OrdinalIgnoreCase yields each unlicensed name once, whatever its
                // casing. Example: monitored {A, B, C} and licensed {a, C} give {B}.
                var ATUnlicensedNodes = monitoringNodeNames.Except(licensedNodeNames, StringComparer.OrdinalIgnoreCase).ToArray();

                // These lists collect rule and group names across every relator; only the sync
                // pass after the loop reads them, to import what the target stores lack.
                var staged_rules = new List<string>();
                var staged_mgroups = new List<string>();

                // One context serves every relator in the loop, so each save writes only the
                // changes made for the current relator, and a failed save passes the context to
                // ResetContext before the loop moves on.
                using (var context = PelvatraOmega_COPIA.GetDbContext())
                {
                    var filepath = $@"VALNEVO_{prefix}_RELATOR.xml";
                    var xml_rcs = PelvatraOmegaCommon.RSCache.ReadXml(Path.Combine(g_WorkFolder, filepath));

                    foreach (var rc in xml_rcs)
                    {
                        // The source NAME is the key that matches an XML record to a database
                        // relator, and it also tags every CSV row and log line for that relator.
                        var name = rc.dictCol2Val.GetStringValue("NAME");

                        //exclude from sync if condition not met
                        bool? includeOK = TestExplicitObjects(name, out var bFound);
                        // Only an explicit false excludes the relator; a null or true result from
                        // TestExplicitObjects lets it go on to the test-mode check.
                        if (includeOK == false)
                        {
                            abm.excluded++;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }

                        // A source relator with a TESTMODE value above zero is counted as skipped
                        // and never compared or written.
                        if (rc.dictCol2Val.GetIntValue("TESTMODE") > 0)
                        {
                            abm.skipped++;
                            log.InfoFormat("IGNORED Relator in Test Mode - {0}", name);
                            continue;
                        }

                        // The name match is done by the database query, so the column's collation
                        // decides whether casing counts.
                        var f = context.omegarelators.Where(m => m.name == name).FirstOrDefault();
                        if (f == null)
                        {
                            // In compare mode a relator missing from the database counts as failed
                            // and gets a single "No such object" row, and nothing is created.
                            if (!bSync)
                            {
                                abm.failed++;

                                csv.Add(new RelatorCompareInfo()
                                {
                                    name = name,
                                    missing_object = name,
                                    missing_category = "Relator",
                                    comment = "No such object"
                                });

                                log.InfoFormat("Relator Missing - {0}", name);
                                continue;
                            }

                            // Sync path: a new relator is built from the source record, reported
                            // as ADDED, and saved on its own.
                            csv.Add(new RelatorCompareInfo()
                            {
                                name = name,
                                missing_object = name,
                                missing_category = "Relator",
                                comment = "ADDED"
                            });

                            f = new OmegaRelatorTable
                            {
                                uuid = Guid.NewGuid(),
                                name = name,
                            };

                            f.description = rc.dictCol2Val.GetStringValue("DESCRIPTION");
                            // Leading and trailing backslashes are trimmed, so "\Ops\Daily\"
                            // becomes "Ops\Daily". An empty or missing FOLDER falls back to
                            // GetDefaultRelatorFolder before FixFolderPath normalises the result.
                            f.folderPath = rc.dictCol2Val.GetStringValue("FOLDER")?.Trim('\\');
                            if (string.IsNullOrEmpty(f.folderPath))
                            {
                                f.folderPath = GetDefaultRelatorFolder(name);
                            }
                            f.folderPath = FixFolderPath(f.folderPath);

                            // FillRelator copies the remaining settings from the source record
                            // into f, using the loaded groups, schedules, macros, alerts and
                            // unlicensed nodes; its rule and group collections are read right
                            // after this call.
                            FillRelator(context, f, rc, dn, at_server_groups, schedules, macros, at_alerts, ATUnlicensedNodes, true);

                            // The rules and groups FillRelator attached to the new relator are
                            // staged, so that the sync pass can create any of them that the rule
                            // store or the Atlas table does not have yet.
                            if (f.omegarelatorrules != null)
                            {
                                staged_rules.AddRange(f.omegarelatorrules.Select(m => m.rule).ToList());
                            }
                            if (f.omegarelatormgroups != null)
                            {
                                staged_mgroups.AddRange(f.omegarelatormgroups.Select(m => m.mgroup).ToList());
                            }

                            // A new relator stays in test mode unless g_remove_test_mode is set.
                            f.testmode = !g_remove_test_mode;
                            f.record_header.Initialize(true, null, false);
                            // The checksum is taken only after record_header has been initialised
                            // and every field has been filled, so it covers the final state of the
                            // record.
                            f.record_header.md5_checksum = f.calculateCheckSum();
                            context.omegarelators.Add(f);

                            try
                            {
                                // In simulation the relator is counted and logged, but the
                                // continue skips SaveChanges. No save on this context runs in
                                // simulation, so the added entity stays only in memory.
                                if (g_option.simulate)
                                {
                                    abm.added++;
                                    log.InfoFormat("(Simulation) ADDED - {0}", name);
                                    continue;
                                }

                                // A failed save is counted as failed, not added, and the context
                                // is reset so that the next relator's save does not carry this
                                // entity along.
                                context.SaveChanges();
                                abm.added++;
                                log.InfoFormat("ADDED - {0}", name);
                            }
                            catch (Exception e)
                            {
                                abm.failed++;
                                log.Error($@" *** FAILED *** - {name} ({e.ExceptionSimpleToString()})");
                                PelvatraDataCommon.Helper.Utilities.ResetContext(context);
                            }

                            // A freshly created relator was fully built from the source record, so
                            // the node and rule comparisons below are skipped for it.
                            continue;
                        }

                        // This flag is set by any difference found below; it decides whether the
                        // relator is reported as updated or differing, or else counted as matched.
                        var relatorUpdated = false;
                        // An existing relator in test mode is switched to production only when
                        // syncing with g_remove_test_mode set. In every other case it counts as
                        // failed and gets no further comparison.
                        if (f.testmode)
                        {
                            if (bSync && g_remove_test_mode)
                            {
                                csv.Add(new RelatorCompareInfo()
                                {
                                    name = name,
                                    missing_object = name,
                                    missing_category = "Relator",
                                    comment = "Put to Productin Mode"
                                });

                                log.InfoFormat("*** Put to Production Mode *** - {0}", name);
                                f.testmode = false;
                                relatorUpdated = true;
                            }
                            else
                            {
                                abm.failed++;
                                csv.Add(new RelatorCompareInfo()
                                {
                                    name = name,
                                    missing_object = name,
                                    missing_category = "Relator",
                                    comment = $@"Pelvatra Omega Relator is in Test Mode"
                                });

                                log.InfoFormat("Relator Missing - {0}", name);
                                continue;
                            }
                        }


                        // NODES holds newline-separated entries, each made of four fields
                        // separated by the \x0001 character: a monitoring-group uuid, an engine,
                        // backup engines separated by ';', and an integer flag for the local
                        // engine. Entries with a different field count, an unparsable uuid, or a
                        // group that is not found or has no name are skipped without a report.
                        var s = rc.dictCol2Val.GetStringValue("NODES");
                        if (!string.IsNullOrEmpty(s))
                        {
                            var segs = StringExtensions.ParseStringByNewLine(s, true, false);
                            for (int i = 0; i < segs.Length; i++)
                            {
                                var fields = Array.ConvertAll(segs[i].Split(new char[] { '\x0001' }), p => p.Trim());
                                if (fields.Length == 4)
                                {
                                    if (Guid.TryParse(fields[0], out var mg_uuid))
                                    {
                                        var mg = at_server_groups.Where(m => m.uuid == mg_uuid).FirstOrDefault();
                                        var mg_name = mg?.dictCol2Val.GetStringValue("NAME");
                                        if (!string.IsNullOrEmpty(mg_name))
                                        {
                                            // The test is true when the relator has no group
                                            // collection or has no group whose name matches
                                            // mg_name case-insensitively.
                                            if (f.omegarelatormgroups?.Any(m => string.Compare(m.mgroup, mg_name, true) == 0) != true)
                                            {
                                                // In compare mode the missing group is only
                                                // reported; the relator still gets flagged below and
                                                // so counts as failed once.
                                                if (!bSync)
                                                {
                                                    csv.Add(new RelatorCompareInfo()
                                                    {
                                                        name = name,
                                                        missing_object = mg_name,
                                                        missing_category = "Monitoring Group",
                                                        comment = "Monitoring Group is not included in Relator"
                                                    });

                                                    log.InfoFormat("Monitoring Group Missing - {0} ({1})", mg_name, name);
                                                }
                                                else
                                                {
                                                    csv.Add(new RelatorCompareInfo()
                                                    {
                                                        name = name,
                                                        missing_object = mg_name,
                                                        missing_category = "Monitoring Group",
                                                        comment = "Monitoring Group added to Relator"
                                                    });

                                                    // The group name is staged so that the sync pass
                                                    // after the loop creates it in the Atlas
                                                    // monitoring-group table if it does not exist there.
                                                    staged_mgroups.Add(mg_name);

                                                    List<string> engines = new List<string>();
                                                    if (!string.IsNullOrEmpty(fields[2]))
                                                    {
                                                        // Each ';'-separated backup engine is passed through
                                                        // GetMappedEngine and the results are joined with
                                                        // commas. Example: "E1;E2" becomes
                                                        // "map(E1),map(E2)".
                                                        foreach (var m in fields[2].Split(';').ToList())
                                                        {
                                                            engines.Add(GetMappedEngine(m));
                                                        }
                                                    }

                                                    var g = new OmegaRelatorMGroupTable
                                                    {
                                                        uuid = Guid.NewGuid(),
                                                        mother_uuid = f.uuid,
                                                        mgroup = mg.dictCol2Val.GetStringValue("NAME"),
                                                        engine = GetMappedEngine(fields[1]),
                                                        backup_engines = string.Join(",", engines),
                                                        use_local_engine = fields.GetIntValue(3) > 0,
                                                    };

                                                    var exclude_nodes = rc.dictCol2Val.GetStringValue("EXCLUDE_NODES");
                                                    // EXCLUDE_NODES is split on ';', empty pieces are
                                                    // dropped and each name is trimmed; snodes stays
                                                    // null when the column is empty.
                                                    List<string> snodes = string.IsNullOrEmpty(exclude_nodes) ? null : Array.ConvertAll(exclude_nodes.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries), p => p.Trim()).ToList();

                                                    // A group with a custom query has no fixed node
                                                    // list, so every unlicensed node is excluded,
                                                    // together with the relator's own excludes. Example:
                                                    // unlicensed {B} and EXCLUDE_NODES "C; b" give
                                                    // "B,C", because the union ignores case.
                                                    if (!string.IsNullOrEmpty(mg.dictCol2Val.GetStringValue("CUSTOM_QUERY")))
                                                    {
                                                        List<string> excluded = ATUnlicensedNodes.ToList();
                                                        if (snodes?.Count > 0)
                                                        {
                                                            excluded = excluded.Union(snodes, StringComparer.OrdinalIgnoreCase).ToList();
                                                        }
                                                        g.exclude_nodes = string.Join(",", excluded);
                                                    }
                                                    else
                                                    {
                                                        var nodes = mg.dictCol2Val.GetStringValue("NODES");
                                                        if (!string.IsNullOrEmpty(nodes))
                                                        {
                                                            // For a group with a fixed node list, only its
                                                            // listed nodes found in ATUnlicensedNodes are
                                                            // excluded; Contains on the array uses the default
                                                            // comparer, so casing must match exactly here.
                                                            List<string> matched = StringExtensions.ParseStringByNewLine(nodes, true, false).Where(m => ATUnlicensedNodes.Contains(m)).ToList();
                                                            if (snodes?.Count > 0)
                                                            {
                                                                matched = matched.Union(snodes, StringComparer.OrdinalIgnoreCase).ToList();
                                                            }
                                                            g.exclude_nodes = string.Join(",", matched);
                                                        }
                                                        else if (snodes?.Count > 0)
                                                        {
                                                            // When the group lists no nodes, only the relator's
                                                            // own excludes are stored, and exclude_nodes stays
                                                            // unset when there are none.
                                                            g.exclude_nodes = string.Join(",", snodes);
                                                        }
                                                    }

                                                    // The new group row is linked through the relator's
                                                    // collection and mother_uuid, so it is written by
                                                    // the relator's SaveChanges further down.
                                                    f.omegarelatormgroups.Add(g);

                                                    log.InfoFormat("ADDED Missing Monitoring Group to Relator - {0} ({1})", mg_name, name);
                                                }

                                                ///set flag to add to context
                                                relatorUpdated = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // PREREQ_RULES can end with two trailers: after the last \x0003 an integer
                        // flag, and before it, after the last \x0002, a custom node string. The
                        // \x0003 trailer is cut first; otherwise the text after \x0002 would still
                        // contain it. Example: "R...\x0002NodeX\x00031" gives the flag true, the
                        // custom node "NodeX" and the rule text "R...".
                        var prereq_rules = rc.dictCol2Val.GetStringValue("PREREQ_RULES");
                        if (!string.IsNullOrEmpty(prereq_rules))
                        {
                            var post_idx = prereq_rules.LastIndexOf('\x0003');
                            if (post_idx >= 0)
                            {
                                try
                                {
                                    // A trailer that is not an integer sets the flag to false, not
                                    // failing the relator.
                                    f.not_run_rules_on_inaccessible_node = int.Parse(prereq_rules.Substring(post_idx + 1)) > 0;
                                }
                                catch
                                {
                                    f.not_run_rules_on_inaccessible_node = false;
                                }

                                prereq_rules = prereq_rules.Substring(0, post_idx);
                            }

                            post_idx = prereq_rules.LastIndexOf('\x0002');
                            if (post_idx >= 0)
                            {
                                f.run_prereq_rule_on_custom_node = prereq_rules.Substring(post_idx + 1);
                                prereq_rules = prereq_rules.Substring(0, post_idx);
                            }

                            // What is left is newline-separated rule entries of five
                            // \x0001-separated fields, of which only the first, the rule name, is
                            // used; entries with any other field count are ignored.
                            if (!string.IsNullOrEmpty(prereq_rules))
                            {
                                var segs = StringExtensions.ParseStringByNewLine(prereq_rules, true, false);
                                for (int i = 0; i < segs.Length; i++)
                                {
                                    var fields = Array.ConvertAll(segs[i].Split(new char[] { '\x0001' }), p => p.Trim());
                                    if (fields.Length == 5)
                                    {
                                        var ruleName = fields.GetStringValue(0);
                                        // The duplicate check covers all of the relator's rules,
                                        // whether prerequisite or not, and ignores case. In sync
                                        // mode a rule added here is then seen by later checks,
                                        // including those for the RULES column.
                                        if (f.omegarelatorrules?.Any(m => string.Compare(m.rule, ruleName, true) == 0) != true)
                                        {
                                            if (!bSync)
                                            {
                                                csv.Add(new RelatorCompareInfo()
                                                {
                                                    name = name,
                                                    missing_object = ruleName,
                                                    missing_category = "Rule",
                                                    comment = "Rule is not included in Relator"
                                                });

                                                log.InfoFormat("Rule Missing - {0} ({1})", ruleName, name);
                                            }
                                            else
                                            {
                                                csv.Add(new RelatorCompareInfo()
                                                {
                                                    name = name,
                                                    missing_object = ruleName,
                                                    missing_category = "Rule",
                                                    comment = "Rule added to Relator"
                                                });

                                                // Rules from PREREQ_RULES are stored with
                                                // prerequisite true and share dn as their
                                                // assembly_prefix with the rules from RULES.
                                                var ru = new OmegaRelatorRuleTable
                                                {
                                                    uuid = Guid.NewGuid(),
                                                    mother_uuid = f.uuid,
                                                    rule = ruleName,
                                                    assembly_prefix = dn,
                                                    prerequisite = true,
                                                };

                                                f.omegarelatorrules.Add(ru);

                                                log.InfoFormat("ADDED Missing Rule to Relator - {0} ({1})", ruleName, name);
                                            }

                                            ///set flag to add to context
                                            relatorUpdated = true;
                                        }
                                    }
                                }
                            }
                        }

                        // RULES uses the same five-field entry layout as the prerequisite rules,
                        // but it has no trailers, and rules added from it have prerequisite set to
                        // false.
                        var rules = rc.dictCol2Val.GetStringValue("RULES");
                        if (!string.IsNullOrEmpty(rules))
                        {
                            var segs = StringExtensions.ParseStringByNewLine(rules, true, false);
                            for (int i = 0; i < segs.Length; i++)
                            {
                                var fields = Array.ConvertAll(segs[i].Split(new char[] { '\x0001' }), p => p.Trim());
                                if (fields.Length == 5)
                                {
                                    var ruleName = fields.GetStringValue(0);
                                    // A rule named in both PREREQ_RULES and RULES is added only
                                    // once in sync mode, but it is reported twice in compare mode,
                                    // because nothing is added there.
                                    if (f.omegarelatorrules?.Any(m => string.Compare(m.rule, ruleName, true) == 0) != true)
                                    {
                                        if (!bSync)
                                        {
                                            csv.Add(new RelatorCompareInfo()
                                            {
                                                name = name,
                                                missing_object = ruleName,
                                                missing_category = "Rule",
                                                comment = "Rule is not included in Relator"
                                            });

                                            log.InfoFormat("Rule Missing - {0} ({1})", ruleName, name);
                                        }
                                        else
                                        {
                                            csv.Add(new RelatorCompareInfo()
                                            {
                                                name = name,
                                                missing_object = ruleName,
                                                missing_category = "Rule",
                                                comment = "Rule added to Relator"
                                            });

                                            var ru = new OmegaRelatorRuleTable
                                            {
                                                uuid = Guid.NewGuid(),
                                                mother_uuid = f.uuid,
                                                rule = ruleName,
                                                assembly_prefix = dn,
                                                prerequisite = false,
                                            };

                                            f.omegarelatorrules.Add(ru);

                                            log.InfoFormat("ADDED Missing Rule to Relator - {0} ({1})", ruleName, name);
                                        }

                                        ///set flag to add to context
                                        relatorUpdated = true;
                                    }
                                }
                            }
                        }

                        // Every rule of an existing relator is staged, both old and newly added
                        // ones; the list is only read in sync mode, where rules the store already
                        // has are filtered out.
                        if (f.omegarelatorrules != null)
                        {
                            staged_rules.AddRange(f.omegarelatorrules.Select(m => m.rule).ToList());
                        }

                        if (relatorUpdated)
                        {
                            // In compare mode any difference makes the whole relator count once as
                            // failed, on top of its per-object CSV rows.
                            if (!bSync)
                            {
                                abm.failed++;
                            }
                            else
                            {
                                csv.Add(new RelatorCompareInfo()
                                {
                                    name = name,
                                    missing_object = name,
                                    missing_category = "Relator",
                                    comment = "Updated"
                                });

                                try
                                {
                                    // As with new relators, simulation counts the update but never
                                    // calls SaveChanges, and a failed save is counted as failed
                                    // and resets the shared context.
                                    if (g_option.simulate)
                                    {
                                        abm.updated++;
                                        log.InfoFormat("(Simulation) UPDATED - {0}", name);
                                        continue;
                                    }

                                    context.SaveChanges();
                                    abm.updated++;
                                    log.InfoFormat("UPDATED - {0}", name);
                                }
                                catch (Exception e)
                                {
                                    abm.failed++;
                                    log.Error($@" *** FAILED *** - {name} ({e.ExceptionSimpleToString()})");
                                    PelvatraDataCommon.Helper.Utilities.ResetContext(context);
                                }
                            }
                        }
                        else
                        {
                            //record was considered to be synchronized OK
                            log.InfoFormat("MATCHED - {0}", name);
                            // A relator with no difference is counted in abm.added, so the success
                            // total in the final log includes unchanged relators.
                            abm.added++;
                        }
                    }
                }

                if (bSync)
                {
                    //New rules need to be added into AT Rule table
                    staged_rules = staged_rules.Distinct().ToList();

                    // With dn empty, existing rule names come from the marshal Api and the rest
                    // are imported through ImportBaselineRule. Otherwise the domain for dn is
                    // opened and the rules are imported from the prefixed MONITOR_RULE XML file.
                    if (string.IsNullOrEmpty(dn))
                    {
                        //check these rules exist in server?
                        var ent_api = new PelvatraOmegaMarshal.Api();
                        var uninfected_rules = ent_api.GetList("*").Select(m => m.name).ToList();
                        // Distinct and Except here use the default comparer, so a rule whose name
                        // differs from an existing one only in casing is still imported.
                        staged_rules = staged_rules.Except(uninfected_rules).ToList();
                        if (staged_rules.Count > 0)
                        {
                            log.InfoFormat("Import Used Rules (Total: {0})", staged_rules.Count);
                            ImportBaselineRule(out var serverImpInfo, staged_rules);
                        }
                    }
                    else
                    {
                        var sqlSvrDom = PelvatraOmegaDataCommon.OmegaDomain.Get(dn, GlobalVariables.g_SQLDbCfgInfo, LogPath, PelvatraCommon.Utilities.GetCurrentAssemblyDirectory(), GlobalVariables.EngineName, false, true, false);
                        var host = new DomainHost(null, null, true);

                        // The domain api is initialised with a host and given a logger before
                        // GetList and ImportATRules are called on it.
                        sqlSvrDom.api.Initialize(host);
                        sqlSvrDom.api.ConfigureLogger(LogPath, GlobalVariables.EngineName, false);

                        var uninfected_rules = sqlSvrDom.api.GetList("*").Select(m => m.name).ToList();
                        staged_rules = staged_rules.Except(uninfected_rules).ToList();
                        if (staged_rules.Count > 0)
                        {
                            log.InfoFormat("Import Used Rules (Total: {0})", staged_rules.Count);
                            var xfile_path = Path.Combine(GlobalVariables.g_WorkFolder, $@"VALNEVO_{prefix}_MONITOR_RULE.xml");
                            // The overwrite, simulate and suffix options are passed straight
                            // through, so in simulation the import is asked to simulate too.
                            sqlSvrDom.api.ImportATRules(xfile_path, g_option.overwrite, g_option.simulate, null, null, staged_rules, null, g_option.suffix);
                        }
                    }


                    // Each rule left after the Except gets an "Added" row, whatever the import
                    // call did.
                    foreach (var name in staged_rules)
                    {
                        csv.Add(new RelatorCompareInfo()
                        {
                            name = name,
                            missing_object = name,
                            missing_category = "Rule",
                            comment = "Added"
                        });
                    }
                }

                //process staged monitoring groups
                if (bSync)
                {
                    // Group names already in the Atlas table are removed with a case-sensitive
                    // Except, and each remaining name is looked up in the source groups
                    // case-insensitively.
                    staged_mgroups = staged_mgroups.Distinct().ToList();
                    using (var context = PelvatraAtlas_COPIA.GetDbContext())
                    {
                        var existing_mgs = context.monitoringgroups.Select(m => m.name).ToList();
                        staged_mgroups = staged_mgroups.Except(existing_mgs).ToList();

                        foreach (var m in staged_mgroups)
                        {
                            var name = m;
                            var mgInfo = at_server_groups.Where(a => string.Compare(a.dictCol2Val["NAME"], name, true) == 0).FirstOrDefault();
                            if (mgInfo == null)
                            {
                                // A staged name with no source record is only warned about, but it
                                // still gets an "Added" CSV row below, because staged_mgroups is
                                // not changed here.
                                log.Warn($@"*** SKIPPED importing Monitoring Group '{name}' *** Reason: It does not exist");
                                continue;
                            }

                            var mg = new PelvatraAtlas_DATA.Models.MonitoringGroupTable
                            {
                                uuid = Guid.NewGuid(),
                                name = name,
                            };

                            // FillMonitoringGroup fills mg from the source record; the header is
                            // initialised and the checksum taken only after that, so the checksum
                            // covers the filled values.
                            FillMonitoringGroup(ref mg, mgInfo);

                            mg.record_header.Initialize(true, null, false);
                            mg.record_header.md5_checksum = mg.calculateCheckSum();
                            context.monitoringgroups.Add(mg);

                            if (g_option.simulate)
                            {
                                log.InfoFormat("(Simulation) ADDED Monitoring Group '{0}'", name);
                                continue;
                            }

                            // Each group is saved on its own with no local catch, so a failed save
                            // goes to the outer catch and the method returns -1 with the groups
                            // saved so far kept.
                            context.SaveChanges();
                            log.InfoFormat("ADDED Monitoring Group '{0}'", name);
                        }
                    }

                    // Rows are written for every staged group name that remained after the
                    // existing names were removed.
                    foreach (var name in staged_mgroups)
                    {
                        csv.Add(new RelatorCompareInfo()
                        {
                            name = name,
                            missing_object = name,
                            missing_category = "Monitoring Group",
                            comment = "Added"
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and -1 returned, and the finally block below still logs the
                // totals and writes the CSV.
                log.ErrorFormat("*** FAILED *** Importing Relators ({0})", ex.ExceptionSimpleToString());
                return -1;
            }
            finally
            {
                // Only the added, failed and skipped counters appear in this summary.
                log.InfoFormat($@"{abm.added:n0} (Success) {abm.failed:n0} (Failed) {abm.skipped:n0} (Skipped)");

                //generate csv file when inconsistencies were found
                if (csv.Count > 0)
                {
                    // g_csv wins when set; otherwise the file goes next to the running assembly.
                    // StreamWriter overwrites any existing file at that path.
                    var fullPath = g_csv;
                    if (string.IsNullOrEmpty(fullPath))
                    {
                        fullPath = Path.Combine(PelvatraCommon.Utilities.GetCurrentAssemblyDirectory(), "Relator_Inconsitency.csv");
                    }

                    using (var writer = new StreamWriter(fullPath))
                    using (var csvwrite = new CsvHelper.CsvWriter(writer))
                    {
                        // WriteRecords writes a header row taken from RelatorCompareInfo's
                        // properties, then one line per collected row, in the order they were
                        // added.
                        csvwrite.WriteRecords(csv);
                    }
                    log.InfoFormat("Successfully exported inconsistency detail to Excel file: {0}", fullPath);
                }
            }

            // Reached only when no exception escaped; individual relator or rule failures are
            // counted in abm but still return 0.
            return 0;
        }
    }
}
