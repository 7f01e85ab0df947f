/*
 * Imports Windows Event Log monitoring rules from an XML export into the rules table and
 * translates a separate line-based log-file filter. ImportWindowsEventRules reads each record with
 * RSCache.ReadXml and splits a record that uses several event logs into one rule per log. It keeps
 * only the names listed by the caller, then creates a rule or updates the existing one.
 * ImportWindowsEventLogRule then fills that rule's event-log fields from the tab-separated
 * RULE_DEF_1 and RULE_DEF_3 columns and from the newline-separated filter in RULE_DEF_2 or
 * RULE_DEF_4. Counts and known rule names gather in an ImportBKUSummary, which is published to
 * _host.bku when the import ends. ParseFileLogFilter turns a log-file filter into either a single
 * condition or rebuilt advanced-filter text.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using log4net;
using System.IO;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using PelvatraCommon;
using PelvatraComplianceAutomator_DATA;
using PelvatraComplianceAutomator_DATA.Models;
using PelvatraComplianceAutomator_DAL;
using PelvatraComplianceAutomatorMarshal;
using GardeRexData;
using PelvatraDataCommon;
using PelvatraDataCommon.Helper;
using PelvatraOmegaCommon;
using PelvatraOmegaCommon.Constants;
using PelvatraDbAudit;
    

namespace GardeRex
{
    public partial class OmegaWebApi : PelvatraCommon.MyMarshalByRefObject, OmegaWebApiInterface
    {
        /// <summary>
        /// Returns true when the record loop completes, even if some rules failed; check the failed
        /// count in the published summary. Returns false only when an exception escapes the
        /// per-rule try, such as a read failure or a null names list. names is a case-sensitive
        /// filter on the final rule names: when a record is split, its per-log names must be
        /// listed, not the original name. With bSimulate, nothing is saved, but counters and log
        /// lines are produced as if it were.
        /// </summary>
        public bool ImportWindowsEventRules(string xmlPath, bool bOverwrite, bool bSimulate, List<string> names)
        {
            // Single template id, assigned to every rule this method touches, whether new or
            // updated.
            Guid templateId = new Guid("416AB192-0EFF-437D-9333-2EFDB65BF563"); // Windows Event Log

            // Holds skipped, added, updated and failed counts plus the definedRules map. It is
            // handed to _host.bku in the finally block, so counts reached before an abort are
            // still published.
            ImportBKUSummary sum = new ImportBKUSummary();
            try
            {
                // Counts every rule that reached the save step, including simulated and failed
                // ones. Rules skipped as existing or as the wrong type are not counted.
                int total_count = 0;
                // The cast gives the null argument a type, which selects the DbAuditUser overload
                // of GetDbContext.
                using (var db = PelvatraComplianceAutomator_COPIA.GetDbContext((DbAuditUser)null))
                {
                    // Seeds definedRules with all existing rule names, keyed by upper case so
                    // later lookups ignore case, while the value keeps the stored spelling. Names
                    // that differ only in case collapse to one key, and the last one read wins.
                    db.omegasdkrules.Select(m => m.name).ToList().ForEach(m => sum.definedRules[m.ToUpper()] = m);

                    // Each RSCache is one rule record. Its dictCol2Val maps column names such as
                    // NAME and RULE_DEF_1 to their text values.
                    List<RSCache> rcs = RSCache.ReadXml(xmlPath, null, null, null);

                    foreach (var rc in rcs)
                    {
                        // The record's own name. It becomes the rule name unless the record uses
                        // more than one event log.
                        string rulename = rc.dictCol2Val["NAME"];
                        List<string> added_rulenames = new List<string>();
                        List<string> added_eventlogs = new List<string>();

                        // The list of event log names the record refers to; its count decides
                        // whether the record is split.
                        List<string> eventlogs = GetUsedWindowsEventLogs(rc);
                        // With zero or one log, the rule keeps its name, and "System" is used when
                        // no log was found.
                        if (eventlogs.Count <= 1)
                        {
                            added_rulenames.Add(rulename);
                            added_eventlogs.Add(eventlogs.FirstOrDefault() ?? "System");
                        }
                        else
                        {
                            // One rule per log, named after the log with spaces turned into
                            // underscores and upper-cased. Example: "DiskAlert" with "Application"
                            // and "Directory Service" gives "DiskAlert_APPLICATION" and
                            // "DiskAlert_DIRECTORY_SERVICE". The original name's definedRules
                            // entry is then replaced by the comma-joined list of these names.
                            foreach (string eventlog in eventlogs)
                            {
                                added_rulenames.Add(rulename + "_" + eventlog.Replace(' ', '_').ToUpper());
                                added_eventlogs.Add(eventlog);
                            }

                            // update group in defined rules
                            sum.definedRules[rulename.ToUpper()] = string.Join(",", added_rulenames);
                        }

                        // added_rulenames and added_eventlogs are parallel lists, so the index of
                        // a name in the first picks its log from the second.
                        foreach (var added_rulename in added_rulenames)
                        {
                            // IndexOf compares exactly, so case matters here, unlike the
                            // definedRules keys.
                            if (names.IndexOf(added_rulename) < 0) continue;

                            // Looks up an existing rule with this name, which decides between
                            // creating and updating.
                            OmegaSDKRuleTable oldRule = db.GetRuleByName(added_rulename);
                            // Existing rules are left untouched unless bOverwrite is set. A skip
                            // is counted in sum.skipped but not in total_count.
                            if (oldRule != null && !bOverwrite)
                            {
                                sum.skipped++;
                                log.InfoFormat("SKIPPED - {0} (Existing)", added_rulename);
                                continue;
                            }

                            // Both branches below set this to the same templateId, so new and
                            // updated rules share one template.
                            Guid templateid = Guid.Empty;
                            OmegaSDKRuleTable rule;
                            // Decides later whether to add the entity and whether to count it as
                            // added or updated.
                            bool bNew = oldRule == null;
                            if (bNew)
                            {
                                // A new rule gets a fresh uuid and the final name. Every other
                                // field is filled by FillRuleBaseInfo and
                                // ImportWindowsEventLogRule below.
                                rule = new
                                    OmegaSDKRuleWindowsEventLogTable
                                {
                                    uuid = Guid.NewGuid(),
                                    name = added_rulename
                                };
                                templateid = templateId;
                            }
                            else
                            {
                                // An existing rule of another rule type cannot take event-log
                                // fields. It is logged and skipped without touching any counter,
                                // including total_count.
                                if ((rule = oldRule as OmegaSDKRuleWindowsEventLogTable) == null)
                                {
                                    log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", added_rulename);
                                    continue;
                                }

                                templateid = templateId;
                            }


                            // Order matters here: base fields first, then event-log fields, then
                            // the header, and the checksum last, so the checksum covers every
                            // field set by this loop.
                            rc.FillRuleBaseInfo(rule, templateid);
                            // Set by ImportWindowsEventLogRule when a filter line cannot be
                            // expressed in the simple view. It triggers the warning below.
                            bool bAdvanced = false;

                            // Passes the rule's log and bMonitor true. The repository is
                            // cleared, archive-only is turned off, and the filter comes from RULE_DEF_2.
                            ImportWindowsEventLogRule(rule,
                                rc,
                                added_eventlogs[added_rulenames.IndexOf(added_rulename)],
                                true,
                                null,
                                sum,
                                ref bAdvanced);

                            // The header is initialized after all fields are filled; bNew is
                            // passed so new and updated rules are told apart.
                            rule.record_header.Initialize(bNew, null, false);
                            // Recomputed on every import, including updates, because fields may
                            // have changed.
                            rule.record_header.md5_checksum = rule.calculateCheckSum();
                            // Only new entities are added to the context. An updated rule is
                            // modified in place.
                            if (bNew)
                            {
                                // Registers the new name in definedRules unless a key with the
                                // same upper-case name is already there.
                                if (!sum.definedRules.ContainsKey(added_rulename.ToUpper())) sum.definedRules[added_rulename.ToUpper()] = added_rulename;
                                db.omegasdkrules.Add(rule);
                            }

                            // The rule is still saved; the warning only tells the operator that
                            // filter lines were dropped in the simple view.
                            if (bAdvanced)
                                log.WarnFormat("*** Double check filter logic. Reason: Advanced logic is used in Rule: {0}", added_rulename);

                            // A save failure is confined to this rule: it is counted, logged and
                            // the context is reset, and the loop moves on to the next name.
                            try
                            {
                                // Simulation never calls SaveChanges. New entities are still added
                                // to the context, but the context is disposed unsaved when the
                                // using block ends.
                                if (bSimulate)
                                {
                                    if (bNew) { sum.added++; log.InfoFormat("(Simulation) ADDED - {0}", added_rulename); }
                                    else { sum.updated++; log.InfoFormat("(Simulation) UPDATED - {0}", added_rulename); }
                                }
                                else
                                {
                                    // SaveChanges runs once per rule, so each rule commits on its
                                    // own, and a later failure does not undo rules already saved.
                                    db.SaveChanges();
                                    if (bNew) { sum.added++; log.InfoFormat("ADDED - {0}", added_rulename); }
                                    else { sum.updated++; log.InfoFormat("UPDATED - {0}", added_rulename); }
                                }
                            }
                            catch (Exception x)
                            {
                                // A failed rule is not counted as added or updated, but
                                // total_count below still includes it.
                                sum.failed++;
                                log.ErrorFormat(" *** FAILED *** - {0} ({1})", added_rulename, x.ExceptionSimpleToString());
                                // Called before the next rule is processed.
                                db.ResetContext();
                            }

                            // Reached for saved, simulated and failed rules alike.
                            total_count++;
                        }
                    }
                }

                if (total_count >= 0)
                {
                    // Chooses the wording of the log line by the count: none, one, or a
                    // thousands-separated total.
                    if (total_count == 0)
                        log.Info("*** No records are imported");
                    else if (total_count == 1)
                        log.Info("*** One record are imported");
                    else
                        log.InfoFormat("*** Total of {0:n0} records are imported", total_count);
                }

                // True even if sum.failed is non-zero.
                return true;
            }
            catch (Exception x)
            {
                // Covers failures outside the per-rule save, such as an unreadable XML file, a
                // null names list, or a malformed UserData index thrown from
                // ImportWindowsEventLogRule. Any of these stops the remaining records.
                log.ErrorFormat("*** FAILED *** Importing Pelvatra for Compliance Rules ({0})", x.ExceptionSimpleToString());
            }
            finally
            {
                // Runs on success and on failure, wrapping sum in a new ImportBKUSummary assigned
                // to the host.
                _host.bku = new ImportBKUSummary(sum);
            }
            // Reached only after the outer catch.
            return false;
        }
        /// <summary>
        /// Fills a Windows Event Log rule from one record. RULE_DEF_1 supplies severity, log,
        /// ignore-past window and alert options. RULE_DEF_3 supplies repository and method. The
        /// filter lines come from RULE_DEF_2 when bMonitor is set, otherwise RULE_DEF_4. A
        /// non-empty logName overrides the log chosen from RULE_DEF_1. dictEid is only passed on to
        /// GetATEventIds. bAdvanced is set, never cleared, when a filter line is dropped in the
        /// simple view.
        /// </summary>
        private void ImportWindowsEventLogRule(OmegaSDKRuleTable rule,
            RSCache rc,
            string logName,
            bool bMonitor,
            Dictionary<string, string[]> dictEid,                // Reserve from PELVATRA for OMEGA  (Event Id, ["startswith|contains|eventequals", Description])
            ImportBKUSummary bku,
            ref bool bAdvanced)
        {
            // Shared across all filter lines; compare is overwritten by each Event line before it
            // is read.
            ATTokenCompare compare = default(ATTokenCompare), compare2 = default(ATTokenCompare);

            // The caller passes only this rule type, so the cast result is used without a null
            // check.
            OmegaSDKRuleWindowsEventLogTable wel = rule as OmegaSDKRuleWindowsEventLogTable;
            // Tab-separated positional columns. When the column is missing or empty, the whole
            // block is skipped and those fields keep their current values.
            var r1 = DictEx.GetStringValue(rc.dictCol2Val, "RULE_DEF_1");


            if (!string.IsNullOrEmpty(r1))
            {
                // read from library
                string[] param = Array.ConvertAll(r1.Split('\t'), p => p.Trim()).ToArray();

                //             severity kind
                //             0   Audit Success Value
                //             1   Audit Failure Value
                //             2   Informational Value
                //             3   Warning Value
                //             4   0x0001 Error Value
                //             4   0x0002 Critical Value

                var severity = new List<string>();
                // Columns 0 to 3 are flags. A column that does not yield a number gives null, and
                // a null compares false, so it counts as not set.
                if (param.GetIntValue(0) > 0) severity.Add("Audit Success");
                if (param.GetIntValue(1) > 0) severity.Add("Audit Failure");
                if (param.GetIntValue(2) > 0) severity.Add("Informational");
                if (param.GetIntValue(3) > 0) severity.Add("Warning");
                // Column 4 is a bit mask: 1 adds Error and 2 adds Critical. Example: columns 0 to
                // 4 as "0 1 0 1 3" give "Audit Failure,Warning,Error,Critical".
                int iv = param.GetIntValue(4) ?? 0;
                if ((iv & 0x0001) != 0) severity.Add("Error");
                if ((iv & 0x0002) != 0) severity.Add("Critical");
                // Becomes an empty string when no flag is set.
                wel.severity = string.Join(",", severity);

                //              source event log
                //              5   Application Value
                //              6   Security Value
                //              7   System Value
                //              8   File Replication Service Value
                //              9   Directory Service Value
                //             10   DNS Server Value
                //             15   Other Value
                if (!string.IsNullOrEmpty(logName))
                    wel.log_name = logName;
                else
                {
                    // Used only without a caller-supplied log. The first positive flag from column
                    // 5 to 10 wins, in that order; otherwise column 15 holds the log name as text.
                    if (param.GetIntValue(5) > 0)
                        wel.log_name = "Application";
                    else if (param.GetIntValue(6) > 0)
                        wel.log_name = "Security";
                    else if (param.GetIntValue(7) > 0)
                        wel.log_name = "System";
                    else if (param.GetIntValue(8) > 0)
                        wel.log_name = "File Replication Service";
                    else if (param.GetIntValue(9) > 0)
                        wel.log_name = "Directory Service";
                    else if (param.GetIntValue(10) > 0)
                        wel.log_name = "DNS Server";
                    else
                        wel.log_name = param.GetStringValue(15);
                }


                //              IgnorePast hours 11 mins 12 days 13
                int iPast = (param.GetIntValue(11) ?? 0) * 60;     // hour
                // Column 12 is already in minutes and is added as is.
                iPast += (param.GetIntValue(12) ?? 0);
                // Total in minutes, then stored in the largest unit that divides it exactly.
                // Example: 2 hours and 1 day give 120 + 1440 = 1560; 1560 % 1440 is 120, but 1560
                // % 60 is 0, so the result is 26 Hours.
                iPast += (param.GetIntValue(13) ?? 0) * 60 * 24;   // days
                // A total of zero also passes this test, so an empty window is stored as 0 Days.
                if ((iPast % (60 * 24)) == 0)
                {
                    wel.ignore_past = iPast / (60 * 24);
                    wel.past_unit = (int)PastUnit.Days;
                }
                else if ((iPast % (60)) == 0)
                {
                    wel.ignore_past = iPast / 60;
                    wel.past_unit = (int)PastUnit.Hours;
                }
                else
                {
                    wel.ignore_past = iPast;
                    wel.past_unit = (int)PastUnit.Minutes;
                }


                //              AlertType  14    alert if no matching events found
                //                         16    AlertWhenIfMoreThan
                wel.alert_if_no_event = (param.GetIntValue(14) ?? 0) > 0;
                // Any exception while reading column 16 leaves the threshold null instead of
                // aborting the rule.
                try
                {
                    wel.alert_if_more_than = param.GetIntValue(16);
                }
                catch
                {
                    wel.alert_if_more_than = null;
                }

                //              ReportCanBeRepeated 18 0x0100 Do not include the same events in the result more than once
                wel.treat_same_events = (param.GetIntValue(18) ?? 0) > 0;

                //              AlertContentType 19 1  All details will be reported
                //                               2 NoText
                //                               3 OnlyDescription
                var event_format = param.GetIntValue(19);
                // Values other than 1, 2 or 3, or a missing column, leave event_format unchanged,
                // so an updated rule keeps its previous format.
                if (event_format.HasValue)
                {
                    switch (event_format.GetValueOrDefault())
                    {
                        case 1:
                            wel.event_format = (int)EventFormat.FormatDetailed;
                            break;
                        case 2:
                            wel.event_format = (int)EventFormat.FormatNoText;
                            break;
                        case 3:
                            wel.event_format = (int)EventFormat.FormatOnlyDescription;
                            break;
                        default:
                            break;
                    }
                }

                //              FinaValue        20 0x10000000                             - include FINA formatted text info
                wel.fina = (param.GetIntValue(20) ?? 0) > 0;
            }

            // Stays false unless archive columns are read, which happens only when bMonitor is
            // false.
            bool bArchiveOnly = false;

            // repository
            var r3 = DictEx.GetStringValue(rc.dictCol2Val, "RULE_DEF_3");
            // When RULE_DEF_3 is absent, repository, archive-only and method all keep their
            // current values.
            if (!string.IsNullOrEmpty(r3))
            {
                string[] param = Array.ConvertAll(r3.Split('\t'), p => p.Trim()).ToArray();
                // Is archive enabled
                if (!bMonitor)
                {
                    // archive information
                    bArchiveOnly = (param.GetIntValue(0) ?? 0) > 0;
                    // Only an enabled archive reads a server and a dependency; otherwise the
                    // repository is cleared.
                    if (bArchiveOnly)
                    {
                        string server = param.GetStringValue(1);
                        string dependency = param.GetStringValue(2);

                        // "{default}" becomes null before the repository name is resolved.
                        if (server == "{default}") server = null;
                        if (dependency == "{default}") dependency = null;

                        wel.repository = GetRepositoryName(server, dependency);
                        // Records the server and dependency, tab-joined, under each non-default
                        // repository name so the summary can report the repositories the import
                        // needs.
                        if (wel.repository != "{default}")
                            bku.repository[wel.repository] = string.Format("{0}\t{1}", server ?? string.Empty, dependency ?? string.Empty);
                    }
                    else
                        wel.repository = string.Empty;
                    // ImportWindowsEventRules passes bMonitor as true, so rules imported there
                    // take the else branch and never become archive-only.
                    wel.save_archive_only = bArchiveOnly;
                }
                else
                {
                    wel.repository = string.Empty;
                    wel.save_archive_only = false;
                }

                //               6   ArchiveMethod  0 - translate|duplicate|archive
                //                                  1 - translate
                //                                  2 - duplicate
                //                                  3 - archive
                var r6 = param.GetIntValue(6);
                // Column 6 mapping: 0, 1, any other value and a missing column give
                // TranslateArchitectAndReport; 2 gives ArchiveArchitectAndReport; 3 gives
                // NODuplicationArchitectAndReport.
                if (r6.HasValue)
                {
                    switch (r6.GetValueOrDefault())
                    {
                        case 0:
                            wel.method = (int)BetterParser.WindowsEventLogMethod.TranslateArchitectAndReport;
                            break;
                        case 1:
                            wel.method = (int)BetterParser.WindowsEventLogMethod.TranslateArchitectAndReport;
                            break;
                        case 2:
                            wel.method = (int)BetterParser.WindowsEventLogMethod.ArchiveArchitectAndReport;
                            break;
                        case 3:
                            wel.method = (int)BetterParser.WindowsEventLogMethod.NODuplicationArchitectAndReport;
                            break;
                        default:
                            wel.method = (int)BetterParser.WindowsEventLogMethod.TranslateArchitectAndReport;
                            break;
                    }
                }
                else
                {
                    wel.method = (int)BetterParser.WindowsEventLogMethod.TranslateArchitectAndReport;
                }
            }

            // alert processor
            //     2   AlertProcessor_AlertMatches
            //     4   AlertDefinition
            var r2 = DictEx.GetStringValue(rc.dictCol2Val, bMonitor ? "RULE_DEF_2" : "RULE_DEF_4");
            // In OMEGA val 1 indicate all
            wel.event_id = "1-99999";
            // Every filter text field is reset before parsing because the segment code below
            // appends with commas; without the reset, an updated rule would keep its old values.
            // When there are no filter lines, the rule matches the whole id range with empty
            // filters, and filter_option and the if-conditions keep their current values.
            wel.event_category = string.Empty;
            wel.event_source = string.Empty;
            wel.event_user = string.Empty;
            wel.event_message = string.Empty;
            wel.user_data = string.Empty;
            wel.advanced_filter = string.Empty;


            // read from library
            if (!string.IsNullOrEmpty(r2))
            {
                // Scratch token holders reused across lines.
                string str3 = null;
                string str4 = null;
                // One filter condition per line.
                string[] alertDef = r2.ParseStringByNewLine();

                // advanced filter on or off

                if (UseWindowsEventLogAdvancedView(alertDef))
                    wel.filter_option = 1;
                else
                    wel.filter_option = 0;

                // extract event ids
                wel.event_id = GetATEventIds(alertDef, dictEid, false);

                // Each line takes one of three paths: a non-Event line, an Event line in the
                // advanced view, or an Event line in the simple view, which is turned into field
                // filters.
                foreach (string lpstr in alertDef)
                {
                    // Tokens are read left to right; the chained checks below match fixed phrases
                    // in sequence.
                    ATStringTokens tok = new ATStringTokens(lpstr);
                    // A line that does not start with Event is kept as is in the advanced view. In
                    // the simple view it is dropped, and bAdvanced is set so the caller logs a
                    // warning.
                    if (!tok.IsNextToken("Event"))
                    {
                        // not a relevant rule line
                        if (wel.filter_option == 1)
                        {
                            // advanced filter on
                            wel.advanced_filter += lpstr + System.Environment.NewLine;
                        }
                        else
                        {
                            // The line is not stored anywhere in this case.
                            bAdvanced = true;
                        }
                    }
                    else
                    {
                        // In the advanced view, an Event With line is kept only when ID, a known
                        // comparison and a value all parse; an Event With line that fails to parse
                        // is dropped. Other Event lines are kept as written.
                        if (wel.filter_option == 1)
                        {
                            // advanced filter on
                            if (tok.IsNextToken("With", true))
                            {
                                // extract event ids
                                tok.Advance(1);
                                // compare2 must be a known comparison for the line to be kept.
                                if (tok.IsNextToken("ID")
                                    && tok.GetNextToken(ref compare2) && compare2 != ATTokenCompare.Unknown
                                    && tok.GetNextToken(ref str3))
                                {
                                    // The id values themselves were already gathered into event_id
                                    // before this loop.
                                    wel.advanced_filter += lpstr + System.Environment.NewLine;
                                }
                            }
                            else
                            {
                                // Event lines other than the With form pass through unchanged in
                                // the advanced view.
                                wel.advanced_filter += lpstr + System.Environment.NewLine;
                            }
                        }
                        else
                        {
                            // Source | Category | Type | ID | User | Description | Time | Timeframe
                            if (tok.GetNextToken(ref compare) && compare != ATTokenCompare.Unknown)
                            {
                                // Source equals and not-equals need no search string. Every other
                                // comparison must be followed by String and a value, or the line
                                // is skipped.
                                string val;
                                if (compare == ATTokenCompare.SourceEquals
                                    || compare == ATTokenCompare.SourceNotEquals)
                                    val = string.Empty; // do not need
                                else if (tok.IsNextToken("String")
                                    && tok.GetNextToken(ref str4)) // search string
                                    val = str4;
                                else continue;

                                // Overwritten for each field name read below.
                                EventSegmentType seg = EventSegmentType.NoEventSegment;

                                // Taken from a field name written as UserData(n); it stays 0 when
                                // no such field appears.
                                int user_datum_index = 0;
                                bool matchCase = false, wholeWord = false, regularExpression = false;

                                //  From Source Event Fields  (could be multiple selection)
                                if (tok.IsNextToken("From") && tok.IsNextToken("Event") && tok.IsNextToken("Fields:"))
                                {
                                    // Collects the field names after "From Event Fields:". Reading
                                    // stops at the first token that is not a field name, and the
                                    // reader is rewound so ParseOtherTextOptions can read that
                                    // token.
                                    List<EventSegmentType> segments = new List<EventSegmentType>();
                                    while (true)
                                    {
                                        int idxToken = tok.index;
                                        if (tok.GetNextToken(ref str3))
                                        {
                                            if (string.Compare(str3, "Source", true) == 0)
                                                seg = EventSegmentType.EventSegmentSource;
                                            else if (string.Compare(str3, "Category", true) == 0)
                                                seg = EventSegmentType.EventSegmentCategory;
                                            else if (string.Compare(str3, "Text", true) == 0)
                                                seg = EventSegmentType.EventSegmentText;
                                            else if (string.Compare(str3, "User", true) == 0)
                                                seg = EventSegmentType.EventSegmentUser;
                                            else if (str3.StartsWith("UserData(") && str3.EndsWith(")"))
                                            {
                                                seg = EventSegmentType.EventSegmentUserData;
                                                // Takes the text between "UserData(" and ")", so
                                                // "UserData(3)" gives 3. Text that is not a number
                                                // throws, and the caller's outer catch then ends the
                                                // import.
                                                user_datum_index = int.Parse(str3.Substring("UserData(".Length, str3.Length - "UserData(".Length - 1));
                                            }
                                            else
                                            {
                                                // Steps back so the token that ended the list is
                                                // read again as a text option.
                                                tok.index = idxToken;
                                                break;
                                            }

                                            // Fields are kept in the order written; a repeated
                                            // field is applied twice.
                                            segments.Add(seg);
                                        }
                                        else break;
                                    }

                                    // Case Sensitive
                                    // Whole Word Only  
                                    ParseOtherTextOptions(tok, out matchCase, out wholeWord, out regularExpression);

                                    // initialize all filters to default not set
                                    wel.event_category_if_condition = null;
                                    // All five conditions are cleared on each parsed field line,
                                    // so conditions from an earlier line are dropped even though
                                    // their values stay appended.
                                    wel.event_source_if_condition = null;
                                    wel.event_user_if_condition = null;
                                    wel.event_message_if_condition = null;
                                    wel.user_data_if_condition = null;
                                    // Each listed field gets the value appended, the case and
                                    // whole-word flags, and a condition chosen from compare. A
                                    // comparison from another field family, such as a Text
                                    // comparison on Source, matches no case here, so the value is
                                    // still appended but the condition stays null.
                                    foreach (EventSegmentType segx in segments)
                                    {
                                        seg = segx;
                                        switch (seg)
                                        {
                                            case EventSegmentType.EventSegmentCategory:
                                                // Values join with commas. Example: two lines with
                                                // Category values "disk" and "net" give "disk,net".
                                                // The flags come from the last line that names the
                                                // field.
                                                wel.event_category += (string.IsNullOrEmpty(wel.event_category) ? null : ",") + val;
                                                wel.event_category_match_case = matchCase;
                                                wel.event_category_match_whole_word = wholeWord;
                                                switch (compare)
                                                {
                                                    case ATTokenCompare.CategoryStartsWith:
                                                        // With the regular-expression option, starts-with
                                                        // and contains both become Contains2, and their
                                                        // negations become NotContains2. The equals forms
                                                        // ignore that option.
                                                        wel.event_category_if_condition = regularExpression ? (int)ATIfConditionOp.Contains2 : (int)ATIfConditionOp.StartsWith;
                                                        break;
                                                    case ATTokenCompare.CategoryNotStartsWith:
                                                        wel.event_category_if_condition = regularExpression ? (int)ATIfConditionOp.NotContains2 : (int)ATIfConditionOp.NotStartsWith;
                                                        break;
                                                    case ATTokenCompare.CategoryContains:
                                                        wel.event_category_if_condition = regularExpression ? (int)ATIfConditionOp.Contains2 : (int)ATIfConditionOp.Contains;
                                                        break;
                                                    case ATTokenCompare.CateogryNotContains:
                                                        wel.event_category_if_condition = regularExpression ? (int)ATIfConditionOp.NotContains2 : (int)ATIfConditionOp.NotContains;
                                                        break;
                                                    case ATTokenCompare.CategoryEquals:
                                                        wel.event_category_if_condition = (int)ATIfConditionOp.Equals;
                                                        break;
                                                    case ATTokenCompare.CategoryNotEquals:
                                                        wel.event_category_if_condition = (int)ATIfConditionOp.NotEquals;
                                                        break;
                                                }
                                                break;
                                            case EventSegmentType.EventSegmentSource:
                                                // For the source equals forms, val is empty, so the
                                                // field text stays empty apart from commas added by
                                                // earlier values.
                                                wel.event_source += (string.IsNullOrEmpty(wel.event_source) ? null : ",") + val;
                                                wel.event_source_match_case = matchCase;
                                                wel.event_source_match_whole_word = wholeWord;
                                                switch (compare)
                                                {
                                                    case ATTokenCompare.SourceStartsWith:
                                                        wel.event_source_if_condition = regularExpression ? (int)ATIfConditionOp.Contains2 : (int)ATIfConditionOp.StartsWith;
                                                        break;
                                                    case ATTokenCompare.SourceNotStartsWith:
                                                        wel.event_source_if_condition = regularExpression ? (int)ATIfConditionOp.NotContains2 : (int)ATIfConditionOp.NotStartsWith;
                                                        break;
                                                    case ATTokenCompare.SourceContains:
                                                        wel.event_source_if_condition = regularExpression ? (int)ATIfConditionOp.Contains2 : (int)ATIfConditionOp.Contains;
                                                        break;
                                                    case ATTokenCompare.SourceNotContains:
                                                        wel.event_source_if_condition = regularExpression ? (int)ATIfConditionOp.NotContains2 : (int)ATIfConditionOp.NotContains;
                                                        break;
                                                    case ATTokenCompare.SourceEquals:
                                                        wel.event_source_if_condition = (int)ATIfConditionOp.Equals;
                                                        break;
                                                    case ATTokenCompare.SourceNotEquals:
                                                        wel.event_source_if_condition = (int)ATIfConditionOp.NotEquals;
                                                        break;
                                                }
                                                break;
                                            case EventSegmentType.EventSegmentUser:
                                                // Same pattern for the event user field.
                                                wel.event_user += (string.IsNullOrEmpty(wel.event_user) ? null : ",") + val;
                                                wel.event_user_match_case = matchCase;
                                                wel.event_user_match_whole_word = wholeWord;
                                                switch (compare)
                                                {
                                                    case ATTokenCompare.UserStartsWith:
                                                        wel.event_user_if_condition = regularExpression ? (int)ATIfConditionOp.Contains2 : (int)ATIfConditionOp.StartsWith;
                                                        break;
                                                    case ATTokenCompare.UserNotStartsWith:
                                                        wel.event_user_if_condition = regularExpression ? (int)ATIfConditionOp.NotContains2 : (int)ATIfConditionOp.NotStartsWith;
                                                        break;
                                                    case ATTokenCompare.UserContains:
                                                        wel.event_user_if_condition = regularExpression ? (int)ATIfConditionOp.Contains2 : (int)ATIfConditionOp.Contains;
                                                        break;
                                                    case ATTokenCompare.UserNotContains:
                                                        wel.event_user_if_condition = regularExpression ? (int)ATIfConditionOp.NotContains2 : (int)ATIfConditionOp.NotContains;
                                                        break;
                                                    case ATTokenCompare.UserEquals:
                                                        wel.event_user_if_condition = (int)ATIfConditionOp.Equals;
                                                        break;
                                                    case ATTokenCompare.UserNotEquals:
                                                        wel.event_user_if_condition = (int)ATIfConditionOp.NotEquals;
                                                        break;
                                                }
                                                break;
                                            case EventSegmentType.EventSegmentText:
                                                // The Text field maps to event_message.
                                                wel.event_message += (string.IsNullOrEmpty(wel.event_message) ? null : ",") + val;
                                                wel.event_message_match_case = matchCase;
                                                wel.event_message_match_whole_word = wholeWord;
                                                switch (compare)
                                                {
                                                    case ATTokenCompare.TextStartsWith:
                                                        wel.event_message_if_condition = regularExpression ? (int)ATIfConditionOp.Contains2 : (int)ATIfConditionOp.StartsWith;
                                                        break;
                                                    case ATTokenCompare.TextNotStartsWith:
                                                        wel.event_message_if_condition = regularExpression ? (int)ATIfConditionOp.NotContains2 : (int)ATIfConditionOp.NotStartsWith;
                                                        break;
                                                    case ATTokenCompare.TextContains:
                                                        wel.event_message_if_condition = regularExpression ? (int)ATIfConditionOp.Contains2 : (int)ATIfConditionOp.Contains;
                                                        break;
                                                    case ATTokenCompare.TextNotContains:
                                                        wel.event_message_if_condition = regularExpression ? (int)ATIfConditionOp.NotContains2 : (int)ATIfConditionOp.NotContains;
                                                        break;
                                                    case ATTokenCompare.TextEquals:
                                                        wel.event_message_if_condition = (int)ATIfConditionOp.Equals;
                                                        break;
                                                    case ATTokenCompare.TextNotEquals:
                                                        wel.event_message_if_condition = (int)ATIfConditionOp.NotEquals;
                                                        break;
                                                }
                                                break;
                                            case EventSegmentType.EventSegmentUserData:

                                                // All UserData values share one index, and the last
                                                // UserData(n) read on the line wins.
                                                wel.user_data += (string.IsNullOrEmpty(wel.user_data) ? null : ",") + val;
                                                wel.user_data_index = user_datum_index;

                                                wel.user_data_match_case = matchCase;
                                                wel.user_data_match_whole_word = wholeWord;
                                                switch (compare)
                                                {
                                                    case ATTokenCompare.UserDataStartsWith:
                                                        wel.user_data_if_condition = regularExpression ? (int)ATIfConditionOp.Contains2 : (int)ATIfConditionOp.StartsWith;
                                                        break;
                                                    case ATTokenCompare.UserDataNotStartsWith:
                                                        wel.user_data_if_condition = regularExpression ? (int)ATIfConditionOp.NotContains2 : (int)ATIfConditionOp.NotStartsWith;
                                                        break;
                                                    case ATTokenCompare.UserDataContains:
                                                        wel.user_data_if_condition = regularExpression ? (int)ATIfConditionOp.Contains2 : (int)ATIfConditionOp.Contains;
                                                        break;
                                                    case ATTokenCompare.UserDataNotContains:
                                                        wel.user_data_if_condition = regularExpression ? (int)ATIfConditionOp.NotContains2 : (int)ATIfConditionOp.NotContains;
                                                        break;
                                                    case ATTokenCompare.UserDataEquals:
                                                        wel.user_data_if_condition = (int)ATIfConditionOp.Equals;
                                                        break;
                                                    case ATTokenCompare.UserDataNotEquals:
                                                        wel.user_data_if_condition = (int)ATIfConditionOp.NotEquals;
                                                        break;
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }


                }

                // extract active hours
                string startTime, endTime;
                // Start and end times are written only when a time range is found; otherwise they
                // keep their current values.
                if (GetRuleTimeRange(alertDef, out startTime, out endTime))
                {
                    wel.StartTime = startTime;
                    wel.EndTime = endTime;
                }
            }
        }
        
        /// <summary>
        /// Translates a log-file filter. Returns null for a null or empty definition. Returns false
        /// for a single line, with its condition placed in the simple out values. Returns true for
        /// several lines, with advancedFilter rebuilt as text. Start and end times are extracted in
        /// both of the last two cases.
        /// </summary>
        private bool? ParseFileLogFilter(string alertDef,
            out int if_condition,
            out string contain_value,
            out bool contain_value_match_case,
            out bool contain_value_match_whole_word,
            out string advancedFilter,
            out string startTime,
            out string endTime
        )
        {
            // Every out value gets a default first, which the language requires before the early
            // null return.
            if_condition = 0;
            contain_value = string.Empty;
            contain_value_match_case = false;
            contain_value_match_whole_word = false;
            advancedFilter = string.Empty;
            startTime = null;
            endTime = null;

            bool bAdvancedView;


            // A null definition is treated like an empty one.
            string[] alertDefs = alertDef == null ? null : alertDef.ParseStringByNewLine();
            if (alertDefs == null || alertDefs.Length == 0) return null;


            // More than one line cannot be shown as a single condition, so the advanced view is
            // forced.
            if (alertDefs.Length > 1) // need advanced view
                bAdvancedView = true;
            else
                bAdvancedView = false;

            foreach (string lpAdvFilter in alertDefs)
            {
                ATStringTokens tok = new ATStringTokens(lpAdvFilter);
                string str = null;
                ATTokenCompare compare = default(ATTokenCompare);
                // The first token, the subject of the line, is read and ignored. A line without
                // it, or without a comparison after it, is kept as written in advancedFilter, even
                // in the simple view.
                if (!tok.GetNextToken(ref str))
                {
                    advancedFilter += lpAdvFilter + Environment.NewLine;
                    continue;
                }

                if (!tok.GetNextToken(ref compare))
                {
                    advancedFilter += lpAdvFilter + Environment.NewLine;
                    continue;
                }
                else
                {
                    // A line without String followed by a value adds nothing at all.
                    if (tok.IsNextToken("String") && tok.GetNextToken(ref str))
                    {
                        string text = str;



                        bool matchCase = false;
                        bool wholeWord = false;
                        bool regularExpression = false;

                        ParseOtherTextOptions(tok, out matchCase, out wholeWord, out regularExpression);

                        // Only LogContainsStringNot gives a negated condition; every other
                        // comparison, including the Matches forms, maps to a contains condition.
                        // Example: the regular-expression option with LogContainsStringNot gives
                        // NotContains2.
                        if (!bAdvancedView)
                        {
                            // value
                            contain_value = text;
                            // if condition
                            if_condition = regularExpression ? compare == ATTokenCompare.LogContainsStringNot ? (int)ATIfConditionOp.NotContains2 : (int)ATIfConditionOp.Contains2 :
                                compare == ATTokenCompare.LogContainsStringNot ? (int)ATIfConditionOp.NotContains : (int)ATIfConditionOp.Contains;

                            // match case
                            contain_value_match_case = matchCase;
                            contain_value_match_whole_word = wholeWord;
                        }
                        else
                        {
                            // advanced view
                            switch (compare)
                            {
                                // Rebuilds each line in a fixed wording. A comparison not listed
                                // adds only the option suffixes below.
                                case ATTokenCompare.LogMatchesString:
                                    advancedFilter += string.Format("Log Matches String \"{0}\"", text);
                                    break;
                                case ATTokenCompare.LogMatchesStringNot:
                                    advancedFilter += string.Format("Log Does Not Match String \"{0}\"", text);
                                    break;
                                case ATTokenCompare.LogContainsString:
                                    advancedFilter += string.Format("Log Contains String \"{0}\"", text);
                                    break;
                                case ATTokenCompare.LogContainsStringNot:
                                    advancedFilter += string.Format("Log Does Not Contain String \"{0}\"", text);
                                    break;
                            }
                            // Options are appended as bracketed suffixes in a fixed order: case,
                            // whole word, then regular expression.
                            if (matchCase)
                                advancedFilter += " (Case Sensitive)";
                            if (wholeWord)
                                advancedFilter += " (Match Whole Word Only)";
                            if (regularExpression)
                                advancedFilter += " (Regular Expression)";
                            advancedFilter += Environment.NewLine;
                        }

                    }
                }
            }
            // Trimming removes the trailing line break of the last line; it happens only in the
            // advanced view.
            if (bAdvancedView)
                advancedFilter = advancedFilter.Trim();

            // Resets both times when no range is found, so a partial result from the call is not
            // returned.
            if (!GetRuleTimeRange(alertDefs, out startTime, out endTime))
            {
                startTime = null;
                endTime = null;
            }

            // Null was already returned for empty input, so only true or false can reach here.
            return bAdvancedView;
        }
    }
}
