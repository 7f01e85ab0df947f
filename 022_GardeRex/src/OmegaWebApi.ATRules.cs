/*
 * Imports rule definitions from an exported XML file into the rule table, turning each exported
 * row into one or more typed rule records. ImportATRules first loads an optional event-ID side
 * file into a name-to-IDs map. It then opens one database context and walks the rows, filtering
 * them by the explicit, implicit and excluded lists, dropping types that are not migrated, and
 * splitting event-log rules per log. Each target is created or refilled from tab-separated
 * RULE_DEF columns, checksummed, and saved unless simulating. Every outcome is tallied in an
 * ImportBKUSummary that is always published to _host.bku.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;


using PelvatraOmegaCommon;
using PelvatraCommon;
using PelvatraDbAudit;

using PelvatraComplianceAutomator_DATA;
using PelvatraComplianceAutomator_DATA.Models;
using PelvatraDataCommon;
using PelvatraDataCommon.Helper;
using PelvatraComplianceAutomator_DAL;
using PelvatraComplianceAutomatorMarshal;

#endregion

namespace GardeRex
{
    public partial class OmegaWebApi : MyMarshalByRefObject, OmegaWebApiInterface
    {
        /// <summary>
        /// Returns true when the row loop finishes, even if single rules failed, and false only
        /// when an exception escapes the loop, such as an unreadable file or a RULE_TYPE that
        /// Guid.Parse rejects. A non-null explictObjects acts as an allow-list. implicitObjects
        /// forces rows in but never lets them overwrite. excludeUuids drops rows only when there is
        /// no explicit list and usedRuleNames is non-null and lacks the row's name. bOverwrite lets
        /// existing rules of the same type be refilled, and bSimulate skips saving but still counts
        /// as if saved.
        /// </summary>
        public bool ImportATRules(string xmlPath, bool bOverwrite, bool bSimulate, List<string> usedRuleNames, List<Guid> excludeUuids, List<string> explictObjects, List<string> implicitObjects, string suffix)
        {
            log.InfoFormat("Reading Argent for Compliance Rules...");

            // The four network-share identifiers all create or match the same share-record class.
            // They differ only in how RULE_DEF_1 and RULE_DEF_2 are read and in the
            // share_test_type value written later, 0, 1, 2 or 3 in the order guidNetworkShare,
            // guidNetworkShareGroup, guidNetworkShareFilter, guidNetworkShareExceptionList.
            const string guidRule = "7ce4bbcc-50c8-49ae-b831-4ecce3efb36c";
            const string guidGroup = "ff2bef48-f03e-4e99-b660-4ed42a7d29a4";
            const string guidFilter = "3e5e9649-8015-4616-9497-bf5a4be173ba";
            const string guidExclude = "82ccbd1c-0469-4f4e-a0ef-ddfdbc3d1e71";

            // Each rule-type Guid is compared with the row's parsed RULE_TYPE. The paired
            // ...RuleTemplates Guid becomes omegaOidFolder for targets of that type. It is then
            // passed to FillRuleBaseInfo and stored in the summary's Omega_folder_uuid.
            Guid guidNetworkShare = new Guid(guidRule);
            Guid guidNetworkShareGroup = new Guid(guidGroup);
            Guid guidNetworkShareFilter = new Guid(guidFilter);
            Guid guidNetworkShareExceptionList = new Guid(guidExclude);
            Guid guidNetworkShareRuleTemplates = new Guid("C91FF614-B837-41D7-BEEA-E80B0D657D6B");

            // guidWindowsCompliance rows can be reassigned to guidWindowsEventLog further down
            // when IsComplianceRule rejects them. After that point every type check sees the
            // event-log identifier, not the compliance one.
            Guid guidWindowsCompliance = new Guid("a848a0e9-cd0a-4ce9-9b8f-cf42e112b2e0");
            Guid guidWindowsComplianceRuleTemplates = new Guid("416AB192-0EFF-437D-9333-2EFDB65BF563");

            Guid guidWindowsEventLog = new Guid("a848a0e9-cd0a-4ce9-9b8f-cf42e112b2e9");
            Guid guidWindowsEventLogRuleTemplates = new Guid("369D3A9B-B7BA-45A7-9CD0-9EAC1D2A169F");

            Guid guidWindowsFileLog = new Guid("9c49eef0-2f3d-4170-b658-0107e5313b57");
            Guid guidWindowsFileLogRuleTemplates = new Guid("BF1CA064-3ED6-4AE8-A1A9-FC99F5B47CC0");

            Guid guidUnixFileLog = new Guid("fb8c8f2c-01f5-481e-bea2-7f127d6b3e38");
            Guid guidUnixFileLogRuleTemplates = new Guid("039597D3-0BBE-4881-A1BA-BB18B8EC0711");

            Guid guidSyslog = new Guid("3bef50ed-36bb-46a1-8523-e347af73d084");
            Guid guidSyslogRuleTemplates = new Guid("3944F2C5-4B55-4686-A371-BD398C8EF849");

            Guid guidVMwareEvent = new Guid("f07e1b02-9c4d-4486-9b6b-94ee86c500ae");
            Guid guidVMwareEventRuleTemplates = new Guid("C924B697-E9E2-4D75-8006-B9552FEA7263");

            Guid guidVMwareLog = new Guid("495bfd56-cf16-426c-9f71-8a56e826084a");
            Guid guidVMwareLogRuleTemplates = new Guid("535E06E2-5925-4B37-872A-EDEFDF1FDD24");

            // Rows of type guidJSON become OmegaSDKRulePSTable records whose contents are filled
            // by ImportATEx.ImportPS rather than by parsing here.
            Guid guidJSON = new Guid("8dc2d83c-db52-4a4d-8aab-fa6a5e2e7582");
            Guid guidJSONRuleTemplates = new Guid("da78d177-29b2-45c0-beba-27b669c61914");

            // guidWindowsWMI, guidAD, guidAzureAD and their template identifiers, together with
            // guidWindowsSDK, make up the guidsSupported array below. Rows of those types never
            // become records in this import.
            Guid guidWindowsWMI = new Guid("8e5da903-9c0f-46c2-ac93-4968f9c94284");
            Guid guidWindowsWMIRuleTemplates = new Guid("ff91b683-2f6a-48ef-a679-4440b5d687a9");

            Guid guidAD = new Guid("73ebd739-c3b2-4363-b72b-dbdd2591e354");
            Guid guidADRuleTemplates = new Guid("5d71585a-d092-47c4-847f-e3aedd419fd9");

            Guid guidAzureAD = new Guid("c9655c60-25ce-422e-a47f-55f03bae9cac");
            Guid guidAzureADRuleTemplates = new Guid("74c10e4e-bf00-4f95-9a6e-348c07d27f08");

            // guidWindowsSDK has no template identifier because rows of this type are passed over
            // without any counter or log line.
            Guid guidWindowsSDK = new Guid("b048a0e9-cd0a-4ce9-9b8f-cf42e112b200");

            // bku gathers everything the caller sees afterwards: the excluded, skipped, failed,
            // added and updated counters, the definedRules name map, WMI names, repository entries
            // and one gso entry per prepared target. The finally block publishes it even after a
            // failure, so counts can be partial.
            var bku = new ImportBKUSummary();

            // The outer try covers both the side file and the whole row loop. Any exception not
            // caught inside the loop stops all remaining rows and makes the method return false.
            try
            {
                // Read Event ID
                Dictionary<string, string[]> dictRule2EvtIDs = new Dictionary<string, string[]>();
                // The event-ID side file is looked for in the directory of xmlPath. If it is
                // absent, dictRule2EvtIDs stays empty, and IsComplianceRule and
                // ImportWindowsEventLogRule both receive an empty map rather than null.
                string strFileEvtIDs = Path.Combine(Path.GetDirectoryName(xmlPath), "VALNEVO_COMPLIANCE_EVTIDS.xml");
                if (File.Exists(strFileEvtIDs) == true)
                {
                    // RSCache.ReadXml is called here with only a path, unlike the main read below.
                    // Each returned row exposes its columns through dictCol2Val, and NAME and
                    // DEFINITION are read by key.
                    List<RSCache> lists = RSCache.ReadXml(strFileEvtIDs);
                    foreach (var obj in lists)
                    {
                        // Each side-file row maps its NAME to the IDs in its DEFINITION. A later
                        // row with the same NAME replaces the earlier entry because the map is
                        // written with the indexer, not Add.
                        string name = obj.dictCol2Val["NAME"];
                        string definition = obj.dictCol2Val["DEFINITION"];
                        List<string> arrayEvtIDs = new List<string>();
                        if (string.IsNullOrEmpty(definition) == false)
                        {
                            // DEFINITION may spread IDs over several lines, each with commas or
                            // semicolons between IDs. For example, the line "4624, 4625;4624"
                            // followed by the line "4634" collects 4624, 4625, 4624 and 4634
                            // before de-duplication.
                            List<string> lines = definition.ParseStringByNewLine().ToList();
                            foreach (string str in lines)
                            {
                                // Split keeps empty pieces, and Trim does not remove them. Input
                                // such as "1,,2" therefore adds an empty string between 1 and 2 to
                                // the list.
                                string[] ids = Array.ConvertAll(str.Split(new char[] { ',', ';' }), p => p.Trim()).ToArray();
                                arrayEvtIDs.AddRange(ids);
                            }
                        }
                        // Distinct removes exact duplicates. Sort uses the default string
                        // comparer, so IDs are ordered as text rather than numbers: "100" sorts
                        // before "20". The example above ends as 4624, 4625, 4634.
                        arrayEvtIDs = arrayEvtIDs.Distinct().ToList();
                        arrayEvtIDs.Sort();
                        // An empty DEFINITION still stores an entry, holding an empty array, so
                        // the name is present in the map with no IDs.
                        dictRule2EvtIDs[name] = arrayEvtIDs.ToArray();
                    }
                } 

                // countImported counts every target that reaches the fill step, whether filling,
                // saving or neither failed. Targets that are excluded, skipped as existing,
                // type-mismatched or of an unknown type are not counted.
                int countImported = 0;
                // A single context serves every row and target. After any failure db.ResetContext
                // is called before the loop goes on, and the context is disposed when the using
                // block ends.
                using (var db = PelvatraComplianceAutomator_COPIA.GetDbContext(null))
                {    
                    // definedRules is seeded with every stored rule name, keyed in upper case and
                    // mapped to its stored spelling, so later lookups by name ignore case. Two
                    // stored names that differ only in case share one key, and the last one read
                    // wins.
                    db.omegasdkrules.Select(m => m.name).ToList().ForEach(m => {
                        bku.definedRules[m.ToUpper()] = m;
                    });

                    // Rows whose RULE_TYPE is in this array never reach record creation. WMI rows
                    // are only collected by name, SDK rows are dropped silently, and every other
                    // listed type is counted as skipped with a warning.
                    Guid[] guidsSupported = new Guid[] { 
                        guidWindowsWMI, guidWindowsWMIRuleTemplates, guidAD, guidADRuleTemplates,
                        guidAzureAD, guidAzureADRuleTemplates, guidWindowsSDK
                    };

                    // dictRuleType is created once, outside the row loop, and passed by ref to
                    // GetATFolderName for every prepared target. Whatever that method stores in it
                    // therefore carries over from one row to the next.
                    Dictionary<Guid, string> dictRuleType = new Dictionary<Guid, string>();

                    // The main read passes suffix, the key column NAME and bku.dictOld2NewRules
                    // along with the path. The NAME values read below are whatever this call left
                    // in each row's dictCol2Val.
                    var rCaches = RSCache.ReadXml(xmlPath, suffix, "NAME", bku.dictOld2NewRules);

                    foreach (var rCache in rCaches)
                    {
                        // rname may be rewritten later, with the WCP_ prefix or per-log suffixes.
                        // orgname keeps the row's name and serves as the definedRules key and in
                        // the usedRuleNames comparison.
                        string rname = rCache.dictCol2Val["NAME"];
                        string orgname = rname;

                        // isToExcluded is tri-state. It is null when explictObjects is null, true
                        // when the list contains rname ignoring case, and false when a list exists
                        // but lacks the name.
                        bool? isToExcluded = explictObjects?.Any(m => string.Compare(m, rname, true) == 0);
                        // A name in implicitObjects is treated like an explicitly listed one, so
                        // it passes the allow-list and bypasses the excludeUuids test.
                        // isImplicited is kept for later, where it stops such a row from
                        // overwriting an existing rule.
                        bool isImplicited = implicitObjects?.Any(m => string.Compare(m, rname, true) == 0) ?? false;
                        if (isImplicited == true)
                            isToExcluded = true;

                        // With an explicit list, every unlisted row is counted in bku.excluded and
                        // logged as IGNORED. Nothing else about it is recorded, and it is not
                        // counted in countImported.
                        if ((isToExcluded != null) && (isToExcluded.Value == false))
                        {
                            bku.excluded++;
                            log.InfoFormat("IGNORED - {0}", rname);
                            continue;
                        }
                        // The uuid exclusion only applies when no explicit list was given. A row
                        // is dropped when its uuid is in excludeUuids, usedRuleNames is not null,
                        // and no used name equals orgname ignoring case. A null excludeUuids makes
                        // the lifted comparison false, so nothing is dropped. Example: a listed
                        // uuid with usedRuleNames ["RULE_A"] keeps a row named "rule_a".
                        if (isToExcluded == null)
                        {
                            if ((excludeUuids?.IndexOf(rCache.uuid) >= 0) && (usedRuleNames != null) && (!usedRuleNames.Any(m => string.Compare(m, orgname, true) == 0)))
                            {
                                bku.excluded++;
                                log.InfoFormat("EXCLUDED - {0}", rname);
                                continue;
                            }
                        }

                        // omegaOidFolder starts empty for each row. Each target sets it from its
                        // type branch before FillRuleBaseInfo and the gso entry use it.
                        Guid omegaOidFolder = Guid.Empty;
                        // Guid.Parse throws on a missing or malformed RULE_TYPE. Nothing inside
                        // the row loop catches that, so one bad row ends the whole import through
                        // the outer catch, and the method returns false.
                        Guid ruleType = Guid.Parse(rCache.dictCol2Val.GetStringValue("RULE_TYPE"));

                        // Every type in guidsSupported ends the row with continue, whatever the
                        // branch. Only WMI rows leave a trace in bku.wmi, and SDK rows leave none
                        // at all.
                        if (guidsSupported.Any(m => m == ruleType))
                        {
                            if (guidWindowsWMI == ruleType)
                                bku.wmi.Add(rname);
                            else if (guidWindowsSDK != ruleType)
                            {
                                // AD, Azure AD and the template identifiers in guidsSupported land
                                // here. They are counted in bku.skipped and logged with a warning,
                                // but not counted in countImported.
                                bku.skipped++;
                                log.WarnFormat("SKIPPED - {0} (Migration Not Supported)", rname);
                            }
                            continue;
                        }

                        // These three lists run in parallel: entry i of listEVTNames and
                        // listEVTTypes belongs to listRuleNames[i]. Only the event-log branch
                        // fills the last two, which is why they are indexed only when ruleType is
                        // guidWindowsEventLog. Adding to one list without the others there would
                        // misalign every later target.
                        List<string> listRuleNames = new List<string>();
                        List<string> listEVTNames = new List<string>();
                        List<bool> listEVTTypes = new List<bool>();

                        // Compliance rows are checked against the event-ID map. A row that
                        // IsComplianceRule rejects is handled from here on as a plain event-log
                        // rule, with the event-log record class, folder and fill code. An accepted
                        // row keeps its type and has its first four characters replaced by WCP_,
                        // so "EVT_LOGON" becomes "WCP_LOGON". A name shorter than four characters
                        // makes Substring throw, which ends the import through the outer catch.
                        if (ruleType == guidWindowsCompliance)
                        {
                            if (!IsComplianceRule(rCache, dictRule2EvtIDs))
                            {
                                ruleType = guidWindowsEventLog;
                            }
                            else
                            {
                                // IF IT IS COMPLIANCE RULE - PREFIX WITH 'WCP_' (WINDOWS COMPLIANCE) TO
                                // IDENTIFY WINDOWS COMPLIANCE RULE RATHER THAN 'GENERIC' EVENT LOG RULE
                                rname = "WCP_" + rname.Substring(4);
                            }
                        }

                        // Compliance rows and every type other than event-log produce exactly one
                        // target name. Only event-log rows can fan out into several targets.
                        if (ruleType == guidWindowsCompliance)
                        {
                            listRuleNames.Add(rname);
                        }
                        else
                        {
                            if (ruleType == guidWindowsEventLog)
                            {
                                // GetUsedWindowsEventLogs returns the log names the row refers to.
                                // TestWindowsEventLogRuleType returns the case value that decides
                                // the listEVTTypes flag and whether a _MONITOR/_ARCHIVE pair is
                                // built. A result other than 0, 1 or 2 adds no name, so the row
                                // yields no target and no log line.
                                var evtLogNames = GetUsedWindowsEventLogs(rCache);
                                var evtType = TestWindowsEventLogRuleType(rCache);
                                switch (evtType)
                                {
                                    case 0:  // EvtIDOK
                                        // Zero or one log keeps rname as the single target, and
                                        // with no log "System" is used as the log name. Two or
                                        // more logs give one target per log, named rname plus the
                                        // log name with spaces replaced by underscores and
                                        // upper-cased. For example, "EVT_X" with "Application" and
                                        // "Directory Service" gives EVT_X_APPLICATION and
                                        // EVT_X_DIRECTORY_SERVICE.
                                        if (evtLogNames.Count <= 1)
                                        {
                                            listRuleNames.Add(rname);
                                            listEVTNames.Add(evtLogNames.FirstOrDefault() ?? "System");
                                            listEVTTypes.Add(true);
                                        }
                                        else
                                        {
                                            foreach (var evtLogName in evtLogNames)
                                            {
                                                listRuleNames.Add(rname + "_" + evtLogName.Replace(' ', '_').ToUpper());
                                                listEVTNames.Add(evtLogName);
                                                listEVTTypes.Add(true);
                                            }

                                            // After a split, definedRules maps the upper-case
                                            // original name to all new target names joined by
                                            // commas, overwriting any entry seeded from the stored
                                            // rules. The single-target form writes no entry here.
                                            bku.definedRules[orgname.ToUpper()] = string.Join(",", listRuleNames);
                                        }

                                        break;
                                    case 1: // EvtIDNot
                                        // This case builds the same names as case 0, but every
                                        // target gets false in listEVTTypes, which later reaches
                                        // ImportWindowsEventLogRule as bINCLUDED.
                                        if (evtLogNames.Count <= 1)
                                        {
                                            listRuleNames.Add(rname);
                                            listEVTNames.Add(evtLogNames.FirstOrDefault() ?? "System");
                                            listEVTTypes.Add(false);
                                        }
                                        else
                                        {
                                            foreach (var evtLogName in evtLogNames)
                                            {
                                                listRuleNames.Add(rname + "_" + evtLogName.Replace(' ', '_').ToUpper());
                                                listEVTNames.Add(evtLogName);
                                                listEVTTypes.Add(false);
                                            }

                                            bku.definedRules[orgname.ToUpper()] = string.Join(",", listRuleNames);
                                        }

                                        break;
                                    case 2: // EvtIDMonitorAndArchive
                                        // This case always builds two targets per log: a _MONITOR
                                        // one with true and an _ARCHIVE one with false. With one
                                        // or no log it gives EVT_X_MONITOR and EVT_X_ARCHIVE on
                                        // the same log. With logs A and B it gives
                                        // EVT_X_A_MONITOR, EVT_X_A_ARCHIVE, EVT_X_B_MONITOR and
                                        // EVT_X_B_ARCHIVE.
                                        if (evtLogNames.Count <= 1)
                                        {
                                            listRuleNames.Add(rname + "_MONITOR");
                                            listEVTNames.Add(evtLogNames.FirstOrDefault() ?? "System");
                                            listEVTTypes.Add(true);

                                            listRuleNames.Add(rname + "_ARCHIVE");
                                            listEVTNames.Add(evtLogNames.FirstOrDefault() ?? "System");
                                            listEVTTypes.Add(false);
                                        }
                                        else
                                        {
                                            foreach (var evtLogName in evtLogNames)
                                            {
                                                listRuleNames.Add(rname + "_" + evtLogName.Replace(' ', '_').ToUpper() + "_MONITOR");
                                                listEVTNames.Add(evtLogName);
                                                listEVTTypes.Add(true);

                                                listRuleNames.Add(rname + "_" + evtLogName.Replace(' ', '_').ToUpper()+ "_ARCHIVE");
                                                listEVTNames.Add(evtLogName);
                                                listEVTTypes.Add(false);
                                            }
                                        }

                                        // This case always renames, so the definedRules mapping is
                                        // written for both the single-log and multi-log forms.
                                        // Cases 0 and 1 write it only when they split.
                                        bku.definedRules[orgname.ToUpper()] = string.Join(",", listRuleNames);

                                        break;
                                }
                            }
                            else
                            {
                                // Every non-event-log type keeps rname unchanged, so listEVTNames
                                // and listEVTTypes stay empty for it.
                                listRuleNames.Add(rname);
                            }
                        }

                        // Each target name is handled on its own. A skip, mismatch or failure on
                        // one split target ends only that iteration, and the remaining targets
                        // from the same row are still processed.
                        for (int i = 0; i < listRuleNames.Count; i++)
                        {
                            string rname2 = listRuleNames[i];

                            // A non-null result means a rule with this exact target name already
                            // exists. The code then updates that record in place instead of
                            // creating a new one.
                            var sdkRule = db.GetRuleByName(rname2);
                            // A rule that exists already is found under the backup's name too.
                            if (sdkRule != null && !bku.definedRules.ContainsKey(orgname.ToUpper()))
                                bku.definedRules[orgname.ToUpper()] = rname2;
                            // An existing rule is skipped unless bOverwrite is set, and a row
                            // listed in implicitObjects never overwrites, even with bOverwrite.
                            // These skips raise bku.skipped but not countImported. Implicit rows
                            // whose target does not yet exist are still created.
                            if ((sdkRule != null) && ((!bOverwrite) || (isImplicited == true)))
                            {
                                bku.skipped++;
                                log.InfoFormat("SKIPPED - {0} (Existing)", rname2);
                                continue;
                            }

                            // newRecord decides three later steps: which of the two type ladders
                            // runs, the flag passed to record_header.Initialize, and whether the
                            // record is added to db.omegasdkrules and counted as added or updated.
                            bool newRecord = sdkRule == null;
                            if (newRecord == true)
                            {
                                // A new record gets a fresh uuid and the target name before
                                // FillRuleBaseInfo runs. All four share types create the same
                                // record class here, and the specific share_test_type is written
                                // in the fill step.
                                if (ruleType == guidNetworkShare || ruleType == guidNetworkShareGroup 
                                    || ruleType == guidNetworkShareFilter || ruleType == guidNetworkShareExceptionList)
                                {
                                    var sdkRule_NetworkShare = new OmegaSDKRuleWindowsNetworkShareTable();
                                    sdkRule_NetworkShare.uuid = Guid.NewGuid();
                                    sdkRule_NetworkShare.name = rname2;
                                    sdkRule = sdkRule_NetworkShare;
                                    // The share folder is shared by all four share types, so share
                                    // rules created from different share rows end up with the same
                                    // omegaOidFolder.
                                    omegaOidFolder = guidNetworkShareRuleTemplates;
                                }
                                else if (ruleType == guidWindowsEventLog)
                                {
                                    // Compliance rows that IsComplianceRule rejected also arrive
                                    // here, because ruleType was switched to guidWindowsEventLog
                                    // before this point.
                                    var sdkRule_EventLog = new OmegaSDKRuleWindowsEventLogTable();
                                    sdkRule_EventLog.uuid = Guid.NewGuid();
                                    sdkRule_EventLog.name = rname2;
                                    sdkRule = sdkRule_EventLog;
                                    omegaOidFolder = guidWindowsEventLogRuleTemplates;
                                }
                                else if (ruleType == guidWindowsCompliance)
                                {
                                    // Only rows accepted as compliance rules reach this branch, so
                                    // the WCP_ prefix is already part of rname2.
                                    var sdkRule_WinCompliance= new OmegaSDKRuleWindowsComplianceTable();
                                    sdkRule_WinCompliance.uuid = Guid.NewGuid();
                                    sdkRule_WinCompliance.name = rname2;
                                    sdkRule = sdkRule_WinCompliance;
                                    omegaOidFolder = guidWindowsComplianceRuleTemplates;
                                }
                                else if (ruleType == guidWindowsFileLog)
                                {
                                    var sdkRule_FileLog = new OmegaSDKRuleWindowsFileLogTable();
                                    sdkRule_FileLog.uuid = Guid.NewGuid();
                                    sdkRule_FileLog.name = rname2;
                                    sdkRule = sdkRule_FileLog;
                                    omegaOidFolder = guidWindowsFileLogRuleTemplates;
                                }
                                else if (ruleType == guidUnixFileLog)
                                {
                                    var sdkRule_LinuxUnixFileLog = new OmegaSDKRuleLINUXUnixFileLogTable();
                                    sdkRule_LinuxUnixFileLog.uuid = Guid.NewGuid();
                                    sdkRule_LinuxUnixFileLog.name = rname2;
                                    sdkRule = sdkRule_LinuxUnixFileLog;
                                    omegaOidFolder = guidUnixFileLogRuleTemplates;
                                }
                                else if (ruleType == guidSyslog)
                                {
                                    var sdkRule_Syslog = new OmegaSDKRuleSYSLOGTable();
                                    sdkRule_Syslog.uuid = Guid.NewGuid();
                                    sdkRule_Syslog.name = rname2;
                                    sdkRule = sdkRule_Syslog;
                                    omegaOidFolder = guidSyslogRuleTemplates;
                                }
                                else if (ruleType == guidVMwareEvent)
                                {
                                    var sdkRule_VMEvent = new OmegaSDKRuleVMwareEventTable();
                                    sdkRule_VMEvent.uuid = Guid.NewGuid();
                                    sdkRule_VMEvent.name = rname2;
                                    sdkRule = sdkRule_VMEvent;
                                    omegaOidFolder = guidVMwareEventRuleTemplates;
                                }
                                else if (ruleType == guidVMwareLog)
                                {
                                    var sdkRule_VMLog = new OmegaSDKRuleVMwareLogTable();
                                    sdkRule_VMLog.uuid = Guid.NewGuid();
                                    sdkRule_VMLog.name = rname2;
                                    sdkRule = sdkRule_VMLog;
                                    omegaOidFolder = guidVMwareLogRuleTemplates;
                                }
                                else if (ruleType == guidJSON)
                                {
                                    // guidJSON rows are stored as OmegaSDKRulePSTable records.
                                    // Their contents come entirely from ImportATEx.ImportPS in the
                                    // fill step.
                                    var sdkRule_PowerShell = new OmegaSDKRulePSTable();
                                    sdkRule_PowerShell.uuid = Guid.NewGuid();
                                    sdkRule_PowerShell.name = rname2;
                                    sdkRule = sdkRule_PowerShell;
                                    omegaOidFolder = guidJSONRuleTemplates;
                                }
                                else
                                {
                                    // NEVER HAPPEN
                                    log.ErrorFormat("Unknown Argent for Compliance Rule Type ({0})", ruleType);
                                    // A type that matches none of the branches is logged and
                                    // skipped without changing any counter or countImported. No
                                    // record is added and no gso entry is written.
                                    continue;
                                }
                            }
                            else
                            {
                                // For an existing rule the stored record must be of the class this
                                // type would create. Otherwise the name belongs to a different
                                // kind of rule, and the target is skipped with a log line only,
                                // leaving the stored record unchanged and no counter raised.
                                if (ruleType == guidNetworkShare || ruleType == guidNetworkShareGroup 
                                    || ruleType == guidNetworkShareFilter || ruleType == guidNetworkShareExceptionList)
                                {
                                    if (!(sdkRule is OmegaSDKRuleWindowsNetworkShareTable))
                                    {
                                        log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", rname2);
                                        continue;
                                    }
                                    // Only the folder is set for an existing record. It keeps its
                                    // stored uuid, and its fields are refilled in the fill step
                                    // below.
                                    omegaOidFolder = guidNetworkShareRuleTemplates;
                                }
                                else if (ruleType == guidWindowsEventLog)
                                {
                                    if (!(sdkRule is OmegaSDKRuleWindowsEventLogTable))
                                    {
                                        log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", rname2);
                                        continue;
                                    }
                                    // An existing event-log record matches both native event-log
                                    // rows and compliance rows reclassified as event-log rules,
                                    // since both now carry the same ruleType.
                                    omegaOidFolder = guidWindowsEventLogRuleTemplates;
                                }
                                else if (ruleType == guidWindowsCompliance)
                                {
                                    if (!(sdkRule is OmegaSDKRuleWindowsComplianceTable))
                                    {
                                        log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", rname2);
                                        continue;
                                    }
                                    omegaOidFolder = guidWindowsComplianceRuleTemplates;
                                }
                                else if (ruleType == guidWindowsFileLog)
                                {
                                    if (!(sdkRule is OmegaSDKRuleWindowsFileLogTable))
                                    {
                                        log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", rname2);
                                        continue;
                                    }
                                    omegaOidFolder = guidWindowsFileLogRuleTemplates;
                                }
                                else if (ruleType == guidUnixFileLog)
                                {
                                    if (!(sdkRule is OmegaSDKRuleLINUXUnixFileLogTable))
                                    {
                                        log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", rname2);
                                        continue;
                                    }
                                    omegaOidFolder = guidUnixFileLogRuleTemplates;
                                }
                                else if (ruleType == guidSyslog)
                                {
                                    if (!(sdkRule is OmegaSDKRuleSYSLOGTable))
                                    {
                                        log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", rname2);
                                        continue;
                                    }
                                    omegaOidFolder = guidSyslogRuleTemplates;
                                }
                                else if (ruleType == guidVMwareEvent)
                                {
                                    if (!(sdkRule is OmegaSDKRuleVMwareEventTable))
                                    {
                                        log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", rname2);
                                        continue;
                                    }
                                    omegaOidFolder = guidVMwareEventRuleTemplates;
                                }
                                else if (ruleType == guidVMwareLog)
                                {
                                    if (!(sdkRule is OmegaSDKRuleVMwareLogTable))
                                    {
                                        log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", rname2);
                                        continue;
                                    }
                                    omegaOidFolder = guidVMwareLogRuleTemplates;
                                }
                                else if (ruleType == guidJSON)
                                {
                                    if (!(sdkRule is OmegaSDKRulePSTable))
                                    {
                                        log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", rname2);
                                        continue;
                                    }
                                    omegaOidFolder = guidJSONRuleTemplates;
                                }
                                else
                                {
                                    // NEVER HAPPEN
                                    log.ErrorFormat("Unknown Argent for Compliance Rule Type ({0})", ruleType);
                                    // This mirrors the branch above for unknown types: the target
                                    // is dropped after a log line, with no counter change.
                                    continue;
                                }
                            }

                            // 2018.3.7: GET AT-FOLDER INFO BEFORE WE OVERWRITE EXISTING RULE NAME 
                            string topFolderName = GetATFolderName(ruleType, ref dictRuleType);

                            // isAdvancedLogic collects a hint from the fill step. It becomes true
                            // when an OR line or an advanced filter is found, and its only effect
                            // is a warning after the record is prepared; it changes nothing that
                            // is stored.
                            bool isAdvancedLogic = false;
                            {
                                // FillRuleBaseInfo receives the record and omegaOidFolder and runs
                                // before the type-specific fill, for new and existing records
                                // alike. It sits outside the inner try, so an exception from it
                                // reaches the outer catch and ends the whole import.
                                rCache.FillRuleBaseInfo(sdkRule, omegaOidFolder);


                                // An exception in the type-specific fill marks only this target as
                                // failed. bku.failed and countImported rise, the context is reset,
                                // and the record is neither checksummed, added, saved nor listed
                                // in bku.gso.
                                try
                                {
                                    // A plain share rule expects exactly seven tab-separated
                                    // fields in RULE_DEF_1. Any other count, or an empty column,
                                    // leaves every share field except share_test_type unset by
                                    // this block.
                                    if (ruleType == guidNetworkShare)
                                    {
                                        var recOut = sdkRule as OmegaSDKRuleWindowsNetworkShareTable;
                                        recOut.share_test_type = 0;     // WindowsShareTestTypeNetworkShareNames
                                        string ru1 = rCache.dictCol2Val.GetStringValue("RULE_DEF_1");
                                        if (string.IsNullOrEmpty(ru1) == false)
                                        {
                                            string[] arrayRU = Array.ConvertAll(ru1.Split(new char[] { '\t' }), p => p.Trim()).ToArray();
                                            if (arrayRU.Length == 7) // v2
                                            {
                                                // Field 0 is the share name. Fields 1 and 2 together
                                                // choose share_compare, and fields 3 to 6 are
                                                // independent flags.
                                                recOut.share_name = arrayRU.GetStringValue(0);

                                                // share_compare comes from field 1 as a disk-share
                                                // flag and field 2 as a second flag. A disk share
                                                // gives enabled_disk_share when field 2 is positive
                                                // and not_enabled_disk_share otherwise. A non-disk
                                                // share gives accessible or not_accessible the same
                                                // way. A null field counts as 0 through the ?? 0
                                                // fallback.
                                                bool check_for_access = (arrayRU.GetIntValue(2) ?? 0) > 0; //  "ShareIsDisabled",
                                                bool isDiskShare = (arrayRU.GetIntValue(1) ?? 0) > 0; // DiskShareType;
                                                if (isDiskShare == true)
                                                    recOut.share_compare = check_for_access ? (int)WindowsShareCompare.enabled_disk_share : (int)WindowsShareCompare.not_enabled_disk_share;
                                                else
                                                    recOut.share_compare = check_for_access ? (int)WindowsShareCompare.accessible : (int)WindowsShareCompare.not_accessible;

                                                // Each of fields 3 to 6 turns its test on when its
                                                // value is above 0. A null field or 0 turns the test
                                                // off, so an updated rule loses tests its row no
                                                // longer sets.
                                                recOut.test_new_share = (arrayRU.GetIntValue(3) ?? 0) > 0; // NewShareAddedWithinTestPeriod;
                                                recOut.test_delete_share = (arrayRU.GetIntValue(4) ?? 0) > 0; // NewShareDeletedWithinTestPeriod;
                                                recOut.test_share_perm_changes = (arrayRU.GetIntValue(5) ?? 0) > 0; // ShareACLRulesChangedWithinTestPeriod;
                                                recOut.test_share_other_changes = (arrayRU.GetIntValue(6) ?? 0) > 0; // ShareCharctersOthersChangedWithinTestPeriod  
                                            }
                                        }
                                    }
                                    else if (ruleType == guidNetworkShareGroup)
                                    {
                                        // Group rules expect six fields in RULE_DEF_1. They use
                                        // the same share_compare rule on fields 1 and 2, then two
                                        // flags in fields 3 and 4 and a numeric check_perm_objects
                                        // in field 5, which is 0 when field 5 is null.
                                        var recOut = sdkRule as OmegaSDKRuleWindowsNetworkShareTable;
                                        recOut.share_test_type = 1;     // WindowsShareTestTypeNetworkShareGroups
                                        string ru1 = rCache.dictCol2Val.GetStringValue("RULE_DEF_1");
                                        if (string.IsNullOrEmpty(ru1) == false)
                                        {
                                            string[] arrayRU1 = Array.ConvertAll(ru1.Split(new char[] { '\t' }), p => p.Trim()).ToArray();
                                            if (arrayRU1.Length == 6) // v2
                                            {
                                                recOut.share_name = arrayRU1.GetStringValue(0);

                                                bool check_for_access = (arrayRU1.GetIntValue(2) ?? 0) > 0; //  "ShareIsDisabled",
                                                bool isDiskShare = (arrayRU1.GetIntValue(1) ?? 0) > 0; // DiskShareType;
                                                if (isDiskShare == true)
                                                    recOut.share_compare = check_for_access ? (int)WindowsShareCompare.enabled_disk_share : (int)WindowsShareCompare.not_enabled_disk_share;
                                                else
                                                    recOut.share_compare = check_for_access ? (int)WindowsShareCompare.accessible : (int)WindowsShareCompare.not_accessible;

                                                recOut.ignore_admin_shares = (arrayRU1.GetIntValue(3) ?? 0) > 0; // "RemovedDefaultShares(C$, ADMIN$)",
                                                recOut.fire_individual = (arrayRU1.GetIntValue(4) ?? 0) > 0; // "TriggerIndividualEventForShare",
                                                recOut.check_perm_objects = (int)(arrayRU1.GetIntValue(5) ?? 0); // "CredentialToCheckPerms"
                                            }
                                        }

                                        // RULE_DEF_2 holds tab-separated entries, each a user
                                        // followed by three flags joined by the U+0001 character.
                                        // Entries that do not split into exactly four parts are
                                        // ignored. Example: userA with flags 1,0,1 and userB with
                                        // flags 1,1,0 give read "userA,userB", write "userB" and
                                        // execute "userA".
                                        string ru2 = rCache.dictCol2Val.GetStringValue("RULE_DEF_2");
                                        if (string.IsNullOrEmpty(ru2) == false)
                                        {
                                            List<string> readPermissions = new List<string>();
                                            List<string> writePermissions = new List<string>();
                                            List<string> executePermissions = new List<string>();

                                            string[] arrayRU2 = Array.ConvertAll(ru2.Split(new char[] { '\t' }), p => p.Trim()).ToArray();
                                            foreach (string str in arrayRU2)
                                            {
                                                // Every part is trimmed after the U+0001 split, so
                                                // spaces around a user name or flag do not stop the
                                                // four-part test from matching.
                                                string[] arrayPerm = Array.ConvertAll(str.Split(new char[] { '\u0001' }), p => p.Trim()).ToArray();
                                                if (arrayPerm.Length == 4) // v3
                                                {
                                                    string user = arrayPerm.GetStringValue(0);

                                                    if ((arrayPerm.GetIntValue(1) ?? 0) > 0)
                                                        readPermissions.Add(user);
                                                    if ((arrayPerm.GetIntValue(2) ?? 0) > 0)
                                                        writePermissions.Add(user);
                                                    if ((arrayPerm.GetIntValue(3) ?? 0) > 0)
                                                        executePermissions.Add(user);
                                                }
                                            }

                                            // Each permission list is de-duplicated
                                            // case-sensitively and sorted before joining. An empty
                                            // list leaves its field unassigned, so an overwritten
                                            // rule keeps its stored value for that permission.
                                            if (readPermissions.Count > 0)
                                            {
                                                readPermissions = readPermissions.Distinct().ToList();
                                                readPermissions.Sort();
                                                recOut.test_read_perm = string.Join(",", readPermissions);
                                            }

                                            if (writePermissions.Count > 0)
                                            {
                                                writePermissions = writePermissions.Distinct().ToList();
                                                writePermissions.Sort();
                                                recOut.test_write_perm = string.Join(",", writePermissions);
                                            }

                                            if (executePermissions.Count > 0)
                                            {
                                                executePermissions = executePermissions.Distinct().ToList();
                                                executePermissions.Sort();
                                                recOut.test_execute_perm = string.Join(",", executePermissions);
                                            }
                                        }
                                    }
                                    else if (ruleType == guidNetworkShareFilter)
                                    {
                                        // Filter rules expect five fields in RULE_DEF_1, with the
                                        // same layout as group rules up to field 4. They have no
                                        // check_perm_objects and no RULE_DEF_2.
                                        var recOut = sdkRule as OmegaSDKRuleWindowsNetworkShareTable;
                                        recOut.share_test_type = 2;     // WindowsShareTestTypeByFilterTestType
                                        string ru1 = rCache.dictCol2Val.GetStringValue("RULE_DEF_1");
                                        if (string.IsNullOrEmpty(ru1) == false)
                                        {
                                            string[] arrayRU1 = Array.ConvertAll(ru1.Split(new char[] { '\t' }), p => p.Trim()).ToArray();
                                            if (arrayRU1.Length == 5) // v3
                                            {
                                                recOut.share_name = arrayRU1.GetStringValue(0);

                                                bool check_for_access = (arrayRU1.GetIntValue(2) ?? 0) > 0; //  "ShareIsDisabled",
                                                bool isDiskShare = (arrayRU1.GetIntValue(1) ?? 0) > 0; // DiskShareType;
                                                if (isDiskShare == true)
                                                    recOut.share_compare = check_for_access ? (int)WindowsShareCompare.enabled_disk_share : (int)WindowsShareCompare.not_enabled_disk_share;
                                                else
                                                    recOut.share_compare = check_for_access ? (int)WindowsShareCompare.accessible : (int)WindowsShareCompare.not_accessible;

                                                recOut.ignore_admin_shares = (arrayRU1.GetIntValue(3) ?? 0) > 0; // "RemovedDefaultShares(C$, ADMIN$)",
                                                recOut.fire_individual = (arrayRU1.GetIntValue(4) ?? 0) > 0; // "TriggerIndividualEventForShare",
                                            }
                                        }
                                    }
                                    else if (ruleType == guidNetworkShareExceptionList)
                                    {
                                        // Exception-list rules expect six fields. Field 5 goes
                                        // into fina after the same share_compare and flag
                                        // handling, and RULE_DEF_2 is read separately below.
                                        var recOut = sdkRule as OmegaSDKRuleWindowsNetworkShareTable;
                                        recOut.share_test_type = 3;     // WindowsShareTestTypeByExceptionTestType
                                        string ru1 = rCache.dictCol2Val.GetStringValue("RULE_DEF_1");
                                        if (string.IsNullOrEmpty(ru1) == false)
                                        {
                                            string[] arrayRU1 = Array.ConvertAll(ru1.Split(new char[] { '\t' }), p => p.Trim()).ToArray();
                                            if (arrayRU1.Length == 6) // v2
                                            {
                                                recOut.share_name = arrayRU1.GetStringValue(0);

                                                bool check_for_access = (arrayRU1.GetIntValue(2) ?? 0) > 0; //  "ShareIsDisabled",
                                                bool isDiskShare = (arrayRU1.GetIntValue(1) ?? 0) > 0; // DiskShareType;
                                                if (isDiskShare == true)
                                                    recOut.share_compare = check_for_access ? (int)WindowsShareCompare.enabled_disk_share : (int)WindowsShareCompare.not_enabled_disk_share;
                                                else
                                                    recOut.share_compare = check_for_access ? (int)WindowsShareCompare.accessible : (int)WindowsShareCompare.not_accessible;

                                                recOut.ignore_admin_shares = (arrayRU1.GetIntValue(3) ?? 0) > 0; //  "RemovedDefaultShares(C$, ADMIN$)",
                                                recOut.fire_individual = (arrayRU1.GetIntValue(4) ?? 0) > 0; //  "TriggerIndividualEventForShare",
                                                recOut.fina = (arrayRU1.GetIntValue(5) ?? 0) > 0; //  "FailIfNoArgentAccess",
                                            }
                                        }

                                        string ru2 = rCache.dictCol2Val.GetStringValue("RULE_DEF_2");
                                        if (string.IsNullOrEmpty(ru2) == false)
                                        {
                                            // RULE_DEF_2 is here a plain tab-separated list,
                                            // trimmed, de-duplicated, sorted and joined with
                                            // commas. For example, B, A and B separated by tabs
                                            // are stored as "A,B".
                                            List<string> arrayRU2 = Array.ConvertAll(ru2.Split(new char[] { '\t' }), p => p.Trim()).ToList().Distinct().ToList();
                                            arrayRU2.Sort();
                                            recOut.test_share_status = string.Join(",", arrayRU2);
                                        }
                                    }
                                    else if (ruleType == guidWindowsCompliance)
                                    {
                                        // Compliance rules read RULE_DEF_1 by fixed positions
                                        // without checking the field count. If RULE_DEF_1 is
                                        // empty, none of the level, age or fina fields are
                                        // touched.
                                        var recOut = sdkRule as OmegaSDKRuleWindowsComplianceTable;
                                        string ru1 = rCache.dictCol2Val.GetStringValue("RULE_DEF_1");
                                        if (string.IsNullOrEmpty(ru1) == false)
                                        {
                                            string[] arrayRU1 = Array.ConvertAll(ru1.Split(new char[] { '\t' }), p => p.Trim()).ToArray();
                                            List<string> levelTypes = new List<string>();
                                            // Fields 0 to 3 are flags, and field 4 is a bit mask
                                            // tested against EventLogEntryType.Error and
                                            // EventLogEntryType.Critical. A positive field 1 adds
                                            // "Audit Failure", which sets archive_audit_failure to
                                            // true. Nothing here sets it to false, so an
                                            // overwritten rule keeps a stored true.
                                            if ((arrayRU1.GetIntValue(0) ?? 0) > 0)
                                                levelTypes.Add("Audit Success");
                                            if ((arrayRU1.GetIntValue(1) ?? 0) > 0)
                                                levelTypes.Add("Audit Failure");
                                            if ((arrayRU1.GetIntValue(2) ?? 0) > 0)
                                                levelTypes.Add("Informational");
                                            if ((arrayRU1.GetIntValue(3) ?? 0) > 0)
                                                levelTypes.Add("Warning");
                                            int xxx = arrayRU1.GetIntValue(4) ?? 0;
                                            if ((xxx & (int)EventLogEntryType.Error) != 0)
                                                levelTypes.Add("Error");
                                            if ((xxx & (int)EventLogEntryType.Critical) != 0)
                                                levelTypes.Add("Critical");
                                            if (levelTypes.IndexOf("Audit Failure") >= 0)
                                                recOut.archive_audit_failure = true;

                                            {
                                                // Fields 11, 12 and 13 are hours, minutes and days.
                                                // They are summed into minutes and stored in the
                                                // largest unit that divides evenly. Examples: 0,0,2
                                                // gives 2880 minutes, stored as 2 days; 3,0,0 gives
                                                // 180, stored as 3 hours; 1,30,0 gives 90 minutes;
                                                // all zero gives 0 days.
                                                int iDaysToIgnore = (arrayRU1.GetIntValue(11) ?? 0) * 60;
                                                iDaysToIgnore += (arrayRU1.GetIntValue(12) ?? 0);
                                                int iDays = iDaysToIgnore + (arrayRU1.GetIntValue(13) ?? 0) * 60 * 24;
                                                // The day test comes first because every whole
                                                // number of days is also a whole number of hours,
                                                // and reversing the two tests would store 2880
                                                // minutes as 48 hours.
                                                if (iDays % (60 * 24) == 0)
                                                {
                                                    recOut.ignore_past = iDays / (60 * 24);
                                                    recOut.past_unit = (int)PastTimeUnit.day;
                                                }
                                                else if (iDays % (60) == 0)
                                                {
                                                    recOut.ignore_past = iDays / 60;
                                                    recOut.past_unit = (int)PastTimeUnit.hour;
                                                }
                                                else
                                                {
                                                    recOut.ignore_past = iDays;
                                                    recOut.past_unit = (int)PastTimeUnit.minute;
                                                }
                                            }

                                            // Field 20 is read directly and is not part of the age
                                            // calculation above.
                                            recOut.fina = (arrayRU1.GetIntValue(20) ?? 0) > 0;
                                        }

                                        // These keywords follow the RULE_DEF_4 line grammar
                                        // described in the comment further down: Event, a
                                        // comparison, String and a value, then From Event Fields:
                                        // and a list of field names.
                                        const string STR_Event = "Event";
                                        const string STR_From = "From";
                                        const string STR_String = "String";
                                        const string STR_Text = "Text";
                                        const string STR_Fields = "Fields:";
                                        const string STR_Category = "Category";
                                        const string STR_Source = "Source";
                                        const string STR_User = "User";
                                        const string STR_UserData = "UserData";
                                        const string STR_OR = "OR";

                                        string ru4 = rCache.dictCol2Val.GetStringValue("RULE_DEF_4");

                                        // All archive_event fields are cleared before parsing. An
                                        // overwritten rule therefore keeps no conditions from its
                                        // stored definition, and the comma-append below starts
                                        // from an empty value. An empty RULE_DEF_4 leaves them
                                        // cleared.
                                        recOut.archive_event_id = string.Empty;
                                        recOut.archive_event_category = string.Empty;
                                        recOut.archive_event_source = string.Empty;
                                        recOut.archive_event_user = string.Empty;
                                        recOut.archive_event_message = string.Empty;
                                        recOut.archive_event_category_if_condition = null;
                                        recOut.archive_event_source_if_condition = null;
                                        recOut.archive_event_user_if_condition = null;
                                        recOut.archive_event_message_if_condition = null;
                                        if (string.IsNullOrEmpty(ru4) == false)
                                        {
                              
                                            // Each line of RULE_DEF_4 is parsed on its own. A line
                                            // that does not start with the Event keyword adds
                                            // nothing apart from the OR check.
                                            var arrayRU4 = ru4.ParseStringByNewLine();
                                            foreach (var strRU4 in arrayRU4)
                                            {
                                                // A line that is exactly OR, ignoring case, only
                                                // sets isAdvancedLogic. Its position between
                                                // conditions is not recorded, and the conditions
                                                // from all lines are merged into the same fields.
                                                if (string.Compare(strRU4, STR_OR, true) == 0)
                                                    isAdvancedLogic = true;

                                                // A fresh ATStringTokens is created per line, so a
                                                // line that is abandoned halfway cannot affect how
                                                // the next line is read.
                                                var lexer = new ATStringTokens(strRU4);
                                                // LINE FORMAT 1
                                                // LINE Text:  [Event] [Greater Than/Less Than/Equal To/Not Equal To/Begin With/End With/Contain] [Value] From [Event] [Text] [Fields: Time Generated/Category/Source/Specific User/Detailed Text/Any Data] ... [Fields: Time Generated/Category/Source/Specific User/Detailed Text/Any Data] 
                                                // LINE Sample: WINDOWS EVENT ALERT ON EVENT-22, SERVER <EVENTFROMSERVER>, RULE <RULENAME> Event Text Greater Than "AND" From Event Text Fields: Category Source
                                                if (lexer.IsNextToken(STR_Event) == true)
                                                {
                                                    PelvatraOmegaCommon.ATTokenCompare type = default(PelvatraOmegaCommon.ATTokenCompare);
                                                    // GetNextToken reads the comparison into type. A
                                                    // failed read or the value -1 abandons the line.
                                                    // Because continue sits inside the foreach, it moves
                                                    // straight on to the next line.
                                                    if (lexer.GetNextToken(ref type) == false)
                                                        continue;
                                                    if ((int)type == -1)
                                                        continue;

                                                    string token = null;
                                                    string value;
                                                    // Begin-with and end-with comparisons carry no
                                                    // String operand, so value becomes empty. Every
                                                    // other comparison needs the String keyword and a
                                                    // value token, or the line is dropped. Inside this
                                                    // switch, continue skips to the next line rather
                                                    // than only leaving the switch.
                                                    switch (type)
                                                    {
                                                        case ATTokenCompare.ATCMP_BEGIN_WITH:
                                                        case ATTokenCompare.ATCMP_END_WITH:
                                                            value = string.Empty;
                                                            break;
                                                        default:
                                                            if(lexer.IsNextToken(STR_String) == false)
                                                                continue;
                                                            if(lexer.GetNextToken(ref token) == false)
                                                                continue;
                                                            value = token;
                                                            break;
                                                    }

                                                    List<EventSegmentType> eventTestSegment = new List<EventSegmentType>();
                                                    // From, Event and Fields: must follow in that order.
                                                    // A missing keyword drops the line before any
                                                    // archive field is written.
                                                    if(lexer.IsNextToken(STR_From)== false)
                                                        continue;
                                                    if(lexer.IsNextToken(STR_Event) == false)
                                                        continue;
                                                    if(lexer.IsNextToken(STR_Fields) == false)
                                                        continue;

                                                    // Field names are read until a token is not a known
                                                    // field. The lexer index is then rewound to that
                                                    // token so ParseOtherTextOptions sees it. Example:
                                                    // "Fields: Category Source" followed by another
                                                    // token yields Category and Source, and the extra
                                                    // token is left for the options parser.
                                                    for (; ; )
                                                    {
                                                        int pos = lexer.index;
                                                        // Reaching the end of the line also ends the field
                                                        // list normally. A line with no field names after
                                                        // Fields: yields an empty list and sets nothing.
                                                        if (lexer.GetNextToken(ref token) == false)
                                                            break;
                                                        var testSegment = EventSegmentType.NoEventSegment;
                                                        if (string.Compare(token, STR_Source, true) == 0)
                                                            testSegment = EventSegmentType.EventSegmentSource;
                                                        else if (string.Compare(token, STR_Category, true) == 0)
                                                            testSegment = EventSegmentType.EventSegmentCategory;
                                                        else if (string.Compare(token, STR_Text, true) == 0)
                                                            testSegment = EventSegmentType.EventSegmentText;
                                                        else if (string.Compare(token, STR_User, true) == 0)
                                                            testSegment = EventSegmentType.EventSegmentUser;
                                                        else if (token.StartsWith(STR_UserData + "(") == true && token.EndsWith(")"))
                                                        {
                                                            testSegment = EventSegmentType.EventSegmentUserData;
                                                            // For UserData(n), int.Parse reads the n between the
                                                            // parentheses. A non-numeric n throws
                                                            // FormatException, which the catch around the fill
                                                            // turns into a failed target.
                                                            var useData = int.Parse(token.Substring(STR_UserData.Length + 1, token.Length - (STR_UserData.Length + 1) - 1));
                                                        }
                                                        else
                                                        {
                                                            // Restoring index is what makes the option words
                                                            // after the field list reachable. Without it the
                                                            // first option token would already be consumed.
                                                            lexer.index = pos;
                                                            break;
                                                        }
                                                        // Only recognised fields are added, so
                                                        // NoEventSegment never enters the list even though
                                                        // it is the starting value.
                                                        eventTestSegment.Add(testSegment);
                                                    }

                                                    // ParseOtherTextOptions consumes the rest of the
                                                    // line and returns three flags. They apply alike to
                                                    // every field named on this line.
                                                    ParseOtherTextOptions(lexer, out bool ignoreCase, out bool useWord, out bool notCase);

                                                    // The same value and comparison are applied to each
                                                    // listed field. Repeated lines for one field append
                                                    // their values with commas, so Category "A" then
                                                    // Category "B" gives "A,B". match_case, whole_word
                                                    // and the condition take the last line's settings.
                                                    foreach (var input in eventTestSegment)
                                                    {
                                                        switch (input)
                                                        {
                                                            case EventSegmentType.EventSegmentCategory:
                                                                if (string.IsNullOrEmpty(recOut.archive_event_category))
                                                                    recOut.archive_event_category = value;
                                                                else
                                                                    recOut.archive_event_category += "," + value;
                                                                recOut.archive_event_category_match_case = ignoreCase;
                                                                recOut.archive_event_category_match_whole_word = useWord;
                                                                // Comparisons map to condition codes: greater-than
                                                                // 2, less-than 3, equal 0, not-equal 1, begin-with 6
                                                                // and end-with 7. With notCase, greater-than and
                                                                // equal give 4, and less-than and not-equal give 5.
                                                                // Any other comparison leaves the earlier condition,
                                                                // null after the reset above.
                                                                switch (type)
                                                                {
                                                                    case ATTokenCompare.ATCMP_GREATER_THAN:
                                                                        recOut.archive_event_category_if_condition = notCase ? 4 : 2; break;
                                                                    case ATTokenCompare.ATCMP_LESS_THAN:
                                                                        recOut.archive_event_category_if_condition = notCase ? 5 : 3; break;
                                                                    case ATTokenCompare.ATCMP_EQUAL_TO:
                                                                        recOut.archive_event_category_if_condition = notCase ? 4 : 0; break;
                                                                    case ATTokenCompare.ATCMP_NOT_EQUAL_TO:
                                                                        recOut.archive_event_category_if_condition = notCase ? 5 : 1; break;
                                                                    case ATTokenCompare.ATCMP_BEGIN_WITH:
                                                                        recOut.archive_event_category_if_condition = 6; break;
                                                                    case ATTokenCompare.ATCMP_END_WITH:
                                                                        recOut.archive_event_category_if_condition = 7; break;
                                                                }
                                                                break;
                                                            // Source, user and text follow the category pattern
                                                            // exactly, each writing its own value, match flags
                                                            // and condition fields with the same code mapping.
                                                            case EventSegmentType.EventSegmentSource:
                                                                if (string.IsNullOrEmpty(recOut.archive_event_source))
                                                                    recOut.archive_event_source = value;
                                                                else
                                                                    recOut.archive_event_source += "," + value;
                                                                recOut.archive_event_source_match_case = ignoreCase;
                                                                recOut.archive_event_source_match_whole_word = useWord;
                                                                switch (type)
                                                                {
                                                                    case ATTokenCompare.ATCMP_GREATER_THAN:
                                                                        recOut.archive_event_source_if_condition = notCase ? 4 : 2; break;
                                                                    case ATTokenCompare.ATCMP_LESS_THAN:
                                                                        recOut.archive_event_source_if_condition = notCase ? 5 : 3; break;
                                                                    case ATTokenCompare.ATCMP_EQUAL_TO:
                                                                        recOut.archive_event_source_if_condition = notCase ? 4 : 0; break;
                                                                    case ATTokenCompare.ATCMP_NOT_EQUAL_TO:
                                                                        recOut.archive_event_source_if_condition = notCase ? 5 : 1; break;
                                                                    case ATTokenCompare.ATCMP_BEGIN_WITH:
                                                                        recOut.archive_event_source_if_condition = 6; break;
                                                                    case ATTokenCompare.ATCMP_END_WITH:
                                                                        recOut.archive_event_source_if_condition = 7; break;
                                                                }
                                                                break;
                                                            case EventSegmentType.EventSegmentUser:
                                                                if (string.IsNullOrEmpty(recOut.archive_event_user))
                                                                    recOut.archive_event_user = value;
                                                                else
                                                                    recOut.archive_event_user += "," + value;
                                                                recOut.archive_event_user_match_case = ignoreCase;
                                                                recOut.archive_event_user_match_whole_word = useWord;
                                                                switch (type)
                                                                {
                                                                    case ATTokenCompare.ATCMP_GREATER_THAN:
                                                                        recOut.archive_event_user_if_condition = notCase ? 4 : 2; break;
                                                                    case ATTokenCompare.ATCMP_LESS_THAN:
                                                                        recOut.archive_event_user_if_condition = notCase ? 5 : 3; break;
                                                                    case ATTokenCompare.ATCMP_EQUAL_TO:
                                                                        recOut.archive_event_user_if_condition = notCase ? 4 : 0; break;
                                                                    case ATTokenCompare.ATCMP_NOT_EQUAL_TO:
                                                                        recOut.archive_event_user_if_condition = notCase ? 5 : 1; break;
                                                                    case ATTokenCompare.ATCMP_BEGIN_WITH:
                                                                        recOut.archive_event_user_if_condition = 6; break;
                                                                    case ATTokenCompare.ATCMP_END_WITH:
                                                                        recOut.archive_event_user_if_condition = 7; break;
                                                                }
                                                                break;
                                                            case EventSegmentType.EventSegmentText:
                                                                if (string.IsNullOrEmpty(recOut.archive_event_message))
                                                                    recOut.archive_event_message = value;
                                                                else
                                                                    recOut.archive_event_message += "," + value;
                                                                recOut.archive_event_message_match_case = ignoreCase;
                                                                recOut.archive_event_message_match_whole_word = useWord;
                                                                switch (type)
                                                                {
                                                                    case ATTokenCompare.ATCMP_GREATER_THAN:
                                                                        recOut.archive_event_message_if_condition = notCase ? 4 : 2;
                                                                        break;
                                                                    case ATTokenCompare.ATCMP_LESS_THAN:
                                                                        recOut.archive_event_message_if_condition = notCase ? 5 : 3;
                                                                        break;
                                                                    case ATTokenCompare.ATCMP_EQUAL_TO:
                                                                        recOut.archive_event_message_if_condition = notCase ? 4 : 0;
                                                                        break;
                                                                    case ATTokenCompare.ATCMP_NOT_EQUAL_TO:
                                                                        recOut.archive_event_message_if_condition = notCase ? 5 : 1;
                                                                        break;
                                                                    case ATTokenCompare.ATCMP_BEGIN_WITH:
                                                                        recOut.archive_event_message_if_condition = 6;
                                                                        break;
                                                                    case ATTokenCompare.ATCMP_END_WITH:
                                                                        recOut.archive_event_message_if_condition = 7;
                                                                        break;
                                                                }
                                                                break;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        {
                                            // RULE_DEF_3 holds the archive settings and is read
                                            // whether or not RULE_DEF_4 was empty. If it is empty,
                                            // repository, method and use_data_xpath keep whatever
                                            // the record had.
                                            string ru3 = rCache.dictCol2Val.GetStringValue("RULE_DEF_3");
                                            if (string.IsNullOrEmpty(ru3) == false)
                                            {
                                                var arrayRU3 = Array.ConvertAll(ru3.Split(new char[] { '\t' }), p => p.Trim()).ToArray();
                                                // A positive field 0 means a repository is
                                                // configured. A null field compares false, which
                                                // takes the else branch and clears repository.
                                                bool isRepository = arrayRU3.GetIntValue(0) > 0;
                                                if (isRepository == true)
                                                {
                                                    string repositoryName = arrayRU3.GetStringValue(1);
                                                    string repositoryPath = arrayRU3.GetStringValue(2);

                                                    // The literal {default} in field 1 or 2 becomes null
                                                    // before GetRepositoryName is called, so that method
                                                    // sees only real names and paths.
                                                    if (repositoryName == "{default}")
                                                        repositoryName = null;
                                                    if (repositoryPath == "{default}")
                                                        repositoryPath = null;

                                                    recOut.repository = GetRepositoryName(repositoryName, repositoryPath);
                                                    // Only repositories that resolve to a name other
                                                    // than {default} are recorded in bku.repository. The
                                                    // key is the resolved name, and the value is the
                                                    // original name and path joined by a tab, with null
                                                    // written as empty. A name R1 with a default path
                                                    // stores "R1" followed by a tab.
                                                    if (recOut.repository != "{default}")
                                                    {
                                                        bku.repository[recOut.repository] = string.Format("{0}\t{1}", repositoryName ?? string.Empty, repositoryPath ?? string.Empty);
                                                    }
                                                }
                                                else
                                                {
                                                    recOut.repository = string.Empty;
                                                }
                                                // Field 6 maps 2 to method 3 and 3 to method 1. The
                                                // values 0 and 1, a null field and any other value
                                                // all give method 0.
                                                switch (arrayRU3.GetIntValue(6))
                                                {
                                                    case 0: // DoNotSaveEvents
                                                    case 1: // DoNotSaveInvalidEvents
                                                    default: 
                                                        recOut.method = 0; 
                                                        break;
                                                    case 2: // SaveAllEvents
                                                        recOut.method = 3;
                                                        break;
                                                    case 3:  // SaveInvalidEvents
                                                        recOut.method = 1;
                                                        break;
                                                }
                                                recOut.use_data_xpath = arrayRU3.GetStringValue(10);
                                            }
                                        }
                                    }
                                    else if (ruleType == guidWindowsEventLog)
                                    {
                                        // listEVTNames and listEVTTypes are indexed with the same
                                        // i as listRuleNames, so each split target receives its
                                        // own log name and include flag.
                                        string eventSourceName = listEVTNames[i];
                                        bool bINCLUDED = listEVTTypes[i];
                                        // ImportWindowsEventLogRule fills the record from the row
                                        // and the event-ID map. It also receives bku, and it can
                                        // set isAdvancedLogic through the ref parameter.
                                        ImportWindowsEventLogRule(sdkRule, rCache, eventSourceName, bINCLUDED, dictRule2EvtIDs, bku, ref isAdvancedLogic);
                                    }
                                    else if (ruleType == guidWindowsFileLog)
                                    {
                                        var recOut = sdkRule as OmegaSDKRuleWindowsFileLogTable;

                                        string ru1 = rCache.dictCol2Val.GetStringValue("RULE_DEF_1"); ;
                                        if (string.IsNullOrEmpty(ru1) == false)
                                        {
                                            var arrayRU1 = Array.ConvertAll(ru1.Split(new char[] { '\t' }), p => p.Trim()).ToArray();
                                            
                                            // Comparisons such as GetIntValue(0) > 0 are lifted
                                            // over int?, so a null field gives false rather than
                                            // an exception.
                                            recOut.log_path_is_regex = arrayRU1.GetIntValue(0) > 0;
                                            recOut.is_utc = arrayRU1.GetIntValue(1) > 0;
                                            recOut.scan_option = (int)(arrayRU1.GetIntValue(2) ?? 0);
                                            // A positive field 3 negates the hour bias in field 4.
                                            // Flag 1 with 5 stores -5, flag 0 with 5 stores 5, and
                                            // a null bias stays null either way.
                                            if ((arrayRU1.GetIntValue(3) ?? 0) > 0)
                                                recOut.dt_variable_hour_bias = arrayRU1.GetIntValue(4) == null ? (int?)null : arrayRU1.GetIntValue(4) * (-1);
                                            else
                                                recOut.dt_variable_hour_bias = arrayRU1.GetIntValue(4);

                                            {
                                                // This is the same hours, minutes and days
                                                // conversion as for compliance rules, here from
                                                // fields 5, 6 and 7. For example, 0,45,1 gives 1485
                                                // minutes, which is neither whole days nor whole
                                                // hours, so ignore_past is 1485 in minutes.
                                                int iDaysToIgnore = (arrayRU1.GetIntValue(5) ?? 0) * 60;
                                                iDaysToIgnore += (arrayRU1.GetIntValue(6) ?? 0);
                                                int iDays = iDaysToIgnore + (arrayRU1.GetIntValue(7) ?? 0) * 60 * 24;
                                                if (iDays % (60 * 24) == 0)
                                                {
                                                    recOut.ignore_past = iDays / (60 * 24);
                                                    recOut.past_unit = (int)PastTimeUnit.day;
                                                }
                                                else if (iDays % (60) == 0)
                                                {
                                                    recOut.ignore_past = iDays / 60;
                                                    recOut.past_unit = (int)PastTimeUnit.hour;
                                                }
                                                else
                                                {
                                                    recOut.ignore_past = iDays;
                                                    recOut.past_unit = (int)PastTimeUnit.minute;
                                                }
                                            }
                                            recOut.time_format = arrayRU1.GetStringValue(8);
                                            recOut.log_path = arrayRU1.GetStringValue(9);
                                            recOut.alert_if_no_event = arrayRU1.GetIntValue(10) > 0;
                                            recOut.alert_if_more_than = arrayRU1.GetIntValue(11);
                                            // Field 12 only chooses between {default} and no
                                            // repository; the stored repository location is not
                                            // carried over. The resulting value decides below
                                            // whether RULE_DEF_4 archive filters are applied.
                                            recOut.repository = arrayRU1.GetIntValue(12) > 0 ? "{default}" /* Just set the default since we don"t save the location in migration */ : string.Empty;
                                            recOut.save_archive_only = arrayRU1.GetIntValue(15) > 0;
                                            recOut.dt_variable_use_yesterday = arrayRU1.GetIntValue(21) > 0;
                                            // read_last_mb and the alert count keep int? values,
                                            // so a null field stores null rather than 0.
                                            recOut.read_last_mb = arrayRU1.GetIntValue(22);

                                            // Field 23 values 1, 2 and 3 set event_format. Any
                                            // other value, including null, leaves event_format as
                                            // it was.
                                            switch (arrayRU1.GetIntValue(23))
                                            {
                                                case 1: recOut.event_format = (int)CSVEventFormatType.WithoutHeader; break;
                                                case 2: recOut.event_format = (int)CSVEventFormatType.WithHeader; break;
                                                case 3: recOut.event_format = (int)CSVEventFormatType.AutoCheck; break;
                                            }

                                            recOut.include_lines_before = arrayRU1.GetIntValue(24);
                                            recOut.include_lines_after = arrayRU1.GetIntValue(25);
                                        }

                                        // RULE_DEF_2 holds the alert filter and, after the first
                                        // U+0001, the correction filter. "X", U+0001, "Y" gives
                                        // alert "X" and correction "Y". Without the character the
                                        // whole text is the alert part. A null RULE_DEF_2 makes
                                        // the lifted pos2 >= 0 false, so both parts end up null or
                                        // empty.
                                        string ru2 = rCache.dictCol2Val.GetStringValue("RULE_DEF_2");
                                        int? pos2 = ru2?.IndexOf('\u0001');
                                        string ru2_1, ru2_2;
                                        if (pos2 >= 0)
                                        {
                                            ru2_1 = ru2.Substring(0, pos2.Value);
                                            ru2_2 = ru2.Substring(pos2.Value + 1); 
                                        }
                                        else
                                        {
                                            ru2_1 = ru2;
                                            ru2_2 = string.Empty;
                                        }

                                        if (string.IsNullOrEmpty(ru2_1) == false)
                                        {
                                            int alert_if_condition;
                                            string alert_contain_value;
                                            bool alert_contain_value_match_case;
                                            bool alert_contain_value_match_whole_word;
                                            string advanced_filter;
                                            string StartTime;
                                            string EndTime;

                                            // ParseFileLogFilter returns a tri-state. null means
                                            // no usable filter and clears both alert fields. true
                                            // stores advanced_filter and sets isAdvancedLogic.
                                            // false copies the simple contain value, condition and
                                            // match flags.
                                            bool? isWS2012R2 = ParseFileLogFilter(ru2_1,
                                                out alert_if_condition,
                                                out alert_contain_value,
                                                out alert_contain_value_match_case,
                                                out alert_contain_value_match_whole_word,
                                                out advanced_filter,
                                                out StartTime,
                                                out EndTime);

                                            if (isWS2012R2.HasValue == false)
                                            {
                                                recOut.advanced_filter = null;
                                                recOut.alert_contain_value = null;
                                            }
                                            else
                                            {
                                                // After a parse, at most one of advanced_filter and
                                                // alert_contain_value is non-null, because each
                                                // branch nulls the other field.
                                                if (isWS2012R2.Value == true)
                                                {
                                                    recOut.advanced_filter = advanced_filter;
                                                    recOut.alert_contain_value = null;
                                                    isAdvancedLogic = true;
                                                }
                                                else
                                                {
                                                    recOut.advanced_filter = null;
                                                    recOut.alert_contain_value = alert_contain_value;
                                                    recOut.alert_if_condition = alert_if_condition;
                                                    recOut.alert_contain_value_match_case = alert_contain_value_match_case;
                                                    recOut.alert_contain_value_match_whole_word = alert_contain_value_match_whole_word;
                                                }
                                            }
                                            // StartTime and EndTime are copied whatever the parse
                                            // result, as long as the alert part is non-empty. An
                                            // empty alert part leaves them unchanged on an
                                            // overwritten rule.
                                            recOut.StartTime = StartTime;
                                            recOut.EndTime = EndTime;
                                        }
                                        else
                                        {
                                            recOut.advanced_filter = null;
                                            recOut.alert_contain_value = null;
                                        }

                                        // The correction part is parsed the same way into the
                                        // correct_ fields, with the same rule that at most one of
                                        // correct_advanced_filter and correct_contain_value stays
                                        // set.
                                        if (string.IsNullOrEmpty(ru2_2) == false)
                                        {
                                            int correct_if_condition;
                                            string correct_contain_value;
                                            bool correct_contain_value_match_case;
                                            bool correct_contain_value_match_whole_word;
                                            string correct_advanced_filter;
                                            string correct_StartTime;
                                            string correct_EndTime;

                                            bool? isWS2012R2 = ParseFileLogFilter(ru2_2,
                                                out correct_if_condition,
                                                out correct_contain_value,
                                                out correct_contain_value_match_case,
                                                out correct_contain_value_match_whole_word,
                                                out correct_advanced_filter,
                                                out correct_StartTime,
                                                out correct_EndTime);

                                            if (isWS2012R2.HasValue == false)
                                            {
                                                recOut.correct_advanced_filter = null;
                                                recOut.correct_contain_value = null;
                                            }
                                            else
                                            {
                                                if (isWS2012R2.Value == true)
                                                {
                                                    recOut.correct_advanced_filter = correct_advanced_filter;
                                                    recOut.correct_contain_value = null;
                                                    isAdvancedLogic = true;
                                                }
                                                else
                                                {
                                                    recOut.correct_advanced_filter = null;
                                                    recOut.correct_contain_value = correct_contain_value;
                                                    recOut.correct_if_condition = correct_if_condition;
                                                    recOut.correct_contain_value_match_case = correct_contain_value_match_case;
                                                    recOut.correct_contain_value_match_whole_word = correct_contain_value_match_whole_word;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            recOut.correct_advanced_filter = null;
                                            recOut.correct_contain_value = null;
                                        }

                                        {
                                            // Archive filters apply only when field 12 enabled a
                                            // repository. save_archive_all starts true and stays
                                            // true when RULE_DEF_4 is empty or yields no filter,
                                            // and any parsed filter, advanced or simple, switches
                                            // it to false. Without a repository every archive
                                            // filter field is cleared and save_archive_all is
                                            // false.
                                            if (string.IsNullOrEmpty(recOut.repository) == false)
                                            {
                                                recOut.save_archive_all = true;

                                                string ru4 = rCache.dictCol2Val.GetStringValue("RULE_DEF_4");
                                                if (string.IsNullOrEmpty(ru4) == false)
                                                {
                                                    int archive_if_condition;
                                                    string archive_contain_value;
                                                    bool archive_contain_value_match_case;
                                                    bool archive_contain_value_match_whole_word;
                                                    string archive_advanced_filter;
                                                    string archive_StartTime;
                                                    string archive_EndTime;

                                                    // RULE_DEF_4 is parsed whole, without a U+0001
                                                    // split, and its start and end outputs are not
                                                    // written to the record.
                                                    bool? isWS2012R2 = ParseFileLogFilter(ru4,
                                                        out archive_if_condition,
                                                        out archive_contain_value,
                                                        out archive_contain_value_match_case,
                                                        out archive_contain_value_match_whole_word,
                                                        out archive_advanced_filter,
                                                        out archive_StartTime,
                                                        out archive_EndTime);

                                                    if (isWS2012R2.HasValue == false)
                                                    {
                                                        recOut.save_archive_all = true;
                                                        recOut.archive_advanced_filter = null;
                                                        recOut.archive_contain_value = null;
                                                    }
                                                    else
                                                    {
                                                        if (isWS2012R2.Value == true)
                                                        {
                                                            recOut.archive_advanced_filter = archive_advanced_filter;
                                                            recOut.archive_contain_value = null;
                                                            recOut.save_archive_all = false;
                                                            isAdvancedLogic = true;
                                                        }
                                                        else
                                                        {
                                                            recOut.archive_advanced_filter = null;
                                                            recOut.archive_contain_value = archive_contain_value;
                                                            recOut.archive_if_condition = archive_if_condition;
                                                            recOut.archive_contain_value_match_case = archive_contain_value_match_case;
                                                            recOut.archive_contain_value_match_whole_word = archive_contain_value_match_whole_word;
                                                            recOut.save_archive_all = false;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    recOut.save_archive_all = true;
                                                    recOut.archive_advanced_filter = null;
                                                    recOut.archive_contain_value = null;
                                                }
                                            }
                                            else
                                            {
                                                recOut.save_archive_all = false;
                                                recOut.archive_advanced_filter = null;
                                                recOut.archive_contain_value = null;
                                            }
                                        }

                                    }
                                    else if (ruleType == guidUnixFileLog)
                                    {
                                        // Unix file-log rules use the same RULE_DEF_1 layout and
                                        // the same filter handling as Windows file logs, but field
                                        // 22 is not read here.
                                        var recOut = sdkRule as OmegaSDKRuleLINUXUnixFileLogTable;

                                        string ru1 = rCache.dictCol2Val.GetStringValue("RULE_DEF_1");
                                        if (string.IsNullOrEmpty(ru1) == false)
                                        {
                                            var arrayRU1 = Array.ConvertAll(ru1.Split(new char[] { '\t' }), p => p.Trim()).ToArray();

                                            recOut.log_path_is_regex = arrayRU1.GetIntValue(0) > 0;
                                            recOut.is_utc = arrayRU1.GetIntValue(1) > 0;
                                            recOut.scan_option = (int)(arrayRU1.GetIntValue(2) ?? 0);
                                            // The hour bias follows the same rule as for Windows
                                            // file logs: flag 0 with -3 stores -3, and flag 1 with
                                            // -3 stores 3.
                                            if ((arrayRU1.GetIntValue(3) ?? 0) > 0)
                                                recOut.dt_variable_hour_bias = arrayRU1.GetIntValue(4) == null ? (int?)null : arrayRU1.GetIntValue(4) * (-1);
                                            else
                                                recOut.dt_variable_hour_bias = arrayRU1.GetIntValue(4);
                                            
                                            {
                                                // Fields 5, 6 and 7 are hours, minutes and days. For
                                                // example, 2,0,0 gives 120 minutes, which is not a
                                                // whole day, so it is stored as 2 hours.
                                                int iDaysToIgnore = (arrayRU1.GetIntValue(5) ?? 0) * 60;
                                                iDaysToIgnore += (arrayRU1.GetIntValue(6) ?? 0);
                                                int iDays = iDaysToIgnore + (arrayRU1.GetIntValue(7) ?? 0) * 60 * 24;
                                                if (iDays % (60 * 24) == 0)
                                                {
                                                    recOut.ignore_past = iDays / (60 * 24);
                                                    recOut.past_unit = (int)PastTimeUnit.day;
                                                }
                                                else if (iDays % (60) == 0)
                                                {
                                                    recOut.ignore_past = iDays / 60;
                                                    recOut.past_unit = (int)PastTimeUnit.hour;
                                                }
                                                else
                                                {
                                                    recOut.ignore_past = iDays;
                                                    recOut.past_unit = (int)PastTimeUnit.minute;
                                                }
                                            }

                                            recOut.time_format = arrayRU1.GetStringValue(8);
                                            recOut.log_path = arrayRU1.GetStringValue(9);
                                            recOut.alert_if_no_event = arrayRU1.GetIntValue(10) > 0;
                                            recOut.alert_if_more_than = arrayRU1.GetIntValue(11);
                                            // Field 12 sets only {default} or empty. The archive
                                            // block below checks this value before it reads
                                            // RULE_DEF_4.
                                            recOut.repository = arrayRU1.GetIntValue(12) > 0 ? "{default}" /* Just set the default since we don"t save the location in migration */ : string.Empty;
                                            recOut.save_archive_only = arrayRU1.GetIntValue(15) > 0;
                                            recOut.dt_variable_use_yesterday = arrayRU1.GetIntValue(21) > 0;
                                         
                                            switch (arrayRU1.GetIntValue(23))
                                            {
                                                case 1: recOut.event_format = (int)CSVEventFormatType.WithoutHeader; break;
                                                case 2: recOut.event_format = (int)CSVEventFormatType.WithHeader; break;
                                                case 3: recOut.event_format = (int)CSVEventFormatType.AutoCheck; break;
                                            }
                                            recOut.include_lines_before = arrayRU1.GetIntValue(24);
                                            recOut.include_lines_after = arrayRU1.GetIntValue(25);
                                        }

                                        // The alert and correction filters are split at the first
                                        // U+0001, as for Windows file logs. Text after a second
                                        // U+0001 stays inside the correction part.
                                        string ru2 = rCache.dictCol2Val.GetStringValue("RULE_DEF_2");
                                        int? pos2 = ru2?.IndexOf('\u0001');
                                        string ru2_1, ru2_2;
                                        if (pos2 >= 0)
                                        {
                                            ru2_1 = ru2.Substring(0, pos2.Value);
                                            ru2_2 = ru2.Substring(pos2.Value + 1);
                                        }
                                        else
                                        {
                                            ru2_1 = ru2;
                                            ru2_2 = string.Empty;
                                        }

                                        if (string.IsNullOrEmpty(ru2_1) == false)
                                        {
                                            int alert_if_condition;
                                            bool alert_contain_value_match_case;
                                            bool alert_contain_value_match_whole_word;
                                            string alert_contain_value;
                                            string advanced_filter;
                                            string StartTime;
                                            string EndTime;

                                            bool? isWS2012R2 = ParseFileLogFilter(ru2_1,
                                                out alert_if_condition,
                                                out alert_contain_value,
                                                out alert_contain_value_match_case,
                                                out alert_contain_value_match_whole_word,
                                                out advanced_filter,
                                                out StartTime,
                                                out EndTime);

                                            // A null parse result clears the alert fields but
                                            // leaves alert_if_condition and the match flags as
                                            // they were on an overwritten record.
                                            if (isWS2012R2.HasValue == false)
                                            {
                                                recOut.advanced_filter = null;
                                                recOut.alert_contain_value = null;
                                            }
                                            else
                                            {
                                                if (isWS2012R2.Value == true)
                                                {
                                                    recOut.advanced_filter = advanced_filter;
                                                    recOut.alert_contain_value = null;
                                                    isAdvancedLogic = true;
                                                }
                                                else
                                                {
                                                    recOut.advanced_filter = null;
                                                    recOut.alert_contain_value = alert_contain_value;
                                                    recOut.alert_if_condition = alert_if_condition;
                                                    recOut.alert_contain_value_match_case = alert_contain_value_match_case;
                                                    recOut.alert_contain_value_match_whole_word = alert_contain_value_match_whole_word;
                                                }
                                            }
                                            recOut.StartTime = StartTime;
                                            recOut.EndTime = EndTime;
                                        }
                                        else
                                        {
                                            recOut.advanced_filter = null;
                                            recOut.alert_contain_value = null;
                                        }

                                        if (string.IsNullOrEmpty(ru2_2) == false)
                                        {
                                            int correct_if_condition;
                                            string correct_contain_value;
                                            bool correct_contain_value_match_case;
                                            bool correct_contain_value_match_whole_word;
                                            string correct_advanced_filter;
                                            string correct_StartTime;
                                            string correct_EndTime;

                                            bool? isWS2012R2 = ParseFileLogFilter(ru2_2,
                                                out correct_if_condition,
                                                out correct_contain_value,
                                                out correct_contain_value_match_case,
                                                out correct_contain_value_match_whole_word,
                                                out correct_advanced_filter,
                                                out correct_StartTime,
                                                out correct_EndTime);

                                            if (isWS2012R2.HasValue == false)
                                            {
                                                recOut.correct_advanced_filter = null;
                                                recOut.correct_contain_value = null;
                                            }
                                            else
                                            {
                                                if (isWS2012R2.Value == true)
                                                {
                                                    recOut.correct_advanced_filter = correct_advanced_filter;
                                                    recOut.correct_contain_value = null;
                                                    isAdvancedLogic = true;
                                                }
                                                else
                                                {
                                                    recOut.correct_advanced_filter = null;
                                                    recOut.correct_contain_value = correct_contain_value;
                                                    recOut.correct_if_condition = correct_if_condition;
                                                    recOut.correct_contain_value_match_case = correct_contain_value_match_case;
                                                    recOut.correct_contain_value_match_whole_word = correct_contain_value_match_whole_word;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            recOut.correct_advanced_filter = null;
                                            recOut.correct_contain_value = null;
                                        }

                                        {
                                            // With a repository, the RULE_DEF_4 archive filter
                                            // decides save_archive_all exactly as for Windows file
                                            // logs. A parsed filter switches it to false, and no
                                            // filter keeps it true.
                                            if (string.IsNullOrEmpty(recOut.repository) == false)
                                            {
                                                recOut.save_archive_all = true;

                                                string ru4 = rCache.dictCol2Val.GetStringValue("RULE_DEF_4");
                                                if (string.IsNullOrEmpty(ru4) == false)
                                                {
                                                    int archive_if_condition;
                                                    string archive_contain_value;
                                                    bool archive_contain_value_match_case;
                                                    bool archive_contain_value_match_whole_word;
                                                    string archive_advanced_filter;
                                                    string archive_StartTime;
                                                    string archive_EndTime;

                                                    bool? isWS2012R2 = ParseFileLogFilter(ru4,
                                                        out archive_if_condition,
                                                        out archive_contain_value,
                                                        out archive_contain_value_match_case,
                                                        out archive_contain_value_match_whole_word,
                                                        out archive_advanced_filter,
                                                        out archive_StartTime,
                                                        out archive_EndTime);

                                                    if (isWS2012R2.HasValue == false)
                                                    {
                                                        recOut.save_archive_all = true;
                                                        recOut.archive_advanced_filter = null;
                                                        recOut.archive_contain_value = null;
                                                    }
                                                    else
                                                    {
                                                        if (isWS2012R2.Value == true)
                                                        {
                                                            recOut.archive_advanced_filter = archive_advanced_filter;
                                                            recOut.archive_contain_value = null;
                                                            recOut.save_archive_all = false;
                                                            isAdvancedLogic = true;
                                                        }
                                                        else
                                                        {
                                                            recOut.archive_advanced_filter = null;
                                                            recOut.archive_contain_value = archive_contain_value;
                                                            recOut.archive_if_condition = archive_if_condition;
                                                            recOut.archive_contain_value_match_case = archive_contain_value_match_case;
                                                            recOut.archive_contain_value_match_whole_word = archive_contain_value_match_whole_word;
                                                            recOut.save_archive_all = false;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    recOut.save_archive_all = true;
                                                    recOut.archive_advanced_filter = null;
                                                    recOut.archive_contain_value = null;
                                                }
                                            }
                                        }
                                    }
                                    else if (ruleType == guidSyslog)
                                    {
                                        // Syslog RULE_DEF_1 holds two bit masks, the facility in
                                        // field 0 and the priority in field 1. Field 3 is the
                                        // repository flag and field 6 is save_archive_only.
                                        var recOut = sdkRule as OmegaSDKRuleSYSLOGTable;

                                        string ru1 = rCache.dictCol2Val.GetStringValue("RULE_DEF_1");
                                        if (string.IsNullOrEmpty(ru1) == false)
                                        {
                                            var arrayRU1 = Array.ConvertAll(ru1.Split(new char[] { '\t' }), p => p.Trim()).ToArray();

                                            // The facility mask is read bit by bit from 0x80000
                                            // down to 1, and bit 2^k names strs[k]. The list is
                                            // then reversed, so names come out in ascending bit
                                            // order. Example: 17 (16 + 1) picks strs[4], then
                                            // strs[0], giving "Security/Authorization,Kernel". A
                                            // null mask compares false at every step and yields an
                                            // empty string.
                                            var f = arrayRU1.GetIntValue(0);
                                            var strs = new string[] { "Security/Authorization", "Cron", "Daemon", "FTP", "Kernel", "Local-0", "Local-1", "Local-2", "Local-3", "Local-4", "Local-5", "Local-6", "Local-7", "Line Printer", "Mail Subsystem", "USENET News Subsystem", "Generic User-Level Message", "UUCP Subsystem", "NTP", "Internal" };
                                            var fs = new List<string>();
                                            int bit = 0x80000;
                                            for (int k = 19; k >= 0; k--)
                                            {
                                                if (f >= bit)
                                                {
                                                    fs.Add(strs[k]);
                                                    // Subtracting each matched bit leaves only lower
                                                    // bits for the next step. The comparison f >= bit
                                                    // therefore works as a test of a single bit for
                                                    // values up to 0xFFFFF.
                                                    f -= bit;
                                                }
                                                bit /= 2;
                                            }
                                            fs.Reverse();
                                            recOut.message_facility = string.Join(",", fs);

                                            // Priority is read the same way over eight bits from
                                            // 0x80 down. For example, 24 (16 + 8) picks strs2[4],
                                            // then strs2[3], giving "Error,Warning" after the
                                            // reverse.
                                            var priority = arrayRU1.GetIntValue(1);
                                            var strs2 = new string[] { "System Unusable", "Take Action Immediately", "Critical Condition", "Error", "Warning", "Normal Yet Significant", "Informational", "Debug Information" };
                                            var ps = new List<string>();
                                            bit = 0x80;
                                            for (int k = 7; k >= 0; k--)
                                            {
                                                if (priority >= bit)
                                                {
                                                    ps.Add(strs2[k]);
                                                    priority -= bit;
                                                }
                                                bit /= 2;
                                            }
                                            ps.Reverse();
                                            recOut.message_priority = string.Join(",", ps);

                                            // The age limit is not read from the row: every syslog
                                            // rule with a non-empty RULE_DEF_1 gets 30 minutes.
                                            recOut.ignore_past = 30;
                                            recOut.past_unit = (int)PastTimeUnit.minute;

                                            recOut.repository = arrayRU1.GetIntValue(3) > 0 ? "{default}" /* Just set the default since we don"t save the location in migration */ : string.Empty;
                                            recOut.save_archive_only = arrayRU1.GetIntValue(6) > 0;
                                        }

                                        // RULE_DEF_2 is split at the first U+0001 and parsed into
                                        // alert and correction filters with the same rules as the
                                        // file-log branches.
                                        string ru2 = rCache.dictCol2Val.GetStringValue("RULE_DEF_2");
                                        int? pos2 = ru2?.IndexOf('\u0001');
                                        string ru2_1, ru2_2;
                                        if (pos2 >= 0)
                                        {
                                            ru2_1 = ru2.Substring(0, pos2.Value);
                                            ru2_2 = ru2.Substring(pos2.Value + 1);
                                        }
                                        else
                                        {
                                            ru2_1 = ru2;
                                            ru2_2 = string.Empty;
                                        }

                                        if (string.IsNullOrEmpty(ru2_1) == false)
                                        {
                                            int alert_if_condition;
                                            bool alert_contain_value_match_case;
                                            bool alert_contain_value_match_whole_word;
                                            string alert_contain_value;
                                            string advanced_filter;
                                            string StartTime;
                                            string EndTime;

                                            // Syslog filters go through ParseFileLogFilter as
                                            // well, so the null, true and false results have the
                                            // same effect here as for file logs.
                                            bool? isWS2012R2 = ParseFileLogFilter(ru2_1,
                                                out alert_if_condition,
                                                out alert_contain_value,
                                                out alert_contain_value_match_case,
                                                out alert_contain_value_match_whole_word,
                                                out advanced_filter,
                                                out StartTime,
                                                out EndTime);

                                            if (isWS2012R2.HasValue == false)
                                            {
                                                recOut.advanced_filter = null;
                                                recOut.alert_contain_value = null;
                                            }
                                            else
                                            {
                                                if (isWS2012R2.Value == true)
                                                {
                                                    recOut.advanced_filter = advanced_filter;
                                                    recOut.alert_contain_value = null;
                                                    isAdvancedLogic = true;
                                                }
                                                else
                                                {
                                                    recOut.advanced_filter = null;
                                                    recOut.alert_contain_value = alert_contain_value;
                                                    recOut.alert_if_condition = alert_if_condition;
                                                    recOut.alert_contain_value_match_case = alert_contain_value_match_case;
                                                    recOut.alert_contain_value_match_whole_word = alert_contain_value_match_whole_word;
                                                }
                                            }
                                            recOut.StartTime = StartTime;
                                            recOut.EndTime = EndTime;
                                        }
                                        else
                                        {
                                            recOut.advanced_filter = null;
                                            recOut.alert_contain_value = null;
                                        }

                                        if (string.IsNullOrEmpty(ru2_2) == false)
                                        {
                                            int correct_if_condition;
                                            string correct_contain_value;
                                            bool correct_contain_value_match_case;
                                            bool correct_contain_value_match_whole_word;
                                            string correct_advanced_filter;
                                            string correct_StartTime;
                                            string correct_EndTime;

                                            bool? isWS2012R2 = ParseFileLogFilter(ru2_2,
                                                out correct_if_condition,
                                                out correct_contain_value,
                                                out correct_contain_value_match_case,
                                                out correct_contain_value_match_whole_word,
                                                out correct_advanced_filter,
                                                out correct_StartTime,
                                                out correct_EndTime);

                                            if (isWS2012R2.HasValue == false)
                                            {
                                                recOut.correct_advanced_filter = null;
                                                recOut.correct_contain_value = null;
                                            }
                                            else
                                            {
                                                if (isWS2012R2.Value == true)
                                                {
                                                    recOut.correct_advanced_filter = correct_advanced_filter;
                                                    recOut.correct_contain_value = null;
                                                    isAdvancedLogic = true;
                                                }
                                                else
                                                {
                                                    recOut.correct_advanced_filter = null;
                                                    recOut.correct_contain_value = correct_contain_value;
                                                    recOut.correct_if_condition = correct_if_condition;
                                                    recOut.correct_contain_value_match_case = correct_contain_value_match_case;
                                                    recOut.correct_contain_value_match_whole_word = correct_contain_value_match_whole_word;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            recOut.correct_advanced_filter = null;
                                            recOut.correct_contain_value = null;
                                        }

                                        {
                                            // The archive handling mirrors Windows file logs. The
                                            // repository flag from field 3 enables it, RULE_DEF_4
                                            // may narrow it, and without a repository everything
                                            // is cleared and save_archive_all is false.
                                            if (string.IsNullOrEmpty(recOut.repository) == false)
                                            {
                                                recOut.save_archive_all = true;

                                                string ru4 = rCache.dictCol2Val.GetStringValue("RULE_DEF_4");
                                                if (string.IsNullOrEmpty(ru4) == false)
                                                {
                                                    int archive_if_condition;
                                                    string archive_contain_value;
                                                    bool archive_contain_value_match_case;
                                                    bool archive_contain_value_match_whole_word;
                                                    string archive_advanced_filter;
                                                    string archive_StartTime;
                                                    string archive_EndTime;

                                                    bool? isWS2012R2 = ParseFileLogFilter(ru4,
                                                        out archive_if_condition,
                                                        out archive_contain_value,
                                                        out archive_contain_value_match_case,
                                                        out archive_contain_value_match_whole_word,
                                                        out archive_advanced_filter,
                                                        out archive_StartTime,
                                                        out archive_EndTime);

                                                    if (isWS2012R2.HasValue == false)
                                                    {
                                                        recOut.save_archive_all = true;
                                                        recOut.archive_advanced_filter = null;
                                                        recOut.archive_contain_value = null;
                                                    }
                                                    else
                                                    {
                                                        if (isWS2012R2.Value == true)
                                                        {
                                                            recOut.archive_advanced_filter = archive_advanced_filter;
                                                            recOut.archive_contain_value = null;
                                                            recOut.save_archive_all = false;
                                                            isAdvancedLogic = true;
                                                        }
                                                        else
                                                        {
                                                            recOut.archive_advanced_filter = null;
                                                            recOut.archive_contain_value = archive_contain_value;
                                                            recOut.archive_if_condition = archive_if_condition;
                                                            recOut.archive_contain_value_match_case = archive_contain_value_match_case;
                                                            recOut.archive_contain_value_match_whole_word = archive_contain_value_match_whole_word;
                                                            recOut.save_archive_all = false;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    recOut.save_archive_all = true;
                                                    recOut.archive_advanced_filter = null;
                                                    recOut.archive_contain_value = null;
                                                }
                                            }
                                            else
                                            {
                                                recOut.save_archive_all = false;
                                                recOut.archive_advanced_filter = null;
                                                recOut.archive_contain_value = null;
                                            }
                                        }
                                    }
                                    else if (ruleType == guidVMwareEvent)
                                    {
                                        // Rules of type guidVMwareEvent take their settings from
                                        // RULE_DEF_1 and their conditions from keyword lines in
                                        // RULE_DEF_3.
                                        var recOut = sdkRule as OmegaSDKRuleVMwareEventTable;

                                        string ru1 = rCache.dictCol2Val.GetStringValue("RULE_DEF_1");
                                        if (string.IsNullOrEmpty(ru1) == false)
                                        {
                                            var arrayRU1 = Array.ConvertAll(ru1.Split(new char[] { '\t' }), p => p.Trim()).ToArray();

                                            // Severity checks fields 2, 1 and 0 in that order, so
                                            // the names always appear as Error, Warning,
                                            // Informational. Flags 1,0,1 in fields 0, 1 and 2 give
                                            // "Error,Informational", and all zero gives an empty
                                            // severity.
                                            List<string> levelTypes = new List<string>();
                                            if ((arrayRU1.GetIntValue(2) ?? 0) > 0)
                                                levelTypes.Add("Error");
                                            if ((arrayRU1.GetIntValue(1) ?? 0) > 0)
                                                levelTypes.Add("Warning");
                                            if ((arrayRU1.GetIntValue(0) ?? 0) > 0)
                                                levelTypes.Add("Informational");
                                            recOut.severity = string.Join(",", levelTypes);

                                            // event_name is always stored with condition 0,
                                            // whatever the row holds.
                                            recOut.event_name_if_condition = 0;
                                            recOut.event_name = arrayRU1.GetStringValue(3);
                                            {
                                                // Fields 4, 5 and 6 are hours, minutes and days,
                                                // converted as in the other branches. For example,
                                                // 0,0,7 gives 10080 minutes, stored as 7 days.
                                                int iDaysToIgnore = (arrayRU1.GetIntValue(4) ?? 0) * 60;
                                                iDaysToIgnore += (arrayRU1.GetIntValue(5) ?? 0);
                                                int iDays = iDaysToIgnore + (arrayRU1.GetIntValue(6) ?? 0) * 60 * 24;
                                                if (iDays % (60 * 24) == 0)
                                                {
                                                    recOut.ignore_past = iDays / (60 * 24);
                                                    recOut.past_unit = (int)PastTimeUnit.day;
                                                }
                                                else if (iDays % (60) == 0)
                                                {
                                                    recOut.ignore_past = iDays / 60;
                                                    recOut.past_unit = (int)PastTimeUnit.hour;
                                                }
                                                else
                                                {
                                                    recOut.ignore_past = iDays;
                                                    recOut.past_unit = (int)PastTimeUnit.minute;
                                                }
                                            }
                                            recOut.alert_if_no_event = arrayRU1.GetIntValue(7) > 0;
                                            try
                                            {
                                                recOut.alert_if_more_than = arrayRU1.GetIntValue(8);
                                            }
                                            catch
                                            {
                                                recOut.alert_if_more_than = null;
                                            }

                                            // This layout is shorter than the file logs': the
                                            // repository flag is field 9, save_archive_only field
                                            // 12 and the CSV format field 13, with the same 1, 2,
                                            // 3 mapping.
                                            recOut.repository = arrayRU1.GetIntValue(9) > 0 ? "{default}" /* Just set the default since we don"t save the location in migration */ : string.Empty;
                                            recOut.save_archive_only = arrayRU1.GetIntValue(12) > 0;
                            
                                            switch (arrayRU1.GetIntValue(13))
                                            {
                                                case 1: recOut.event_format = (int)CSVEventFormatType.WithoutHeader; break;
                                                case 2: recOut.event_format = (int)CSVEventFormatType.WithHeader; break;
                                                case 3: recOut.event_format = (int)CSVEventFormatType.AutoCheck; break;
                                            }
                                        }

                                        // RULE_DEF_3 is split at the first U+0001 as the file-log
                                        // filters are. Here, though, its first part is parsed as
                                        // keyword lines rather than passed to ParseFileLogFilter.
                                        string ru3 = rCache.dictCol2Val.GetStringValue("RULE_DEF_3");
                                        int? pos3 = ru3?.IndexOf('\u0001');
                                        string ru3_1, ru3_2;
                                        if (pos3 >= 0)
                                        {
                                            ru3_1 = ru3.Substring(0, pos3.Value);
                                            ru3_2 = ru3.Substring(pos3.Value + 1);
                                        }
                                        else
                                        {
                                            ru3_1 = ru3;
                                            ru3_2 = string.Empty;
                                        }
                                        // An empty first part leaves every condition field and the
                                        // time range as they were; nothing is cleared beforehand
                                        // in this branch.
                                        if (string.IsNullOrEmpty(ru3_1) == false)
                                        {
                                            var lines = ru3_1.ParseStringByNewLine();

                                            #region
                                            const string STR_Event = "Event";
                                            const string STR_From = "From";
                                            const string STR_String = "String";
                                            const string STR_Datacenter = "Datacenter";
                                            const string STR_ComputeResource = "ComputeResource";
                                            const string STR_Host = "Host";
                                            const string STR_VM = "VM";
                                            const string STR_UserName = "User";
                                            const string STR_Text = "Text";
                                            const string STR_Fields = "Fields:";
                                            const string STR_OR = "OR";
                                            #endregion

                                            // Unlike the compliance parser, every comparison here
                                            // needs a String value, and each line names a single
                                            // field. A later line for the same field replaces the
                                            // earlier value instead of appending to it.
                                            foreach (var strRU4 in lines)
                                            {
                                                if (string.Compare(strRU4, STR_OR, true) == 0)
                                                    isAdvancedLogic = true;

                                                var lexer = new ATStringTokens(strRU4);

                                                if (lexer.IsNextToken(STR_Event) == true)
                                                {
                                                    PelvatraOmegaCommon.ATTokenCompare type = default(PelvatraOmegaCommon.ATTokenCompare);
                                                    if (lexer.GetNextToken(ref type) == false)
                                                        continue;
                                                    if ((int)type == -1)
                                                        continue;

                                                    string value = null;
                                                    if (lexer.IsNextToken(STR_String) == false)
                                                        continue;
                                                    if (lexer.GetNextToken(ref value) == false)
                                                        continue;

                                                    VMEventSegmentType testSegment = VMEventSegmentType.NoEventSegment;
                                                    // If From, Event and Fields: are not all present,
                                                    // the segment stays NoEventSegment and the line sets
                                                    // nothing. The && chain stops taking tokens at the
                                                    // first missing keyword. An unrecognised field name
                                                    // drops the line.
                                                    if (lexer.IsNextToken(STR_From) == true && lexer.IsNextToken(STR_Event) == true && lexer.IsNextToken(STR_Fields) == true)
                                                    {
                                                        string mo = null;
                                                        if (lexer.GetNextToken(ref mo) == false)
                                                            continue;
                                                        if (string.Compare(mo, STR_Datacenter, true) == 0)
                                                            testSegment = VMEventSegmentType.EventSegmentDatacenter;
                                                        else if (string.Compare(mo, STR_ComputeResource, true) == 0)
                                                            testSegment = VMEventSegmentType.EventSegmentComputeResource;
                                                        else if (string.Compare(mo, STR_Host, true) == 0)
                                                            testSegment = VMEventSegmentType.EventSegmentHost;
                                                        else if (string.Compare(mo, STR_VM, true) == 0)
                                                            testSegment = VMEventSegmentType.EventSegmentVM;
                                                        else if (string.Compare(mo, STR_Text, true) == 0)
                                                            testSegment = VMEventSegmentType.EventSegmentText;
                                                        else if (string.Compare(mo, STR_UserName, true) == 0)
                                                            testSegment = VMEventSegmentType.EventSegmentUserName;
                                                        else
                                                            continue;

                                                        // The options parsed after the field name apply only
                                                        // to that one field.
                                                        ParseOtherTextOptions(lexer, out bool ignoreCase, out bool useWord, out bool notCase);

                                                        switch (testSegment)
                                                        {
                                                            // Each field receives value, the two match flags and
                                                            // a condition code from the same comparison mapping
                                                            // the compliance parser uses.
                                                            case VMEventSegmentType.EventSegmentDatacenter:
                                                                recOut.datacenter = value;
                                                                recOut.datacenter_match_case = ignoreCase;
                                                                recOut.datacenter_match_whole_word = useWord;
                                                                switch (type)
                                                                {
                                                                    case ATTokenCompare.ATCMP_GREATER_THAN:
                                                                        recOut.datacenter_if_condition = notCase ? 4 : 2; break;
                                                                    case ATTokenCompare.ATCMP_LESS_THAN:
                                                                        recOut.datacenter_if_condition = notCase ? 5 : 3; break;
                                                                    case ATTokenCompare.ATCMP_EQUAL_TO:
                                                                        recOut.datacenter_if_condition = notCase ? 4 : 0; break;
                                                                    case ATTokenCompare.ATCMP_NOT_EQUAL_TO:
                                                                        recOut.datacenter_if_condition = notCase ? 5 : 1; break;
                                                                    case ATTokenCompare.ATCMP_BEGIN_WITH:
                                                                        recOut.datacenter_if_condition = 6; break;
                                                                    case ATTokenCompare.ATCMP_END_WITH:
                                                                        recOut.datacenter_if_condition = 7; break;
                                                                }
                                                                break;
                                                            case VMEventSegmentType.EventSegmentComputeResource:
                                                                recOut.computeresource = value;
                                                                recOut.computeresource_match_case = ignoreCase;
                                                                recOut.computeresource_match_whole_word = useWord;
                                                                switch (type)
                                                                {
                                                                    case ATTokenCompare.ATCMP_GREATER_THAN:
                                                                        recOut.computeresource_if_condition = notCase ? 4 : 2; break;
                                                                    case ATTokenCompare.ATCMP_LESS_THAN:
                                                                        recOut.computeresource_if_condition = notCase ? 5 : 3; break;
                                                                    case ATTokenCompare.ATCMP_EQUAL_TO:
                                                                        recOut.computeresource_if_condition = notCase ? 4 : 0; break;
                                                                    case ATTokenCompare.ATCMP_NOT_EQUAL_TO:
                                                                        recOut.computeresource_if_condition = notCase ? 5 : 1; break;
                                                                    case ATTokenCompare.ATCMP_BEGIN_WITH:
                                                                        recOut.computeresource_if_condition = 6; break;
                                                                    case ATTokenCompare.ATCMP_END_WITH:
                                                                        recOut.computeresource_if_condition = 7; break;
                                                                }
                                                                break;
                                                            case VMEventSegmentType.EventSegmentHost:
                                                                recOut.host = value;
                                                                recOut.host_match_case = ignoreCase;
                                                                recOut.host_match_whole_word = useWord;
                                                                switch (type)
                                                                {
                                                                    case ATTokenCompare.ATCMP_GREATER_THAN:
                                                                        recOut.host_if_condition = notCase ? 4 : 2; break;
                                                                    case ATTokenCompare.ATCMP_LESS_THAN:
                                                                        recOut.host_if_condition = notCase ? 5 : 3; break;
                                                                    case ATTokenCompare.ATCMP_EQUAL_TO:
                                                                        recOut.host_if_condition = notCase ? 4 : 0; break;
                                                                    case ATTokenCompare.ATCMP_NOT_EQUAL_TO:
                                                                        recOut.host_if_condition = notCase ? 5 : 1; break;
                                                                    case ATTokenCompare.ATCMP_BEGIN_WITH:
                                                                        recOut.host_if_condition = 6; break;
                                                                    case ATTokenCompare.ATCMP_END_WITH:
                                                                        recOut.host_if_condition = 7; break;
                                                                }
                                                                break;
                                                            case VMEventSegmentType.EventSegmentVM:
                                                                recOut.vm = value;
                                                                recOut.vm_match_case = ignoreCase;
                                                                recOut.vm_match_whole_word = useWord;
                                                                switch (type)
                                                                {
                                                                    case ATTokenCompare.ATCMP_GREATER_THAN:
                                                                        recOut.vm_if_condition = notCase ? 4 : 2; break;
                                                                    case ATTokenCompare.ATCMP_LESS_THAN:
                                                                        recOut.vm_if_condition = notCase ? 5 : 3; break;
                                                                    case ATTokenCompare.ATCMP_EQUAL_TO:
                                                                        recOut.vm_if_condition = notCase ? 4 : 0; break;
                                                                    case ATTokenCompare.ATCMP_NOT_EQUAL_TO:
                                                                        recOut.vm_if_condition = notCase ? 5 : 1; break;
                                                                    case ATTokenCompare.ATCMP_BEGIN_WITH:
                                                                        recOut.vm_if_condition = 6; break;
                                                                    case ATTokenCompare.ATCMP_END_WITH:
                                                                        recOut.vm_if_condition = 7; break;
                                                                }
                                                                break;
                                                            case VMEventSegmentType.EventSegmentUserName:
                                                                recOut.user_name = value;
                                                                recOut.user_name_match_case = ignoreCase;
                                                                recOut.user_name_match_whole_word = useWord;
                                                                switch (type)
                                                                {
                                                                    case ATTokenCompare.ATCMP_GREATER_THAN:
                                                                        recOut.user_name_if_condition = notCase ? 4 : 2; break;
                                                                    case ATTokenCompare.ATCMP_LESS_THAN:
                                                                        recOut.user_name_if_condition = notCase ? 5 : 3; break;
                                                                    case ATTokenCompare.ATCMP_EQUAL_TO:
                                                                        recOut.user_name_if_condition = notCase ? 4 : 0; break;
                                                                    case ATTokenCompare.ATCMP_NOT_EQUAL_TO:
                                                                        recOut.user_name_if_condition = notCase ? 5 : 1; break;
                                                                    case ATTokenCompare.ATCMP_BEGIN_WITH:
                                                                        recOut.user_name_if_condition = 6; break;
                                                                    case ATTokenCompare.ATCMP_END_WITH:
                                                                        recOut.user_name_if_condition = 7; break;
                                                                }
                                                                break;
                                                            // Text conditions go into the alert_ fields, the
                                                            // same fields ParseFileLogFilter fills in the
                                                            // log-based branches.
                                                            case VMEventSegmentType.EventSegmentText:
                                                                recOut.alert_contain_value = value;
                                                                recOut.alert_contain_value_match_case = ignoreCase;
                                                                recOut.alert_contain_value_match_whole_word = useWord;

                                                                switch (type)
                                                                {
                                                                    case ATTokenCompare.ATCMP_GREATER_THAN:
                                                                        recOut.alert_if_condition = notCase ? 4 : 2;
                                                                        break;
                                                                    case ATTokenCompare.ATCMP_LESS_THAN:
                                                                        recOut.alert_if_condition = notCase ? 5 : 3;
                                                                        break;
                                                                    case ATTokenCompare.ATCMP_EQUAL_TO:
                                                                        recOut.alert_if_condition = notCase ? 4 : 0;
                                                                        break;
                                                                    case ATTokenCompare.ATCMP_NOT_EQUAL_TO:
                                                                        recOut.alert_if_condition = notCase ? 5 : 1;
                                                                        break;
                                                                    case ATTokenCompare.ATCMP_BEGIN_WITH:
                                                                        recOut.alert_if_condition = 6;
                                                                        break;
                                                                    case ATTokenCompare.ATCMP_END_WITH:
                                                                        recOut.alert_if_condition = 7;
                                                                        break;
                                                                }
                                                                break;
                                                        }
                                                    }
                                                }
                                            }
                                            
                                            // GetRuleTimeRange reads the same lines again.
                                            // StartTime and EndTime are set only when it returns
                                            // true; otherwise an overwritten rule keeps its stored
                                            // times.
                                            if (GetRuleTimeRange(lines, out string StartTime, out string EndTime) == true)
                                            {
                                                recOut.StartTime = StartTime;
                                                recOut.EndTime = EndTime;
                                            }
                                        }
                                    }
                                    else if (ruleType == guidVMwareLog)
                                    {
                                        // Rules of type guidVMwareLog read settings from
                                        // RULE_DEF_1, filters from RULE_DEF_2, and the archive
                                        // filter from RULE_DEF_3.
                                        var recOut = sdkRule as OmegaSDKRuleVMwareLogTable;

                                        string ru1 = rCache.dictCol2Val.GetStringValue("RULE_DEF_1");
                                        if (string.IsNullOrEmpty(ru1) == false)
                                        {
                                            var arrayRU1 = Array.ConvertAll(ru1.Split(new char[] { '\t' }), p => p.Trim()).ToArray();

                                            recOut.key = arrayRU1.GetStringValue(0);
                                            recOut.time_format = arrayRU1.GetStringValue(1);
                                            // is_utc is true only when field 2 is exactly 0. A
                                            // null field compares false, and any non-zero value
                                            // also gives false.
                                            recOut.is_utc = arrayRU1.GetIntValue(2)  == 0;
                                            
                                            {
                                                // Fields 3, 4 and 5 are hours, minutes and days. For
                                                // example, 24,0,0 gives 1440 minutes, which is a
                                                // whole day, so it is stored as 1 day.
                                                int iDaysToIgnore = (arrayRU1.GetIntValue(3) ?? 0) * 60;
                                                iDaysToIgnore += (arrayRU1.GetIntValue(4) ?? 0);
                                                int iDays = iDaysToIgnore + (arrayRU1.GetIntValue(5) ?? 0) * 60 * 24;
                                                if (iDays % (60 * 24) == 0)
                                                {
                                                    recOut.ignore_past = iDays / (60 * 24);
                                                    recOut.past_unit = (int)PastTimeUnit.day;
                                                }
                                                else if (iDays % (60) == 0)
                                                {
                                                    recOut.ignore_past = iDays / 60;
                                                    recOut.past_unit = (int)PastTimeUnit.hour;
                                                }
                                                else
                                                {
                                                    recOut.ignore_past = iDays;
                                                    recOut.past_unit = (int)PastTimeUnit.minute;
                                                }
                                            }
                                            recOut.alert_if_no_event = arrayRU1.GetIntValue(6) > 0;
                                            try
                                            {
                                                recOut.alert_if_more_than = arrayRU1.GetIntValue(7);
                                            }
                                            catch
                                            {
                                                recOut.alert_if_more_than = null;
                                            }
                                            // The repository flag is field 8, save_archive_only
                                            // field 11 and the CSV format field 12. Format values
                                            // other than 1, 2 and 3 leave event_format unchanged.
                                            recOut.repository = arrayRU1.GetIntValue(8) > 0 ? "{default}" /* Just set the default since we don"t save the location in migration */ : string.Empty;
                                            recOut.save_archive_only = arrayRU1.GetIntValue(11) > 0;
                                            switch (arrayRU1.GetIntValue(12))
                                            {
                                                case 1: recOut.event_format = (int)CSVEventFormatType.WithoutHeader; break;
                                                case 2: recOut.event_format = (int)CSVEventFormatType.WithHeader; break;
                                                case 3: recOut.event_format = (int)CSVEventFormatType.AutoCheck; break;
                                            }

                                        }

                                        // Alert and correction filters come from RULE_DEF_2, split
                                        // at the first U+0001 as in the other log branches.
                                        string ru2 = rCache.dictCol2Val.GetStringValue("RULE_DEF_2");
                                        int? pos2 = ru2?.IndexOf('\u0001');
                                        string ru2_1, ru2_2;
                                        if (pos2 >= 0)
                                        {
                                            ru2_1 = ru2.Substring(0, pos2.Value);
                                            ru2_2 = ru2.Substring(pos2.Value + 1);
                                        }
                                        else
                                        {
                                            ru2_1 = ru2;
                                            ru2_2 = string.Empty;
                                        }

                                        if (string.IsNullOrEmpty(ru2_1) == false)
                                        {
                                            int alert_if_condition;
                                            bool alert_contain_value_match_case;
                                            bool alert_contain_value_match_whole_word;
                                            string alert_contain_value;
                                            string advanced_filter;
                                            string StartTime;
                                            string EndTime;

                                            bool? isWS2012R2 = ParseFileLogFilter(ru2_1,
                                                out alert_if_condition,
                                                out alert_contain_value,
                                                out alert_contain_value_match_case,
                                                out alert_contain_value_match_whole_word,
                                                out advanced_filter,
                                                out StartTime,
                                                out EndTime);

                                            if (isWS2012R2.HasValue == false)
                                            {
                                                recOut.advanced_filter = null;
                                                recOut.alert_contain_value = null;
                                            }
                                            else
                                            {
                                                if (isWS2012R2.Value == true)
                                                {
                                                    recOut.advanced_filter = advanced_filter;
                                                    recOut.alert_contain_value = null;
                                                    isAdvancedLogic = true;
                                                }
                                                else
                                                {
                                                    recOut.advanced_filter = null;
                                                    recOut.alert_contain_value = alert_contain_value;
                                                    recOut.alert_if_condition = alert_if_condition;
                                                    recOut.alert_contain_value_match_case = alert_contain_value_match_case;
                                                    recOut.alert_contain_value_match_whole_word = alert_contain_value_match_whole_word;
                                                }
                                            }
                                            recOut.StartTime = StartTime;
                                            recOut.EndTime = EndTime;
                                        }
                                        else
                                        {
                                            recOut.advanced_filter = null;
                                            recOut.alert_contain_value = null;
                                        }

                                        if (string.IsNullOrEmpty(ru2_2) == false)
                                        {
                                            int correct_if_condition;
                                            string correct_contain_value;
                                            bool correct_contain_value_match_case;
                                            bool correct_contain_value_match_whole_word;
                                            string correct_advanced_filter;
                                            string correct_StartTime;
                                            string correct_EndTime;

                                            bool? isWS2012R2 = ParseFileLogFilter(ru2_2,
                                                out correct_if_condition,
                                                out correct_contain_value,
                                                out correct_contain_value_match_case,
                                                out correct_contain_value_match_whole_word,
                                                out correct_advanced_filter,
                                                out correct_StartTime,
                                                out correct_EndTime);

                                            if (isWS2012R2.HasValue == false)
                                            {
                                                recOut.correct_advanced_filter = null;
                                                recOut.correct_contain_value = null;
                                            }
                                            else
                                            {
                                                if (isWS2012R2.Value == true)
                                                {
                                                    recOut.correct_advanced_filter = correct_advanced_filter;
                                                    recOut.correct_contain_value = null;
                                                    isAdvancedLogic = true;
                                                }
                                                else
                                                {
                                                    recOut.correct_advanced_filter = null;
                                                    recOut.correct_contain_value = correct_contain_value;
                                                    recOut.correct_if_condition = correct_if_condition;
                                                    recOut.correct_contain_value_match_case = correct_contain_value_match_case;
                                                    recOut.correct_contain_value_match_whole_word = correct_contain_value_match_whole_word;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            recOut.correct_advanced_filter = null;
                                            recOut.correct_contain_value = null;
                                        }

                                        {
                                            // Here the archive filter comes from RULE_DEF_3 rather
                                            // than RULE_DEF_4. It only counts when field 8 enabled
                                            // a repository.
                                            string ru3 = rCache.dictCol2Val.GetStringValue("RULE_DEF_3");
                                            if (string.IsNullOrEmpty(recOut.repository) == false)
                                            {
                                                recOut.save_archive_all = true;
                                                if (string.IsNullOrEmpty(ru3) == false)
                                                {
                                                    int archive_if_condition;
                                                    string archive_contain_value;
                                                    bool archive_contain_value_match_case;
                                                    bool archive_contain_value_match_whole_word;
                                                    string archive_advanced_filter;
                                                    string archive_StartTime;
                                                    string archive_EndTime;

                                                    bool? isWS2012R2 = ParseFileLogFilter(ru3,
                                                        out archive_if_condition,
                                                        out archive_contain_value,
                                                        out archive_contain_value_match_case,
                                                        out archive_contain_value_match_whole_word,
                                                        out archive_advanced_filter,
                                                        out archive_StartTime,
                                                        out archive_EndTime);

                                                    if (isWS2012R2.HasValue == false)
                                                    {
                                                        recOut.save_archive_all = true;
                                                        recOut.archive_advanced_filter = null;
                                                        recOut.archive_contain_value = null;
                                                    }
                                                    else
                                                    {
                                                        if (isWS2012R2.Value == true)
                                                        {
                                                            recOut.archive_advanced_filter = archive_advanced_filter;
                                                            recOut.archive_contain_value = null;
                                                            recOut.save_archive_all = false;
                                                            isAdvancedLogic = true;
                                                        }
                                                        else
                                                        {
                                                            recOut.archive_advanced_filter = null;
                                                            recOut.archive_contain_value = archive_contain_value;
                                                            recOut.archive_if_condition = archive_if_condition;
                                                            recOut.archive_contain_value_match_case = archive_contain_value_match_case;
                                                            recOut.archive_contain_value_match_whole_word = archive_contain_value_match_whole_word;
                                                            recOut.save_archive_all = false;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    recOut.save_archive_all = true;
                                                    recOut.archive_advanced_filter = null;
                                                    recOut.archive_contain_value = null;
                                                }
                                            }
                                            else
                                            {
                                                recOut.save_archive_all = false;
                                                recOut.archive_advanced_filter = null;
                                                recOut.archive_contain_value = null;
                                            }
                                        }
                                    }
                                    else if (ruleType == guidJSON)
                                    {
                                        // ImportATEx.ImportPS fills the record from the row using
                                        // db. A false result is turned into an exception, so the
                                        // catch below counts the target as failed and logs "Bad
                                        // Definition".
                                        if (!ImportATEx.ImportPS(rCache, sdkRule, db))
                                        {
                                            throw new MyUserException("Bad Definition");
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // countImported rises on this path too, so the final total
                                    // includes targets that failed while being filled.
                                    bku.failed++;
                                    countImported++;
                                    log.ErrorFormat(" *** FAILED *** - {0} ({1})", rname2, ex.ExceptionSimpleToString());
                                    db.ResetContext();
                                    continue;
                                }
                            }

                            // Initialize and calculateCheckSum run only after every type-specific
                            // field is written, with the header initialised first. newRecord tells
                            // Initialize whether the record is new.
                            sdkRule.record_header.Initialize(newRecord, null, false);
                            sdkRule.record_header.md5_checksum = sdkRule.calculateCheckSum();

                            // Only new records are added to db.omegasdkrules. An existing record
                            // came from db.GetRuleByName and is not added again.
                            if (newRecord == true)
                            {
                                // The first target built from a row claims the definedRules entry
                                // for its original name. An entry written earlier, such as a
                                // comma-joined split mapping, is kept.
                                if (!bku.definedRules.ContainsKey(orgname.ToUpper()))
                                {
                                    bku.definedRules[orgname.ToUpper()] = rname2;
                                }
                                db.omegasdkrules.Add(sdkRule);
                            }

                            // The warning is the only effect of isAdvancedLogic. It is logged even
                            // in simulation and even if saving later fails.
                            if (isAdvancedLogic == true)
                            {
                                log.WarnFormat("*** Double check filter logic. Reason: Advanced logic is used in Rule: {0}", rname2);
                            }

                            // The gso entry is added before saving. Targets whose save fails, and
                            // targets in a simulation, still appear in bku.gso with the row uuid,
                            // folder paths, record uuid and omegaOidFolder.
                            bku.gso.Add(new ImportBKUGSO() {  
                                name = rname2,
                                AT_object_uuid = rCache.uuid,
                                AT_object_folderPath = sdkRule.folderPath,
                                AT_top_folderPath = topFolderName,
                                Omega_object_uuid = sdkRule.uuid,
                                Omega_folder_uuid = omegaOidFolder
                            });

                            try
                            {
                                // In simulation db.SaveChanges is never called, yet added and
                                // updated are counted and logged as if it had succeeded. New
                                // records added to db.omegasdkrules remain in the same context for
                                // the rest of the run.
                                if (bSimulate == true)
                                {
                                    if (newRecord == true)
                                    {
                                        bku.added++;
                                        log.InfoFormat("(Simulation) ADDED - {0}", rname2);
                                    }
                                    else
                                    {
                                        bku.updated++;
                                        log.InfoFormat("(Simulation) UPDATED - {0}", rname2);
                                    }
                                }
                                else
                                {
                                    // Each target is saved on its own, so a save failure affects
                                    // only that target. The catch counts it as failed and resets
                                    // the context before the next target.
                                    db.SaveChanges();

                                    if (newRecord == true)
                                    {
                                        bku.added++;
                                        log.InfoFormat("ADDED - {0}", rname2);
                                    }
                                    else
                                    {
                                        bku.updated++;
                                        log.InfoFormat("UPDATED - {0}", rname2);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                bku.failed++;
                                log.ErrorFormat(" *** FAILED *** - {0} ({1})", rname2, ex.ExceptionSimpleToString());
                                db.ResetContext();
                            }
                            // countImported rises once for each target that got past the fill
                            // step, whether or not its save succeeded.
                            countImported++;
                        }
                    }
                }

                // The total is logged with singular and plural wording. {0:n0} groups digits, so
                // 1234 prints as 1,234 under an English culture.
                if (countImported >= 0)
                {
                    if (countImported == 0)
                        log.Info("*** No records are imported");
                    else if (countImported == 1)
                        log.Info("*** One record are imported");
                    else
                        log.InfoFormat("*** Total of {0:n0} records are imported", countImported);
                }

                // A true result means the row loop finished. Failures of single targets are
                // visible only in bku.failed and in the log.
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions that reach here stop all remaining rows. Causes include an unreadable
                // input or side file, a bad RULE_TYPE, a compliance name under four characters,
                // and errors from FillRuleBaseInfo or GetATFolderName.
                log.ErrorFormat("*** FAILED *** Importing Argent for Compliance Rules ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                // The finally block runs on success and failure alike. _host.bku therefore always
                // receives a new ImportBKUSummary built from bku as it stands at that moment,
                // including partial counts.
                _host.bku = new ImportBKUSummary(bku);
            }

            // This line is reached only after the outer catch has logged the failure.
            return false;
        }
    }
}
