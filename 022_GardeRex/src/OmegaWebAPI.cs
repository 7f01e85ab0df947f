/*
 * Helpers for OmegaWebApi that turn stored rule definitions into values the rest of the class can
 * use. Some definitions are tab-separated strings in RSCache.dictCol2Val (RULE_DEF_1, RULE_DEF_3,
 * RULE_DEF_4), read term by term by position. Others are text lines read with ATStringTokens, each
 * helper looking for its own leading keywords and skipping lines it cannot parse. Event-ID lines
 * become comma-separated id ranges, which IsComplianceRule tests together with the RULE_DEF_1 and
 * RULE_DEF_3 flags, and time lines become HH:mm:ss bounds. The Windows event log helpers choose
 * the view type and list the logs a rule uses, and GetRepositoryName builds an archive name from a
 * connection string and table prefix; none of them keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Objects;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Messaging;
using System.Text.RegularExpressions;
using System.Transactions;
using System.Security.Principal;

using PelvatraCommon;
using PelvatraOmegaCommon;
using PelvatraComplianceAutomatorMarshal;
using GardeRexData;
using PelvatraComplianceAutomator_DAL;
using PelvatraComplianceAutomator_DATA;
using PelvatraComplianceAutomator_DATA.EntityBase;

using log4net;


namespace GardeRex
{
    public partial class OmegaWebApi
    {
        //parse rule lines and resolve event ids
        //return "1-99999" if no event id is found.
        private static string GetATEventIds(string[] lines, Dictionary<string, string[]> dictEid, bool bExpandEid)
        {
            // Every entry added is range text: "N" for one id, "A-B" for a closed range, "0-N" or
            // "N-" for an open bound, and a leading "-" for an excluded id. Each accepted line
            // adds one entry, or, when a named group is expanded, one entry per id in that group.
            List<string> evtIds = new List<string>();
            foreach (var line in lines)
            {
                ATStringTokens tokens = new ATStringTokens(line);
                // Only lines starting with the tokens Event, With, ID are read. Any other line,
                // and any line whose operator or value fails to parse, adds nothing.
                if (tokens.IsNextToken("Event", false) && tokens.IsNextToken("With", false) && tokens.IsNextToken("ID", false))
                {
                    ATTokenCompare eComp = ATTokenCompare.eInvalid;
                    if (!tokens.GetNextToken(ref eComp) || eComp == ATTokenCompare.eInvalid)
                        continue;
                    string strVal0 = null;
                    if (!tokens.GetNextToken(ref strVal0))
                        continue;
                    int iVal0;
                    string[] eids = null;
                    // A value that is not an integer is looked up as a key in dictEid, whose array
                    // lists the ids for that name, and an unknown key drops the line. iVal0 is
                    // then 0 and meaningless, which is why every numeric branch below first checks
                    // eids == null.
                    if (!Int32.TryParse(strVal0, out iVal0))
                    {
                        //not integer
                        if (!dictEid.ContainsKey(strVal0))
                            continue;
                        eids = dictEid[strVal0];
                    }

                    ATTokenCompare eComp2 = ATTokenCompare.eInvalid;
                    // With no token after the value, the line is a single condition. Named groups
                    // only produce output for = and <>, so <, >, <= and >= on a name add nothing.
                    // For example, "Event With ID > 4624" adds "4625-" and "< 4624" adds "0-4623".
                    if (!tokens.GetNextToken(ref eComp2))
                    {
                        //parse <operator> <event id>
                        switch (eComp)
                        {
                            case ATTokenCompare.eLess:
                                if (eids == null)
                                    evtIds.Add("0-" + (iVal0 - 1).ToString());
                                break;
                            case ATTokenCompare.eGreater:
                                if (eids == null)
                                    evtIds.Add((iVal0 + 1).ToString() + "-");
                                break;
                            case ATTokenCompare.eLessEqual:
                                if (eids == null)
                                    evtIds.Add("0-" + iVal0.ToString());
                                break;
                            case ATTokenCompare.eGreaterEqual:
                                if (eids == null)
                                    evtIds.Add(iVal0.ToString() + "-");
                                break;
                            // For a named group, bExpandEid true adds every id of the group and
                            // false keeps the group name itself as one entry.
                            case ATTokenCompare.eEqual:
                                if (eids == null)
                                    evtIds.Add(iVal0.ToString());
                                else
                                    if (bExpandEid)
                                        evtIds.AddRange(eids);
                                    else
                                        evtIds.Add(strVal0);
                                break;
                            // Exclusions get a "-" prefix; an expanded group adds "-" before each
                            // of its ids, e.g. ids 10 and 11 give "-10" and "-11".
                            case ATTokenCompare.eNotEqual:
                                if (eids == null)
                                    evtIds.Add("-" + iVal0.ToString());
                                else
                                    if (bExpandEid)
                                        evtIds.AddRange(eids.Select(m => "-" + m));
                                    else
                                        evtIds.Add("-" + strVal0);
                                break;
                        }

                        continue;
                    }

                    // A second condition is read only for a numeric first value joined by To. Any
                    // other token after the value, or a named group followed by To, drops the
                    // line. Strict bounds are shifted by one so every range written is inclusive.
                    if (eids == null && eComp2 == ATTokenCompare.eTo)
                    {
                        ATTokenCompare eComp3 = ATTokenCompare.eInvalid;
                        if (!tokens.GetNextToken(ref eComp3) || eComp3 == ATTokenCompare.eInvalid)
                            continue;
                        string strVal1 = null;
                        if (!tokens.GetNextToken(ref strVal1))
                            continue;
                        int iVal1;
                        if (!Int32.TryParse(strVal1, out iVal1))
                            continue;

                        // The pair of operators decides the shape: a lower bound with an upper
                        // bound gives a closed range, two bounds in the same direction keep the
                        // tighter one as an open range, and a second = or <> keeps only the second
                        // value, dropping the first.
                        switch (eComp)
                        {
                            case ATTokenCompare.eGreater:
                                switch (eComp3)
                                {
                                    case ATTokenCompare.eEqual:
                                        evtIds.Add(iVal1.ToString());
                                        break;
                                    case ATTokenCompare.eNotEqual:
                                        evtIds.Add("-" + iVal1.ToString());
                                        break;
                                    // Both strict lower bounds become inclusive and the larger one
                                    // wins: "> 100 To > 50" gives 101 and 51, so "101-".
                                    case ATTokenCompare.eGreater:
                                        iVal0++;
                                        iVal1++;
                                        iVal1 = iVal0 > iVal1 ? iVal0 : iVal1;
                                        evtIds.Add(iVal1.ToString() + "-");
                                        break;
                                    case ATTokenCompare.eGreaterEqual:
                                        iVal0++;
                                        iVal1 = iVal0 > iVal1 ? iVal0 : iVal1;
                                        evtIds.Add(iVal1.ToString() + "-");
                                        break;
                                    // "> 100 To < 200" becomes 101 and 199, written as "101-199".
                                    case ATTokenCompare.eLess:
                                        iVal0++;
                                        iVal1--;
                                        evtIds.Add(iVal0.ToString() + "-" + iVal1.ToString());
                                        break;
                                    case ATTokenCompare.eLessEqual:
                                        iVal0++;
                                        evtIds.Add(iVal0.ToString() + "-" + iVal1.ToString());
                                        break;
                                }
                                break;
                            case ATTokenCompare.eGreaterEqual:
                                switch (eComp3)
                                {
                                    case ATTokenCompare.eEqual:
                                        evtIds.Add(iVal1.ToString());
                                        break;
                                    case ATTokenCompare.eNotEqual:
                                        evtIds.Add("-" + iVal1.ToString());
                                        break;
                                    // Only the second bound is strict here: ">= 100 To > 150"
                                    // gives 100 and 151, so "151-".
                                    case ATTokenCompare.eGreater:
                                        iVal1++;
                                        iVal1 = iVal0 > iVal1 ? iVal0 : iVal1;
                                        evtIds.Add(iVal1.ToString() + "-");
                                        break;
                                    case ATTokenCompare.eGreaterEqual:
                                        iVal1 = iVal0 > iVal1 ? iVal0 : iVal1;
                                        evtIds.Add(iVal1.ToString() + "-");
                                        break;
                                    case ATTokenCompare.eLess:
                                        iVal1--;
                                        evtIds.Add(iVal0.ToString() + "-" + iVal1.ToString());
                                        break;
                                    case ATTokenCompare.eLessEqual:
                                        evtIds.Add(iVal0.ToString() + "-" + iVal1.ToString());
                                        break;
                                }
                                break;
                            case ATTokenCompare.eLess:
                                switch (eComp3)
                                {
                                    case ATTokenCompare.eEqual:
                                        evtIds.Add(iVal1.ToString());
                                        break;
                                    case ATTokenCompare.eNotEqual:
                                        evtIds.Add("-" + iVal1.ToString());
                                        break;
                                    // With the upper bound first, the lower bound is still written
                                    // first: "< 200 To > 100" gives iVal0 199 and iVal1 101, so
                                    // "101-199".
                                    case ATTokenCompare.eGreater:
                                        iVal0--;
                                        iVal1++;
                                        evtIds.Add(iVal1.ToString() + "-" + iVal0.ToString());
                                        break;
                                    case ATTokenCompare.eGreaterEqual:
                                        iVal0--;
                                        evtIds.Add(iVal1.ToString() + "-" + iVal0.ToString());
                                        break;
                                    // Both are upper bounds, so the smaller wins: "< 200 To < 150"
                                    // gives 199 and 149, so "0-149".
                                    case ATTokenCompare.eLess:
                                        iVal0--;
                                        iVal1--;
                                        iVal1 = iVal1 < iVal0 ? iVal1 : iVal0;
                                        evtIds.Add("0-" + iVal1.ToString());
                                        break;
                                    case ATTokenCompare.eLessEqual:
                                        iVal0--;
                                        iVal1 = iVal1 < iVal0 ? iVal1 : iVal0;
                                        evtIds.Add("0-" + iVal1.ToString());
                                        break;
                                }
                                break;
                            case ATTokenCompare.eLessEqual:
                                switch (eComp3)
                                {
                                    case ATTokenCompare.eEqual:
                                        evtIds.Add(iVal1.ToString());
                                        break;
                                    case ATTokenCompare.eNotEqual:
                                        evtIds.Add("-" + iVal1.ToString());
                                        break;
                                    // "<= 200 To > 100" keeps 200 as the top and raises 100 to
                                    // 101, giving "101-200".
                                    case ATTokenCompare.eGreater:
                                        iVal1++;
                                        evtIds.Add(iVal1.ToString() + "-" + iVal0.ToString());
                                        break;
                                    case ATTokenCompare.eGreaterEqual:
                                        evtIds.Add(iVal1.ToString() + "-" + iVal0.ToString());
                                        break;
                                    case ATTokenCompare.eLess:
                                        iVal1--;
                                        iVal1 = iVal1 < iVal0 ? iVal1 : iVal0;
                                        evtIds.Add("0-" + iVal1.ToString());
                                        break;
                                    case ATTokenCompare.eLessEqual:
                                        iVal1 = iVal1 < iVal0 ? iVal1 : iVal0;
                                        evtIds.Add("0-" + iVal1.ToString());
                                        break;
                                }
                                break;
                        }
                    }
                }
            }


            // Duplicates are removed before joining with commas. With no entries, "1-99999" is
            // returned, and IsComplianceRule compares against that exact text to mean no id
            // restriction.
            if (evtIds.Count > 0)
            {
                evtIds = evtIds.Distinct().ToList();
                return string.Join(",", evtIds);
            }
            else
                return "1-99999";
        }

        /// <summary>
        /// Decides from a cached rule's definitions whether it counts as a compliance rule. Each
        /// failing check returns false at once, and reaching the end returns true.
        /// </summary>
        private bool IsComplianceRule(RSCache rc, Dictionary<string, string[]> dictEid)
        {
            // The RULE_DEF_1 checks run only when it is present. GetIntValue yields a nullable
            // int, and a term with no value compares as not positive in these lifted comparisons.
            string def1 = DictEx.GetStringValue(rc.dictCol2Val, "RULE_DEF_1");
            if (!string.IsNullOrEmpty(def1))
            {
                var terms = (from p in def1.Split('\t') select p.Trim()).ToArray();
                var maxRecords = DictEx.GetIntValue(terms, 0);
                var warnNum = DictEx.GetIntValue(terms, 1);
                var bEnableRule = DictEx.GetIntValue(terms, 6);
                var appCheck = DictEx.GetIntValue(terms, 5);
                var secCheck = DictEx.GetIntValue(terms, 6);

                // The rule is rejected when neither term 0 nor term 1 is positive.
                if (!(maxRecords > 0) && !(warnNum > 0)) //abnormal
                    return false;

                // bEnableRule and secCheck both come from term 6, so this test and the next both
                // require term 6 to be positive.
                if (!(bEnableRule > 0)) //abnormal
                    return false;

                // Term 5 positive, or term 6 not positive, rejects the rule.
                // GetUsedWindowsEventLogs maps term 5 to the Application log and term 6 to the
                // Security log, so a passing rule has Security on and Application off.
                if (appCheck > 0 || !(secCheck > 0))
                    return false;
            }

            var def3 = DictEx.GetStringValue(rc.dictCol2Val, "RULE_DEF_3");
            // When RULE_DEF_3 exists, its first term must be positive; TestWindowsEventLogRuleType
            // reads the same term to decide whether logs are enabled.
            if (!string.IsNullOrEmpty(def3))
            {
                var terms = (from p in def3.Split('\t') select p.Trim()).ToArray();
                var bEnableAd = DictEx.GetIntValue(terms, 0);
                if (!(bEnableAd > 0))
                    return false;
            }

            var def4 = DictEx.GetStringValue(rc.dictCol2Val, "RULE_DEF_4");
            // With no event-id definition there is no id restriction, and the rule passes.
            if (string.IsNullOrEmpty(def4))
                return true;

            // Group names are expanded through dictEid, so IdFilter receives numeric ids. The
            // catch-all text accepts the rule, including a rule that spells out exactly 1 to
            // 99999. Otherwise any id that IdFilter marks as not excluded rejects it.
            var evtIds = GetATEventIds(def4.ParseStringByNewLine(true, false), dictEid, true);
            if (evtIds == "1-99999")
                return true;
            else
                if ((new IdFilter(evtIds)).Ids.Any(m => m.bExclude == false))
                    return false;
            return true;
        }

        /// <summary>
        /// Builds the archive repository name from a connection string and a table prefix,
        /// upper-cased throughout.
        /// </summary>
        string GetRepositoryName(string ArcDBDSN, string ArcTable)
        {
            string targetReposName;
            // Both inputs empty gives "{default}". Otherwise the name is ARC_, then a database
            // part, then a table part, each falling back to a DEFAULT_ word when its input is
            // empty.
            if (string.IsNullOrEmpty(ArcDBDSN) && string.IsNullOrEmpty(ArcTable))
                targetReposName = "{default}";
            else
            {
                targetReposName = "ARC_";
                if (string.IsNullOrEmpty(ArcDBDSN))
                    targetReposName += "DEFAULT_DB_";
                else
                {
                    string serverName, dbName;
                    Utilities.ParseConnectionString(ArcDBDSN, out serverName, out dbName);
                    // Runs of characters other than letters, digits and underscore become one "_".
                    // For example, server "srv-01\inst" and database "Logs" give
                    // "srv_01_inst_Logs", then "SRV_01_INST_LOGS_".
                    targetReposName += Regex.Replace(serverName + "_" + dbName, @"[^a-zA-Z0-9_]+", "_").ToUpper() + "_";
                }

                if (string.IsNullOrEmpty(ArcTable))
                    targetReposName += "DEFAULT_TABLE_PREFIX";
                else
                    targetReposName += ArcTable.Trim('_').ToUpper();
            }

            return targetReposName;
        }

        /// <summary>
        /// Finds the time-of-day window of a rule from its "Event Occurring" line. It returns false
        /// with both outputs null when no line parses.
        /// </summary>
        bool GetRuleTimeRange(string[] lines, out string startTime, out string endTime)
        {
            startTime = null;
            endTime = null;

            ATStringTokens tokens;
            string strVal = null;
            ATTokenCompare eComp = ATTokenCompare.eInvalid;
            foreach (var line in lines)
            {
                tokens = new ATStringTokens(line);
                // Only the first line that parses fully sets the outputs and returns true. A line
                // that fails any step is skipped, and later lines are still tried.
                if (tokens.IsNextToken("Event", false) && tokens.IsNextToken("Occurring", false))
                {
                    if (!tokens.GetNextToken(ref eComp) || eComp == ATTokenCompare.eInvalid)
                        continue;
                    var eCompVal = eComp;
                    if (!tokens.GetNextToken(ref strVal))
                        continue;
                    DateTime timeVal0;
                    try
                    {
                        // The time must be exactly HH:mm in 24-hour form; ParseExact throws on
                        // anything else, and the catch drops the line. Outputs use HH:mm:ss, so
                        // the seconds are always 00.
                        timeVal0 = DateTime.ParseExact(strVal, "HH:mm", CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        continue;
                    }

                    // With no valid second operator, Before X covers 00:00:00 to X and any other
                    // operator covers X to 23:59:59. For example, "Event Occurring Before 09:30"
                    // gives 00:00:00 and 09:30:00.
                    if (!tokens.GetNextToken(ref eComp) || eComp==ATTokenCompare.eInvalid)
                    {
                        if (eCompVal == ATTokenCompare.eBefore)
                        {
                            startTime = "00:00:00";
                            endTime = timeVal0.ToString("HH:mm:ss");
                        }
                        else
                        {
                            startTime = timeVal0.ToString("HH:mm:ss");
                            endTime = "23:59:59";
                        }
                    }
                    else
                    {
                        // A second part must start with To, then an operator and another HH:mm
                        // time, or the line is skipped.
                        if (eComp != ATTokenCompare.eTo)
                            continue;

                        ATTokenCompare eCompVal2 = ATTokenCompare.eInvalid;
                        if (!tokens.GetNextToken(ref eCompVal2) || eCompVal2 == ATTokenCompare.eInvalid)
                            continue;

                        if (!tokens.GetNextToken(ref strVal))
                            continue;

                        DateTime timeVal1;
                        try
                        {
                            timeVal1 = DateTime.ParseExact(strVal, "HH:mm", CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                            continue;
                        }

                        // Before X with a second Before Y keeps 00:00:00 to X and ignores Y.
                        // Before X with any other second operator gives Y to X.
                        if (eCompVal == ATTokenCompare.eBefore)
                        {
                            if (eCompVal2 == ATTokenCompare.eBefore)
                            {
                                startTime = "00:00:00";
                                endTime = timeVal0.ToString("HH:mm:ss");
                            }
                            else
                            {
                                startTime = timeVal1.ToString("HH:mm:ss");
                                endTime = timeVal0.ToString("HH:mm:ss");
                            }
                        }
                        else
                        {
                            // A non-Before first operator at 08:00 with "To Before 17:00" gives
                            // 08:00:00 to 17:00:00. With a non-Before second operator, Y is
                            // ignored and the window runs to 23:59:59.
                            if (eCompVal2 == ATTokenCompare.eBefore)
                            {
                                startTime = timeVal0.ToString("HH:mm:ss");
                                endTime = timeVal1.ToString("HH:mm:ss");
                            }
                            else 
                            {
                                startTime = timeVal0.ToString("HH:mm:ss");
                                endTime = "23:59:59";
                            }
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the trailing text-match options of a rule line from the given token stream.
        /// </summary>
        void ParseOtherTextOptions(ATStringTokens tokens, out bool bMatchCase, out bool bMatchWholeWord, out bool bUseRegex)
        {
            // All three flags start false. Every remaining token is read as an operator until
            // GetNextToken fails, so the call uses up the rest of the line.
            bMatchCase = false;
            bMatchWholeWord = false;
            bUseRegex = false;
            ATTokenCompare eComp = ATTokenCompare.eInvalid;
            while (true)
            {
                if (!tokens.GetNextToken(ref eComp))
                    break;

                // The eNoCase token is what sets bMatchCase. Unrecognized operators are ignored,
                // and repeated options have no further effect.
                if (eComp == ATTokenCompare.eNoCase)
                    bMatchCase = true;
                else if (eComp == ATTokenCompare.eWholeWord)
                    bMatchWholeWord = true;
                else if (eComp == ATTokenCompare.eRegEx)
                    bUseRegex = true;
            }
        }

        /// <summary>
        /// Returns 0 when logs are off, 1 for the advanced view and 2 for the basic view, reading
        /// RULE_DEF_3 terms 0 and 3. A missing RULE_DEF_3 gives 0.
        /// </summary>
        int TestWindowsEventLogRuleType(RSCache rc)
        {
            bool bEnableLogs = false;
            bool bEnableAdvancedView = false;
            var def3 = DictEx.GetStringValue(rc.dictCol2Val, "RULE_DEF_3");
            if (!string.IsNullOrEmpty(def3))
            {
                var terms = (from p in def3.Split('\t') select p.Trim()).ToArray();
                var tmpVal = DictEx.GetIntValue(terms, 0);
                // A term with no value counts as off, the same as zero or a negative number.
                bEnableLogs = tmpVal.HasValue && tmpVal > 0;

                tmpVal = DictEx.GetIntValue(terms, 3);
                bEnableAdvancedView = tmpVal.HasValue && tmpVal > 0;
            }


            if (!bEnableLogs)
                return 0;

            if (bEnableAdvancedView)
                return 1;
            else
                return 2;
        }

        /// <summary>
        /// Decides from rule text lines whether the conditions need the advanced event log view.
        /// </summary>
        bool UseWindowsEventLogAdvancedView(string[] lines)
        {
            //To simplify the check, the following are considered using advanced view:
            // 1. if there is OR operator in any event
            // 2. if there are all the fields AND them together into one STRING
            // 3. if there is field overlapping 
            if (lines.Any(m => string.Compare(m, "OR", true) == 0))
                return true;

            List<string> existLocations = new List<string>();
            ATStringTokens tokens;
            string strVal = null;
            ATTokenCompare eComp = ATTokenCompare.eInvalid;
            foreach (var line in lines)
            {
                tokens = new ATStringTokens(line);
                if (tokens.IsNextToken("Event", false))
                {
                    // Event With lines are the id conditions that GetATEventIds reads, and they do
                    // not affect the view choice.
                    if (tokens.IsNextToken("With", true))
                        continue;

                    if (!tokens.GetNextToken(ref eComp) || eComp == ATTokenCompare.eInvalid)
                        continue;
                    // All and Any carry no search string. Other operators need the word String
                    // followed by a value, which is read but not used here.
                    if (eComp == ATTokenCompare.eAll || eComp == ATTokenCompare.eAny)
                    {
                        strVal = string.Empty;
                    }
                    else
                    {
                        if (!tokens.IsNextToken("String", false))
                            continue;
                        if (!tokens.GetNextToken(ref strVal))
                            continue;
                    }
                    
                    if (!tokens.IsNextToken("From", false))
                        continue;
                    if (!tokens.IsNextToken("Event", false))
                        continue;
                    // After From Event Fields:, one more token is read and set aside before the
                    // field names are collected.
                    if (!tokens.IsNextToken("Fields:", false))
                        continue;
                    if (!tokens.GetNextToken(ref strVal))
                        continue;

                    List<string> locations = new List<string>();
                    // Collects consecutive field names: Source, Category, Text or User in any
                    // case, or a token shaped UserData(...). The first other token is pushed back
                    // by restoring tokens.index, which ends the list.
                    while (true)
                    {
                        int iTokenIndex = tokens.index;
                        if (!tokens.GetNextToken(ref strVal))
                            break;
                        if (string.Compare(strVal, "Source", true) != 0 && string.Compare(strVal, "Category", true) != 0 && string.Compare(strVal, "Text", true) != 0 && string.Compare(strVal, "User", true) != 0)
                        {
                            if (!strVal.StartsWith("UserData(") || !strVal.EndsWith(")"))
                            {
                                tokens.index = iTokenIndex;
                                break;
                            }
                        }
                        locations.Add(strVal);
                    }

                    // More than one field in one condition means the fields are combined into one
                    // string search, so the advanced view is needed.
                    if (locations.Count > 1)
                        return true;

                    // A field already used by an earlier condition counts as overlap.
                    // List.Contains is case-sensitive here, so Source and source count as
                    // different fields.
                    if (existLocations.Any(m=>locations.Contains(m)))
                        return true;
                    existLocations.AddRange(locations);
                    existLocations = existLocations.Distinct().ToList();
                    
                }
            }

            return false;
        }

        /// <summary>
        /// Lists the event log names a rule reads from its RULE_DEF_1 definition. An empty
        /// definition gives an empty list.
        /// </summary>
        List<string> GetUsedWindowsEventLogs(RSCache rc)
        {
            List<string> lst = new List<string>();
            var def1 = DictEx.GetStringValue(rc.dictCol2Val, "RULE_DEF_1");
            if (!string.IsNullOrEmpty(def1))
            {
                var terms = (from p in def1.Split('\t') select p.Trim()).ToArray();
                // Terms 5 to 10 are on/off flags for six named logs, and only a positive value
                // turns a log on.
                var tVal = DictEx.GetIntValue(terms, 5);
                if (tVal.HasValue && tVal > 0)
                    lst.Add("Application");
                tVal = DictEx.GetIntValue(terms, 6);
                if (tVal.HasValue && tVal > 0)
                    lst.Add("Security");
                tVal = DictEx.GetIntValue(terms, 7);
                if (tVal.HasValue && tVal > 0)
                    lst.Add("System");
                tVal = DictEx.GetIntValue(terms, 8);
                if (tVal.HasValue && tVal > 0)
                    lst.Add("File Replication Service");
                tVal = DictEx.GetIntValue(terms, 9);
                if (tVal.HasValue && tVal > 0)
                    lst.Add("Directory Service");
                tVal = DictEx.GetIntValue(terms, 10);
                if (tVal.HasValue && tVal > 0)
                    lst.Add("DNS Server");

                // Term 15 holds extra log names separated by commas. Each is trimmed, empty names
                // are dropped and the whole list is sorted, but repeats are kept, so an extra
                // Security next to term 6 appears twice.
                string strVal = DictEx.GetStringValue(terms, 15);
                if (!string.IsNullOrEmpty(strVal))
                    lst.AddRange((from p in strVal.Split(',') select p.Trim() ).ToArray() );
                lst.RemoveAll(m => string.IsNullOrEmpty(m));
                lst.Sort();
            }
            return lst;
        }

    }
}
