/*
 * Turns one imported rule row, held in an RSCache's column-to-value dictionary, into the fields
 * and child rows of a typed rule entity. FillRuleBaseInfo copies the columns that every rule kind
 * shares. Each Import method reads some of the RULE_DEF_1 to RULE_DEF_4 columns for one rule kind.
 * It splits their tab-, newline-, comma-, semicolon- and control-character-delimited text and
 * remaps legacy option codes and comparison words to the target model's codes. Before a child
 * collection is rebuilt, its existing rows are marked Deleted in the Entity Framework context, and
 * new rows get fresh uuids, a mother_uuid pointing at the parent and a rank in input order.
 */
using PelvatraCommon;
using PelvatraDataCommon;
using PelvatraOmegaCommon;
using PelvatraOmegaCore;
using PelvatraOmega_DATA.Models;
using log4net;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;

namespace WelmeRio {
    /// <summary>
    /// Holds only static extension methods and one logger, so there is no shared state between
    /// calls. Each method changes only the rule object it is given and, for child rows, the entity
    /// states in the context passed in.
    /// </summary>
    static class RuleEx {

        /// <summary>
        /// Copies the columns common to every rule kind from the row into rule. Integer flags count
        /// as true only when positive, so a missing, zero or negative value gives false. FOLDER has
        /// leading and trailing backslashes trimmed, so \Apps\Web\ becomes Apps\Web, and a null
        /// FOLDER stays null through the null-conditional call. LOGEACH_AFTER, OCCURRENCE and
        /// RESET_AFTER stay nullable, so an absent column leaves those fields null rather than
        /// zero.
        /// </summary>
        public static void FillRuleBaseInfo(this RSCache rc, IRuleBaseInfo rule, Guid rule_type) {
            rule.rule_type = rule_type;
            rule.description = rc.dictCol2Val.GetStringValue("DESCRIPTION");
            rule.folderPath = rc.dictCol2Val.GetStringValue("FOLDER")?.Trim('\\');
            rule.console_comment = rc.dictCol2Val.GetStringValue("CONSOLE_COMMENT");
            // HAS_PREDICTOR is stored as save_to_apu, using the same positive-means-true rule as
            // the other flags.
            rule.save_to_apu = (rc.dictCol2Val.GetIntValue("HAS_PREDICTOR") ?? 0) > 0;
            rule.logeach = ((rc.dictCol2Val.GetIntValue("LOGEACH") ?? 0) > 0);
            rule.logeach_after = rc.dictCol2Val.GetIntValue("LOGEACH_AFTER");
            rule.check_occurrence = ((rc.dictCol2Val.GetIntValue("CHECK_OCCURRENCE") ?? 0) > 0);
            rule.occurrence = rc.dictCol2Val.GetIntValue("OCCURRENCE");
            rule.reset_after = rc.dictCol2Val.GetIntValue("RESET_AFTER");
        }

        /// <summary>
        /// Splits a counter path of the form \Object(Instance)\Counter into three parts, leaving
        /// any part it cannot find as an empty string. For example, \Processor(_Total)\% Processor
        /// Time yields the object Processor, the instance _Total and the counter % Processor Time.
        /// \Memory\Available Bytes yields the object Memory, no instance and the counter Available
        /// Bytes. All three outputs are set first, so every early return still leaves each out
        /// parameter assigned.
        /// </summary>
        public static void ParseCounterPath(this string path, out string PerfObject, out string PerfCounter, out string PerfInstance) {
            PerfObject = string.Empty;
            PerfCounter = string.Empty;
            PerfInstance = string.Empty;
            // Text without a leading backslash is not treated as a counter path, and all three
            // parts stay empty.
            if(path.StartsWith("\\") == false)
                return;
            path = path.Substring(1);

            // The first backslash after the leading one ends the object part. Everything after it,
            // including any further backslashes, becomes the counter name.
            int n = path.IndexOf('\\');
            if(n < 0)
                return;
            PerfCounter = path.Substring(n + 1).Trim();
            path = path.Substring(0, n);

            // Without an opening parenthesis, the whole object part is the object name and there
            // is no instance.
            n = path.IndexOf('(');
            if(n < 0) {
                PerfObject = path;
                return;
            }
            // An instance is only taken when the object part ends in a closing parenthesis. For
            // \Disk(C\Reads, the counter is still Reads, but the object and the instance both stay
            // empty.
            if(path.EndsWith(")")) {
                PerfObject = path.Substring(0, n).Trim();
                path = path.Substring(n + 1);
                // Drops the final parenthesis and keeps everything between the first ( and the
                // last ). A(b(c)) therefore gives the object A and the instance b(c).
                PerfInstance = path.Substring(0, path.Length - 1).Trim();
            }
        }

        /// <summary>
        /// Resolves a rule uuid to a folder path. A value already in dictCache is returned
        /// directly. Otherwise the embedded XML resource is parsed and its RULE elements are
        /// scanned for a matching uuid attribute. The result is path\name, or just name when the
        /// path attribute is missing or empty, and null when no element matches. This method only
        /// reads dictCache, so each miss parses the resource again.
        /// </summary>
        public static string GetATFolderName(this Guid uuid_AT, ref Dictionary<Guid, string> dictCache) {
            if(dictCache.ContainsKey(uuid_AT) == true)
                return dictCache[uuid_AT];

            // The resource stream is wrapped in a StreamReader that the using block disposes. The
            // whole XML document is loaded before the search starts.
            using(System.IO.StreamReader sr = new StreamReader(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("WelmeRio.JSON.PRODUCT.ARGENT_GUARDIAN_ULTRA.XML"))) {
                XmlDocument doc = new XmlDocument();
                doc.Load(sr);

                foreach(XmlNode node in doc.DocumentElement.SelectNodes("/PRODUCT/RULES/RULE")) {
                    // Elements whose uuid attribute does not parse as a Guid are passed over. The
                    // first element that matches returns at once, so later duplicates are never
                    // seen.
                    if(Guid.TryParse(node.Attributes["uuid"].Value, out Guid uuid) && uuid == uuid_AT) {
                        string path = node.Attributes["path"]?.Value;
                        string fn = node.Attributes["name"].Value;
                        // For example, a path of Servers and a name of Disk Space give
                        // Servers\Disk Space.
                        if(string.IsNullOrEmpty(path))
                            return fn;
                        return path + "\\" + fn;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Fills a command rule from two columns. RULE_DEF_1 holds five tab-separated fields for
        /// the command, its parameters, a timeout and a flag. RULE_DEF_2 holds tokens with
        /// conditions on the process exit code and on the command's output. Output texts are
        /// collected so that several of them can be merged after the loop, either into a comma list
        /// when any OR appeared or into one lookahead regular expression that requires all of them.
        /// The method always returns true.
        /// </summary>
        public static bool ImportCommand(this RSCache rc, OmegaBaselineRuleTable rule, PelvatraOmega_DATA.PelvatraOmega_DataContext context) {
            OmegaRuleCommandTable r = rule as OmegaRuleCommandTable;

            string def = rc.dictCol2Val.GetStringValue("RULE_DEF_1");
            if(string.IsNullOrEmpty(def) == false) {
                // Each tab-separated field is trimmed before it is read by position.
                string[] cols = Array.ConvertAll<string, string>(def.Split('\t'), (p) => {
                    return p.Trim();
                }).ToArray();

                // Only an exact five-field definition is used. With any other count the command
                // fields keep their current values, and the fifth field is never read.
                if(cols.Length == 5) {
                    r.command = cols.GetStringValue(0);
                    r.parameters = cols.GetStringValue(1);
                    r.timeout = cols.GetIntValue(2);
                    // fina is true only for a positive fourth field. A missing value falls back to
                    // 0 and gives false.
                    r.fina = (cols.GetIntValue(3) ?? 0) > 0;
                }
            }

            def = rc.dictCol2Val.GetStringValue("RULE_DEF_2");
            if(string.IsNullOrEmpty(def) == false) {
                // Conditions are checked token by token. Bare parentheses are ignored, and an OR
                // token only changes how several output values are merged at the end.
                string[] tokens = def.ParseStringByNewLine();

                List<string> values = new List<string>();

                // bOR records whether any OR appeared at all, not where. A single OR among several
                // conditions therefore makes the whole set comma-joined.
                bool bOR = false;
                foreach(string token in tokens) {
                    if(token == "(" || token == ")")
                        continue;
                    if(string.Compare(token, "OR", true) == 0) {
                        bOR = true;
                        continue;
                    }

                    // Exit-code conditions become an exitcode range plus an exclude flag, with
                    // 9999 as the upper bound. Less Than c is written as exclude c-9999, and
                    // Greater Than c as include (c+1)-9999. For example, Less Than Or Equal 3
                    // gives exclude 4-9999, which leaves 0 to 3. Backtracking lets the Or Equal
                    // forms match even though the shorter names come first in the alternation.
                    Match m = Regex.Match(token, @"Exit Code Of Process (Less Than|Less Than Or Equal|Equal|Greater Than|Greater Than Or Equal|Not Equal) (\d+)", RegexOptions.IgnoreCase);
                    if(m?.Success == true) {
                        int c = int.Parse(m.Groups[2].Value);
                        // Group 1 is upper-cased because the match ignores case but the case
                        // labels are upper-case.
                        switch(m.Groups[1].Value.ToUpper()) {
                        case "LESS THAN":
                            r.exclude = true;
                            // Excluding c and everything above it leaves only values below c.
                            r.exitcode = $"{c}-9999";
                            break;
                        case "LESS THAN OR EQUAL":
                            r.exclude = true;
                            r.exitcode = $"{c + 1}-9999";
                            break;
                        case "EQUAL":
                            r.exclude = false;
                            r.exitcode = c.ToString();
                            break;
                        case "GREATER THAN":
                            r.exclude = false;
                            r.exitcode = $"{c + 1}-9999";
                            break;
                        case "GREATER THAN OR EQUAL":
                            r.exclude = false;
                            r.exitcode = $"{c}-9999";
                            break;
                        // Not Equal excludes exactly one code, so every other exit code passes.
                        case "NOT EQUAL":
                            r.exclude = true;
                            r.exitcode = c.ToString();
                            break;
                        }
                        // Each exit-code condition overwrites exitcode and exclude, so with
                        // several such conditions the last one is kept.
                        continue;
                    }

                    // Captures the mode, the quoted text and any trailing qualifiers. The greedy
                    // (.+) runs to the last quote before the rest, so quotes inside the text stay
                    // part of the value.
                    m = Regex.Match(token, @"Content Of Command Line Output (Contains String|Does Not Contain String) ""(.+)""(.*)", RegexOptions.IgnoreCase);
                    if(m?.Success == true) {
                        r.value = m.Groups[2].Value;
                        // Every output value is remembered so that several of them can be merged
                        // after the loop. r.value is also set here, so a single condition needs no
                        // merge.
                        values.Add(r.value);
                        string s = m.Groups[3].Value?.Trim();
                        // Plain-text conditions use code 2 for Contains String and 3 for Does Not
                        // Contain String. The (Regular Expression) marker moves them to 4 and 5.
                        if(s.IndexOf("(Regular Expression)") < 0) {
                            r.condition = m.Groups[1].Value == "Contains String" ? 2 : 3;
                        } else {
                            r.condition = m.Groups[1].Value == "Contains String" ? 4 : 5;
                            // Only a regular-expression Contains String condition can carry a
                            // numeric comparison on the captured value and a save-as-instance
                            // option.
                            if(r.condition == 4) {
                                s = s.Replace("(Regular Expression)", "").Trim();
                                // Numeric comparisons map to group_compare, with the bound shifted
                                // so that strict and non-strict forms share a code. Less than or
                                // Equal n becomes code 3 with n+1, and Greater than or Equal n
                                // becomes code 2 with n-1. For example, (Numeric Greater than or
                                // Equal 10) gives code 2 with the value 9. Every branch sets group
                                // to 0.
                                m = Regex.Match(s, @"\(Numeric (Less than|Less than or Equal|Equal|Greater than or Equal|Greater than|Not Equal) (\d+)\)", RegexOptions.IgnoreCase);
                                if(m?.Success == true) {
                                    int n = int.Parse(m.Groups[2].Value);
                                    switch(m.Groups[1].Value.ToUpper()) {
                                    case "LESS THAN":
                                        r.group = 0;
                                        r.group_compare = 3;
                                        r.group_value_1 = n;
                                        break;
                                    case "LESS THAN OR EQUAL":
                                        r.group = 0;
                                        r.group_compare = 3;
                                        r.group_value_1 = n + 1;
                                        break;
                                    case "EQUAL":
                                        r.group = 0;
                                        r.group_compare = 0;
                                        r.group_value_1 = n;
                                        break;
                                    case "GREATER THAN":
                                        r.group = 0;
                                        r.group_compare = 2;
                                        r.group_value_1 = n;
                                        break;
                                    case "GREATER THAN OR EQUAL":
                                        r.group = 0;
                                        r.group_compare = 2;
                                        r.group_value_1 = n - 1;
                                        break;
                                    case "NOT EQUAL":
                                        r.group = 0;
                                        r.group_compare = 1;
                                        r.group_value_1 = n;
                                        break;
                                    }

                                    // The save-as-instance option is only looked for after a
                                    // numeric comparison matched. This match is case-sensitive,
                                    // unlike the others here.
                                    m = Regex.Match(s, @"\(Save As Instance (.+)\)");
                                    if(m?.Success == true) {
                                        r.perf_value = m.Groups[1].Value;
                                        r.save_to_apu = true;
                                    }
                                }
                            }
                        }
                        continue;
                    }
                }

                // A single output condition is used as parsed. With several, OR joins the values
                // with commas, while AND builds one pattern of lookaheads with each value escaped
                // and its spaces turned into \s. For example, the values disk full and error give
                // ^(?=.*disk\sfull)(?=.*error).*$. The condition then becomes 5 if the last parsed
                // condition was plain Does Not Contain (3), and 4 otherwise.
                if(values.Count > 1) {
                    if(bOR == true) {
                        r.value = string.Join(",", values);
                    } else {
                        r.condition = r.condition == 3 ? 5 : 4;
                        r.value = "^";
                        foreach(string v in values) {
                            string s = Utilities.EscapeRegexReserved(v).Replace(" ", "\\s");
                            r.value += $"(?=.*{s})";
                        }
                        r.value += ".*$";
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Fills a Down rule from RULE_DEF_1. That column is empty, the single value 9 for a
        /// cascade of checks, or a tab-separated simple definition whose first field selects the
        /// option. The cascade path rebuilds omegaruledowncascadelogics from RULE_DEF_2 and stores
        /// each step's settings as JSON parameters. The simple path writes comparable settings into
        /// the rule's own columns, reading RULE_DEF_2, RULE_DEF_3 or RULE_DEF_4 depending on the
        /// option. vendor only matters for legacy option 6. Every path returns true.
        /// </summary>
        public static bool ImportDown(this RSCache rc, OmegaBaselineRuleTable rule, PelvatraOmega_DATA.PelvatraOmega_DataContext context, string vendor = null) {
            OmegaRuleDownTable r = rule as OmegaRuleDownTable;

            // folderPath is cleared before any branch, so even the empty-definition return leaves
            // it null.
            r.folderPath = null;

            string def = rc.dictCol2Val.GetStringValue("RULE_DEF_1");
            // An empty definition falls back to option 3 with count 10, ttl 60, buffer 32 and loss
            // 90. A warning with the rule name is logged so that the rule can be set up by hand.
            if(string.IsNullOrEmpty(def)) {
                r.option = 3;
                r.ping_blast_count = 10;
                r.ping_blast_ttl = 60;
                r.ping_blast_buffer_size = 32;
                r.ping_blast_loss = 90;

                log.WarnFormat(" {0} *** MANUAL DEFINITION IS REQUIRED *** Empty Rule.", rule.name);
                return true;
            }

            // check composite
            if(def == "9") {
                // A definition of exactly 9 marks a cascade. The rule itself gets option 11, and
                // all detail lives in the cascade rows built below.
                r.option = 11;

                // Existing cascade rows are marked Deleted in the context, and the new rows are
                // added to the same collection. ToList takes a snapshot before the loop changes
                // any entity state.
                if(r.omegaruledowncascadelogics == null) {
                    r.omegaruledowncascadelogics = new List<OmegaRuleDownCascadeLogicTable>();
                } else {
                    foreach(OmegaRuleDownCascadeLogicTable l in r.omegaruledowncascadelogics.ToList()) {
                        context.Entry(l).State = System.Data.Entity.EntityState.Deleted;
                    }
                }

                string def2 = rc.dictCol2Val.GetStringValue("RULE_DEF_2");
                string[] lines = def2?.ParseStringByNewLine(true, true);
                if(lines?.Length > 0) {
                    List<string> ls = new List<string>();
                    // Lines are regrouped first. A line starting with 9 and \x01 opens a
                    // multi-line entry. Each following line that is longer than two characters and
                    // has \x02 as its second character is appended to it with CRLF. For example, a
                    // 9\x01 line followed by a\x02x and b\x02y forms one three-line entry, and the
                    // next line without \x02 at index 1 starts a new entry.
                    for(int i = 0; i < lines.Length; i++) {
                        string s = lines[i];
                        if(s.StartsWith("9\x01")) {
                            for(int j = i + 1; j < lines.Length; j++) {
                                string t = lines[j];
                                if(t.Length <= 2 || t[1] != '\x02')
                                    break;
                                s += "\r\n" + t;
                                // i moves forward together with j, so the outer loop does not
                                // visit merged lines again.
                                i++;
                            }
                        }
                        ls.Add(s);
                    }
                    lines = ls.ToArray();

                    int rank = 0;
                    foreach(string line in lines) {
                        // Each entry is split on \x01 and trimmed. Field 0 is the legacy option
                        // code, fields 1 and 2 are the success and failure values, and the
                        // remaining fields form the option's own definition.
                        string[] cols = Array.ConvertAll<string, string>(line.Split('\x01'), (p) => {
                            return p.Trim();
                        }).ToArray();

                        // Entries with fewer than three fields are dropped, and they do not use up
                        // a rank number.
                        if(cols.Length >= 3) {
                            // An empty success field defaults to 1 and an empty failure field to
                            // 0.
                            int success = cols.GetIntValue(1) ?? 1;
                            int failure = cols.GetIntValue(2) ?? 0;

                            string parameters = null;
                            string option_def = string.Empty;
                            // Fields from index 3 on are joined again with \x01. The ~~[[...]]~~
                            // markers are then turned back into \x01, \x02 and CRLF, so a
                            // definition can hold those characters without breaking the split
                            // above.
                            for(int i = 3; i < cols.Length; i++) {
                                if(i > 3)
                                    option_def += '\x01';
                                option_def += cols[i];
                            }
                            option_def = option_def.Replace("~~[[#1]]~~", "\x01");
                            option_def = option_def.Replace("~~[[#2]]~~", "\x02");
                            option_def = option_def.Replace("~~[[CRLF]]~~", "\r\n");

                            // Legacy codes are remapped: 0 stays 0, 1 becomes 4, 2 becomes 9, 4
                            // becomes 1, 5 becomes 8, 6 becomes 10, 7 becomes 5, 8 becomes 6 and 9
                            // becomes 3. A code of 3, any other number or an empty field gives 2.
                            // The simple path below uses the same table, except for one vendor
                            // case on 6.
                            int option = cols.GetIntValue(0) ?? 3;
                            switch(option) {
                            case 0:
                                option = 0;
                                // Option 0 reads semicolon-separated timeout: and retry: settings,
                                // matched without regard to case and defaulting to 3 and 0. A
                                // value that fails int.Parse keeps its default. For example,
                                // timeout:5;retry:2 gives JSON with timeout 5 and retry 2. With an
                                // empty definition, parameters stays null.
                                if(string.IsNullOrEmpty(option_def) == false) {
                                    int timeout = 3;
                                    int retry = 0;

                                    string[] sub_cols = Array.ConvertAll<string, string>(option_def .Split(';'), (p) => {
                                        return p.Trim();
                                    }).ToArray();
                                    foreach(string sub_col in sub_cols) {
                                        if(sub_col.ToLower().StartsWith("timeout:")) {
                                            try {
                                                timeout = int.Parse(sub_col.Substring("timeout:".Length));
                                            } catch { }
                                        } else if(sub_col.ToLower().StartsWith("retry:")) {
                                            try {
                                                retry = int.Parse(sub_col.Substring("retry:".Length));
                                            } catch { }
                                        }
                                    }

                                    JObject jObject = new JObject();
                                    jObject.Add("timeout", timeout);
                                    jObject.Add("retry", retry);
                                    parameters = jObject.ToString();
                                }
                                break;
                            case 1:
                                option = 4;
                                    {
                                    // Option 4 always gets rpc_packet_privacy false, whatever its
                                    // definition says.
                                    JObject jObject = new JObject();
                                    jObject.Add("rpc_packet_privacy", false);
                                    parameters = jObject.ToString();
                                }
                                break;
                            case 2:
                                option = 9;
                                    {
                                    JObject jObject = new JObject();
                                    // The path is the trimmed cols[3] as split. It is not the
                                    // joined option_def, so the marker replacement above does not
                                    // apply to it.
                                    jObject.Add("path", cols.GetStringValue(3));
                                    parameters = jObject.ToString();
                                }
                                break;
                            default:
                                option = 2;
                                break;
                            case 4:
                                // Option 1 reads port: (default 25) and script: settings from
                                // semicolon-separated parts. ssl is always No SSL. The protocol
                                // array is only added when at least one script line was parsed.
                                option = 1;
                                if(string.IsNullOrEmpty(option_def) == false) {
                                        {
                                        int port = 25;
                                        string[] sub_cols = Array.ConvertAll<string, string>(option_def.Split(';'), (p) => {
                                            return p.Trim();
                                        }).ToArray();

                                        JArray jArray = new JArray();
                                        foreach(string sub_col in sub_cols) {
                                            if(sub_col.ToLower().StartsWith("port:")) {
                                                try {
                                                    port = int.Parse(sub_col.Substring("port:".Length));
                                                } catch { }
                                            } else if(sub_col.ToLower().StartsWith("script:")) {
                                                // The script text is split on \x01 into SEND and
                                                // EXPECT lines, each of which becomes a JSON object.
                                                // Any exception here is swallowed, and the objects
                                                // already added to jArray are kept.
                                                try {
                                                    string[] lines2 = Array.ConvertAll<string, string>(sub_col.Substring("script:".Length).Split('\x01'), (p) => {
                                                        return p.Trim();
                                                    }).ToArray();
                                                    for(int i = 0; i < lines2.Length; i++) {
                                                        string line2 = lines2[i];
                                                        OmegaRuleDownScriptTable item = new OmegaRuleDownScriptTable();
                                                        // SEND takes the text between the surrounding quotes
                                                        // as its keywords. If either quote is missing, the
                                                        // item is still added with its keywords left unset.
                                                        if(line2.Length >= 4 && line2.Substring(0, 4).ToUpper() == "SEND") {
                                                            item.send = true;

                                                            string t = line2.Substring(4).Trim();
                                                            if(t.StartsWith("\"") && t.EndsWith("\"")) {
                                                                item.keywords = t.Substring(1, t.Length - 2);
                                                            }
                                                        } else if(line2.Length >= 6 && line2.Substring(0, 6).ToUpper() == "EXPECT") {
                                                            item.send = false;

                                                            string t = line2.Substring(6).Trim();
                                                            if(t.StartsWith("\"") == false) continue;
                                                            t = t.Substring(1);
                                                            int n = t.IndexOf("\"");
                                                            if(n < 0) continue;
                                                            item.keywords = t.Substring(0, n);

                                                            t = t.Substring(n + 1).Trim();
                                                            string [] arr = Array.ConvertAll<string, string>(t.Split(','), (p) => {
                                                                return p.Trim();
                                                            }).ToArray();
                                                            if(arr.Length >= 2) {
                                                                try {
                                                                    item.match_case = bool.Parse(arr[1]);
                                                                } catch { }
                                                            }
                                                            if(arr.Length >= 3) {
                                                                try {
                                                                    item.end_with_newline = bool.Parse(arr[2]);
                                                                } catch { }
                                                            }
                                                        } else {
                                                            // A line that starts with neither SEND nor EXPECT is
                                                            // skipped and adds nothing to the array.
                                                            continue;
                                                        }

                                                        JObject jObject4 = new JObject();
                                                        jObject4.Add("send", item.send);
                                                        jObject4.Add("keywords", item.keywords);
                                                        jObject4.Add("match_case", item.match_case);
                                                        // use_regexp is never set in this parser, so it
                                                        // carries the value the new OmegaRuleDownScriptTable
                                                        // started with.
                                                        jObject4.Add("use_regexp", item.use_regexp);
                                                        jObject4.Add("end_with_newline", item.end_with_newline);
                                                        jArray.Add(jObject4);
                                                    }
                                                } catch { }
                                            }
                                        }

                                        JObject jObject = new JObject();
                                        jObject.Add("port", port);
                                        jObject.Add("ssl", "No SSL");
                                        if(jArray.Count > 0)
                                            jObject.Add("protocol", jArray);
                                        parameters = jObject.ToString();
                                    }
                                }
                                break;
                            case 5:
                                option = 8;
                                break;
                            case 6:
                                option = 10;
                                break;
                            case 7:
                                option = 5;
                                break;
                            case 8:
                                option = 6;
                                break;
                            case 9:
                                // Option 3 parses five tab-separated fields. Fields 0, 1 and 2 are
                                // the count, the buffer size and the ttl, and field 4 holds
                                // newline-separated loss and latency conditions.
                                option = 3;
                                    {
                                    int? ping_count = default(int?);
                                    int? ping_ttl = default(int?);
                                    int? ping_buffer = default(int?);
                                    int? ping_latency = default(int?);
                                    int? ping_loss = default(int?);
                                    bool defaultValue = false;
                                    if(string.IsNullOrEmpty(option_def) == true) {
                                        defaultValue = true;
                                    } else {
                                        string[] cols2 = Array.ConvertAll<string, string>(option_def.Split('\t'), (p) => {
                                            return p.Trim();
                                        }).ToArray();
                                        // Any field count other than five marks the defaults.
                                        // Parsing still continues, but the defaults block below
                                        // then overwrites every ping value.
                                        if(cols2.Length != 5)
                                            defaultValue = true;
                                        ping_count = cols2.GetIntValue(0);
                                        ping_buffer = cols2.GetIntValue(1);
                                        ping_ttl = cols2.GetIntValue(2);

                                        // AND and OR tokens are skipped, so all conditions apply
                                        // regardless of the logic between them.
                                        string[] pings = cols2.GetStringValue(4).ParseStringByNewLine();
                                        foreach(string ping in pings) {
                                            if(ping.ToUpper() == "AND" || ping.ToUpper() == "OR")
                                                continue;

                                            // Each condition is code\x02value. Code 0 multiplies
                                            // the value by 100 and divides it by the ping count,
                                            // or by 10 when the count is missing or not positive.
                                            // Code 1 is taken as the loss directly, and code 2
                                            // sets the latency. For example, a count of 20 and
                                            // 0\x025 give 5*100/20 = 25. Other codes are ignored.
                                            string[] arr = ping.Split('\x02');
                                            if(arr.Length != 2)
                                                continue;
                                            int p = int.Parse(arr[0]);
                                            switch(p) {
                                            case 0:
                                                int n = int.Parse(arr[1]) * 100;
                                                ping_loss = n / (ping_count > 0 ? ping_count.Value : 10);
                                                break;
                                            case 1:
                                                ping_loss = int.Parse(arr[1]);
                                                break;
                                            case 2:
                                                ping_latency = int.Parse(arr[1]);
                                                break;
                                            }
                                        }
                                    }
                                    if(defaultValue == true) {
                                        ping_count = 10;
                                        ping_ttl = 60;
                                        ping_buffer = 32;
                                        ping_latency = default(int?);
                                        ping_loss = 90;
                                    }
                                    JObject jObject = new JObject();
                                    // The ?? fallbacks cover a five-field definition whose first
                                    // three fields were empty or unreadable.
                                    jObject.Add("count", ping_count ?? 10);
                                    jObject.Add("buffer_size", ping_buffer ?? 32);
                                    jObject.Add("ttl", ping_ttl ?? 60);
                                    // latency and loss are only written when known, so a
                                    // definition without those conditions produces JSON without
                                    // those keys.
                                    if(ping_latency.HasValue) {
                                        jObject.Add("latency", ping_latency);
                                    }
                                    if(ping_loss.HasValue) {
                                        jObject.Add("loss", ping_loss);
                                    }
                                    parameters = jObject.ToString();
                                }
                                break;
                            }

                            // Each kept entry becomes a cascade row with a new uuid, linked by
                            // mother_uuid. Its rank runs 1, 2, 3 and so on in the order of the
                            // regrouped lines.
                            OmegaRuleDownCascadeLogicTable csl = new OmegaRuleDownCascadeLogicTable() {
                                uuid = Guid.NewGuid(),
                                mother_uuid = r.uuid,
                                option = option,
                                parameters = parameters,
                                success = success,
                                failure = failure,
                                rank = ++rank
                            };
                            r.omegaruledowncascadelogics.Add(csl);
                        }
                    }
                }

                return true;
            }

            // The simple path needs four to six tab-separated fields. With any other count, only
            // folderPath has been changed.
            if(string.IsNullOrEmpty(def) == false) {
                string[] cols = Array.ConvertAll<string, string>(def.Split('\t'), (p) => {
                    return p.Trim();
                }).ToArray();

                if(cols.Length == 4 || cols.Length == 5 || cols.Length == 6) {
                    // Field 0 is the legacy option, remapped below with the same table as the
                    // cascade path. Field 2 gives save_response_time.
                    r.option = cols.GetIntValue(0) ?? 0;
                    r.save_response_time = cols.GetBoolValue(2) ?? false;

                    switch(r.option) {
                    case 0:
                        r.option = 0;

                        // Option 0 reads extra settings from RULE_DEF_4, which needs exactly five
                        // tab fields: ping_first, a double-check method code, the API timeout, the
                        // API retry count and a UNC path. Anything else leaves those fields as
                        // they were.
                        def = rc.dictCol2Val.GetStringValue("RULE_DEF_4");
                        if(string.IsNullOrEmpty(def))
                            break;

                        cols = Array.ConvertAll<string, string>(def.Split('\t'), (p) => {
                            return p.Trim();
                        }).ToArray();
                        if(cols.Length != 5)
                            break;

                        // Each setting is wrapped in its own try, so one failed read does not stop
                        // the others.
                        try {
                            r.ping_first = cols.GetBoolValue(0) ?? false;
                        } catch { }
                        try {
                            int res = cols.GetIntValue(1) ?? 0;
                            // A method code of 0 or less turns double_check off. Codes 1, 2 and 3
                            // turn it on and map to final_method 1, 2 and 4. Any other positive
                            // code turns it on and leaves final_method unchanged.
                            if(res <= 0) {
                                r.double_check = false;
                            } else {
                                r.double_check = true;
                                switch(res) {
                                case 1:
                                    r.final_method = 1;
                                    break;
                                case 2:
                                    r.final_method = 2;
                                    break;
                                case 3:
                                    r.final_method = 4;
                                    break;
                                }
                            }
                        } catch { }
                        try {
                            r.api_timeout = cols.GetIntValue(2);
                        } catch { }
                        try {
                            r.api_retry = cols.GetIntValue(3);
                        } catch { }
                        try {
                            r.final_unc_path = cols.GetStringValue(4);
                        } catch { }
                        break;
                    case 1:
                        r.option = 4;
                        break;
                    case 2:
                        r.option = 9;
                        // Option 9 stores field 3 as the path whose existence is checked.
                        r.exist_file_path = cols.GetStringValue(3);
                        break;
                    default:
                        r.option = 2;
                        break;
                    case 4:
                        r.option = 1;
                        try {
                            // Option 1 takes the port from field 1 and then rebuilds the script
                            // rows from the lines of RULE_DEF_2.
                            r.tcp_port = cols.GetIntValue(1);
                        } catch { }

                        // Old script rows are marked Deleted before RULE_DEF_2 is checked, so they
                        // are removed even when that column is empty.
                        if(r.omegaruledownscripts == null) {
                            r.omegaruledownscripts = new List<OmegaRuleDownScriptTable>();
                        } else {
                            foreach(OmegaRuleDownScriptTable l in r.omegaruledownscripts.ToList()) {
                                context.Entry(l).State = System.Data.Entity.EntityState.Deleted;
                            }
                        }

                        def = rc.dictCol2Val.GetStringValue("RULE_DEF_2");
                        if(string.IsNullOrEmpty(def))
                            break;

                        // Splitting on \n and trimming also removes the \r left by CRLF line ends.
                        string[] lines = Array.ConvertAll<string, string>(def.Split('\n'), (p) => {
                            return p.Trim();
                        }).ToArray();

                        int rank = 0;
                        foreach(string line in lines) {
                            // Each row gets a new uuid and mother_uuid before it is known whether
                            // the line parses. Rows that fail are simply never added.
                            OmegaRuleDownScriptTable item = new OmegaRuleDownScriptTable() { uuid = Guid.NewGuid(), mother_uuid = r.uuid };
                            // Unlike the cascade script, a SEND line is only kept when its text is
                            // fully quoted. Only kept rows consume a rank, so the ranks stay
                            // consecutive.
                            if(line.Length >= 4 && line.Substring(0, 4).ToUpper() == "SEND") {
                                item.send = true;

                                string t = line.Substring(4).Trim();
                                if(t.StartsWith("\"") && t.EndsWith("\"")) {
                                    item.keywords = t.Substring(1, t.Length - 2);
                                    item.rank = ++rank;
                                    r.omegaruledownscripts.Add(item);
                                }
                            } else if(line.Length >= 6 && line.Substring(0, 6).ToUpper() == "EXPECT") {
                                // EXPECT lines use the same layout as in the cascade script:
                                // quoted keywords, then comma-separated parts with match_case at
                                // index 1 and end_with_newline at index 2.
                                item.send = false;

                                string t = line.Substring(6).Trim();
                                if(t.StartsWith("\"") == false) continue;
                                t = t.Substring(1);
                                int n = t.IndexOf("\"");
                                if(n < 0) continue;
                                item.keywords = t.Substring(0, n);

                                t = t.Substring(n + 1).Trim();
                                string[] arr = Array.ConvertAll<string, string>(t.Split(','), (p) => {
                                    return p.Trim();
                                }).ToArray();
                                if(arr.Length >= 2) {
                                    try {
                                        item.match_case = bool.Parse(arr[1]);
                                    } catch { }
                                }
                                if(arr.Length >= 3) {
                                    try {
                                        item.end_with_newline = bool.Parse(arr[2]);
                                    } catch { }
                                }
                                item.rank = ++rank;
                                r.omegaruledownscripts.Add(item);
                            }
                        }
                        break;
                    case 5:
                        r.option = 8;
                        break;
                    case 6:
                        // Legacy option 6 maps to 10, except for one vendor name compared without
                        // regard to case. That vendor gets option 2 with use_snmp set.
                        if(string.IsNullOrEmpty(vendor) == false && string.Compare(vendor, "BribeLia for SNMP", true) == 0) {
                            r.option = 2;
                            r.use_snmp = true;
                        } else {
                            r.option = 10;
                        }
                        break;
                    case 7:
                        r.option = 5;
                        break;
                    case 8:
                        r.option = 6;
                        break;
                    case 9:
                        r.option = 3;
                            {
                            // Option 3 reads RULE_DEF_3 with the same five-field layout and the
                            // same loss and latency conditions as the cascade ping definition, but
                            // writes the rule's ping_blast columns directly.
                            def = rc.dictCol2Val.GetStringValue("RULE_DEF_3");
                            bool defaultValue = false;
                            if(string.IsNullOrEmpty(def)) {
                                defaultValue = true;
                            } else {
                                string[] cols2 = Array.ConvertAll<string, string>(def.Split('\t'), (p) => {
                                    return p.Trim();
                                }).ToArray();

                                if(cols2.Length != 5)
                                    defaultValue = true;

                                r.ping_blast_count = cols2.GetIntValue(0);
                                r.ping_blast_buffer_size = cols2.GetIntValue(1);
                                r.ping_blast_ttl = cols2.GetIntValue(2);
                                // latency and loss are reset before the conditions are read, so
                                // values left over from an earlier import do not survive.
                                r.ping_blast_latency = default(int?);
                                r.ping_blast_loss = default(int?);

                                string[] pings = cols2.GetStringValue(4).ParseStringByNewLine();
                                foreach(string ping in pings) {
                                    if(ping.ToUpper() == "AND" || ping.ToUpper() == "OR")
                                        continue;

                                    string[] arr = ping.Split('\x02');
                                    if(arr.Length != 2)
                                        continue;
                                    int p = int.Parse(arr[0]);
                                    switch(p) {
                                    case 0:
                                        int n = int.Parse(arr[1]) * 100;
                                        // For example, a count of 10 and 0\x023 give 3*100/10 =
                                        // 30, while a missing count also divides by 10.
                                        r.ping_blast_loss = n / (r.ping_blast_count > 0 ? r.ping_blast_count.Value : 10);
                                        break;
                                    case 1:
                                        r.ping_blast_loss = int.Parse(arr[1]);
                                        break;
                                    case 2:
                                        r.ping_blast_latency = int.Parse(arr[1]);
                                        break;
                                    }
                                }
                            }

                            // A missing or malformed RULE_DEF_3 overwrites whatever the fields
                            // above read with count 10, ttl 60, buffer 32, no latency and loss 90.
                            if(defaultValue == true) {
                                r.ping_blast_count = 10;
                                r.ping_blast_ttl = 60;
                                r.ping_blast_buffer_size = 32;
                                r.ping_blast_latency = default(int?);
                                r.ping_blast_loss = 90;
                            }
                        }
                        break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Fills a file rule. RULE_DEF_1 gives the path, name options and flags. RULE_DEF_2 gives
        /// tab-delimited tests on existence or change, size and time. Each test writes rule fields
        /// directly, so a later test of the same kind overwrites an earlier one, and any OR token
        /// makes logic_and false for the whole rule. The method always returns true.
        /// </summary>
        public static bool ImportFile(this RSCache rc, OmegaBaselineRuleTable rule, PelvatraOmega_DATA.PelvatraOmega_DataContext context) {
            OmegaRuleFileTable r = rule as OmegaRuleFileTable;

            string def = rc.dictCol2Val.GetStringValue("RULE_DEF_1");
            if(string.IsNullOrEmpty(def) == false) {
                string[] cols = Array.ConvertAll<string, string>(def.Split('\t'), (p) => {
                    return p.Trim();
                }).ToArray();

                if(cols.Length >= 4) {
                    // The path is split with Path into a container directory and an object name.
                    // When GetDirectoryName yields nothing but the path still ends in a backslash
                    // followed by the name, the text before that backslash becomes the container.
                    string path = cols.GetStringValue(0);
                    if(string.IsNullOrEmpty(path) == false) {
                        r.container = Path.GetDirectoryName(path);
                        r.object_name = Path.GetFileName(path);
                        if(string.IsNullOrEmpty(r.container) && string.IsNullOrEmpty(r.object_name) == false && path.EndsWith("\\" + r.object_name)) {
                            r.container = path.Substring(0, path.Length - r.object_name.Length - 1);
                        }
                    }

                    // Fields 1 and 2 are flags that count as true only when positive: the name is
                    // a regular expression, and the object is a folder.
                    r.object_name_use_regex = (cols.GetIntValue(1) ?? 0) > 0;
                    r.object_is_folder = (cols.GetIntValue(2) ?? 0) > 0;

                    // Field 3 works in reverse. For a folder, a zero or missing value turns
                    // include_subfolders on; for a file, it turns dir_traverse on. The other flag
                    // is forced false. For example, a folder with 1 in field 3 gets
                    // include_subfolders false.
                    if(r.object_is_folder) {
                        r.dir_traverse = false;
                        r.include_subfolders = !((cols.GetIntValue(3) ?? 0) > 0);
                    } else {
                        r.dir_traverse = !((cols.GetIntValue(3) ?? 0) > 0);
                        r.include_subfolders = false;
                    }
                }

                // Definitions with eight or more fields also carry the yesterday,
                // fire-individually, ignore-hidden and SLA flags.
                if(cols.Length >= 8) {
                    r.use_yesterday = (cols.GetIntValue(4) ?? 0) > 0;
                    r.fire_individual = (cols.GetIntValue(5) ?? 0) > 0;
                    r.ignore_hidden = (cols.GetIntValue(6) ?? 0) > 0;
                    r.save_sla = (cols.GetIntValue(7) ?? 0) > 0;
                }
            }

            // bOR lives outside the loop because logic_and is derived from it after all tokens
            // have been read.
            bool bOR = false;
            def = rc.dictCol2Val.GetStringValue("RULE_DEF_2");
            if(string.IsNullOrEmpty(def) == false) {
                string[] tokens = def.ParseStringByNewLine();

                foreach(string token in tokens) {
                    if(token == "(" || token == ")")
                        continue;
                    if(string.Compare(token, "OR", true) == 0) {
                        bOR = true;
                        continue;
                    }

                    // Each test token is tab-separated. Field 0 selects the kind: 0 is existence
                    // or change, 1 is size and 2 is time. Other kinds are ignored.
                    string[] cols = Array.ConvertAll<string, string>(token.Split('\t'), (p) => {
                        return p.Trim();
                    }).ToArray();

                    int c = cols.GetIntValue(0) ?? 0;
                    switch(c) {
                    case 0:
                        // A zero third field makes an existence test, using field 1 with a default
                        // of true. A non-zero third field makes a change test. If test_exist is
                        // still null at that point, existence is forced true and combined with
                        // AND; otherwise the OR state seen so far is used.
                        r.or_test_object_changed = bOR;
                        c = cols.GetIntValue(2) ?? 0;
                        if(c == 0) {
                            r.test_exist = cols.GetBoolValue(1) ?? true;
                        } else {
                            if(r.test_exist == null) {
                                r.test_exist = true;
                                r.or_test_object_changed = false;
                            } else {
                                r.or_test_object_changed = bOR;
                            }
                            // A change code of 1 sets test_object_changed true and any other
                            // non-zero code sets it false. changed_minutes defaults to 10, and
                            // field 15 selects comparison by content.
                            r.test_object_changed = (c == 1) ? true : false;
                            r.changed_minutes = cols.GetIntValue(3) ?? 10;
                            r.test_changed_use_content = cols.GetBoolValue(15) ?? false;
                        }
                        break;
                    case 1:
                        // For size, field 4 is the test switch and field 5 the unit. Fields 6 and
                        // 8 are lower and upper operator codes, and fields 7 and 9 are the bounds,
                        // read as doubles and truncated, so 1.9 becomes 1. When both operator
                        // codes are 0, no size comparison is set.
                        r.test_object_size = cols.GetIntValue(4) ?? 0;
                        r.size_unit = (cols.GetIntValue(5) ?? 0);
                        int ss = cols.GetIntValue(6) ?? 0;
                        int sa = (int)(cols.GetDoubleValue(7) ?? 0);
                        int se = cols.GetIntValue(8) ?? 0;
                        int sz = (int)(cols.GetDoubleValue(9) ?? 0);
                        // Only an upper code gives compare 3, keeping the bound when the code is 1
                        // and adding 1 otherwise. Only a lower code gives compare 2, keeping the
                        // bound when the code is 1 and subtracting 1 otherwise.
                        if(ss == 0) {
                            if(se > 0) {
                                r.size_compare = 3;
                                r.size_value_1 = se == 1 ? sz : sz + 1;
                            }
                        } else {
                            if(se == 0) {
                                r.size_compare = 2;
                                r.size_value_1 = ss == 1 ? sa : sa - 1;
                            } else {
                                // With both codes set, compare is 4. For example, lower code 1
                                // with 100 and upper code 2 with 500 give value_1 101 and value_2
                                // 501.
                                if(ss == 1)
                                    sa++;
                                if(se != 1)
                                    sz++;
                                r.size_compare = 4;
                                r.size_value_1 = sa;
                                r.size_value_2 = sz;
                            }
                        }
                        r.save_prd_only = cols.GetBoolValue(10) ?? false;
                        break;
                    case 2:
                        // For time, field 12 is the test switch and field 11 the comparison. Field
                        // 13 is a minute count, default 30, split into days, hours and minutes.
                        // For example, 1565 gives 5 minutes, then 26 hours left over, so 2 hours
                        // and 1 day.
                        r.test_object_time = cols.GetIntValue(12) ?? 0;
                        r.object_time_compare = cols.GetIntValue(11) ?? 0;
                        int n = cols.GetIntValue(13) ?? 30;
                        r.object_time_minutes = n % 60;
                        n /= 60;
                        r.object_time_hours = n % 24;
                        r.object_time_days = (n - r.object_time_hours) / 24;
                        // A missing or negative field 14 leaves save_since_create_time null. Only
                        // a value of zero or more also reads save_prd_only from field 10.
                        r.save_since_create_time = cols.GetIntValue(14);
                        if(r.save_since_create_time >= 0) {
                            r.save_prd_only = cols.GetBoolValue(10) ?? false;
                        } else {
                            r.save_since_create_time = null;
                        }
                        break;
                    default:
                        break;
                    }
                }
            }

            r.logic_and = !bOR;

            return true;
        }

        /// <summary>
        /// Fills a performance rule. Exactly one RULE_DEF_1 line makes a single-counter rule
        /// written into the rule's own fields. Any other number of lines, including none, becomes
        /// counter or expression rows combined with AND unless an OR line appears. RULE_DEF_2 adds
        /// continue_check and fire_individual, and RULE_DEF_3 adds match_instance.
        /// </summary>
        public static bool ImportPerf(this RSCache rc, OmegaBaselineRuleTable rule, PelvatraOmega_DATA.PelvatraOmega_DataContext context) {
            // Any exception in the whole import, including each MyUserException thrown for bad
            // single-counter input, is logged with the rule name and turns into false. Fields set
            // before the failure stay set on the rule.
            try {
                OmegaRulePerfTable r = rule as OmegaRulePerfTable;

                string def = rc.dictCol2Val.GetStringValue("RULE_DEF_1");
                string[] subrules = (def ?? string.Empty).ParseStringByNewLine();

                if(subrules.Length == 1) {
                    r.rule_option = 0;
                    // Everything from the first \x01 onward is cut off before the line is parsed.
                    string s = subrules.First();
                    int n = s.IndexOf('\x01');
                    if(n >= 0) {
                        s = s.Substring(0, n);
                    }
                    // An @ suffix holds the calculation code and an optional delta interval,
                    // separated by a comma. For example, @5 gives calculation 5 with
                    // delta_interval 10, and @5,30 gives 5 and 30. The suffix is then removed from
                    // s.
                    n = s.IndexOf('@');
                    if(n >= 0) {
                        string[] arr = Array.ConvertAll<string, string>(s.Substring(n + 1).Split(','), (p) => {
                            return p.Trim();
                        }).ToArray();
                        if(arr.Length == 1) {
                            try {
                                r.calculation = arr.GetIntValue(0) ?? 0;
                            } catch { }
                            if(r.calculation == 5) {
                                r.delta_interval = 10;
                            }
                        } else if(arr.Length == 2) {
                            try {
                                r.calculation = arr.GetIntValue(0) ?? 0;
                                r.delta_interval = arr.GetIntValue(1) ?? 0;
                            } catch { }
                        }
                        s = s.Substring(0, n);
                    }
                    // The counter path ends at the first tab. A line without a tab is rejected as
                    // a bad definition.
                    n = s.IndexOf('\t');
                    if(n < 0) {
                        throw new MyUserException();
                    }
                    string perf_path = s.Substring(0, n);
                    if(perf_path.ToUpper().StartsWith("EXPR") == false || perf_path.EndsWith(")") == false) {
                        // The counter path is split into object, counter and instance by
                        // ParseCounterPath, and the text after the tab holds the remaining
                        // settings.
                        perf_path.ParseCounterPath(out string PerfObject, out string PerfCounter, out string PerfInstance);
                        r.perf_object = PerfObject;
                        r.perf_counter = PerfCounter;
                        r.perf_instance = PerfInstance;
                        s = s.Substring(n + 1);
                        string[] cols = Array.ConvertAll<string, string>(s.Split('\t'), (p) => {
                            return p.Trim();
                        }).ToArray();
                        // At least four fields are required: the algorithm, the include flag, the
                        // instance filter and the threshold text.
                        if(cols.Length <= 3) {
                            throw new MyUserException();
                        }
                        // An aggregation algorithm is only read when the instance is the wildcard
                        // *, and a named instance always gets 0. AVER, MAX, MIN, SUM and ALL map
                        // to 1 to 5, and anything else maps to 0.
                        if(PerfInstance != "*") {
                            r.algorithm = 0;
                        } else {
                            switch(cols.GetStringValue(0)?.ToUpper()) {
                            case "AVER":
                                r.algorithm = 1;
                                break;
                            case "MAX":
                                r.algorithm = 2;
                                break;
                            case "MIN":
                                r.algorithm = 3;
                                break;
                            case "SUM":
                                r.algorithm = 4;
                                break;
                            case "ALL":
                                r.algorithm = 5;
                                break;
                            default:
                                r.algorithm = 0;
                                break;
                            }
                        }
                        try {
                            // The include flag works in reverse. A value of 0 gives true, a
                            // missing value defaults to 1 and so gives false, and a read that
                            // throws gives true.
                            r.perf_instance_include = (cols.GetIntValue(1) ?? 1) == 0;
                        } catch {
                            r.perf_instance_include = true;
                        }
                        // For the wildcard, the filter text from field 2 replaces * as the stored
                        // instance.
                        r.perf_instance = PerfInstance == "*" ? cols.GetStringValue(2) : PerfInstance;

                        def = cols.GetStringValue(3);
                        // A threshold of Predictor only turns on save_prd_only. Otherwise the text
                        // is tokenized into an operator and a value.
                        if(string.Compare(def, "Predictor", true) == 0) {
                            r.save_prd_only = true;
                        } else {
                            ATStringTokens token = new ATStringTokens(cols.GetStringValue(3));
                            string comp = null;
                            if(!token.GetNextToken(ref comp))
                                throw new MyUserException();
                            // An AS clause is rejected in a single-counter rule. The multi-line
                            // branch accepts it as a variable name.
                            if(comp.ToUpper() == "AS")
                                throw new MyUserException();
                            // Greater-than forms and any unknown operator map to compare 0, and
                            // less-than forms map to 1. Strict and non-strict forms get the same
                            // code.
                            switch(comp.ToUpper()) {
                            case "GREATER THAN":
                            case "GREATER THAN OR EQUAL":
                            default:
                                r.compare = 0;
                                break;
                            case "LESS THAN":
                            case "LESS THAN OR EQUAL":
                                r.compare = 1;
                                break;
                            }
                            if(!token.GetNextToken(ref comp))
                                throw new MyUserException();
                            // The value is parsed after removing commas. If int overflows, it is
                            // parsed as a long and divided by 10 until it fits, with scale
                            // starting at 7 and counting the divisions, so 3,000,000,000 becomes
                            // 300,000,000 with scale 7. Any other failure tries a decimal,
                            // multiplying by 10 up to six times until it is whole: 2.5 becomes 25
                            // with scale 1, and 0.125 becomes 125 with scale 3.
                            try {
                                r.value_1 = int.Parse(comp.Replace(",", ""));
                            } catch(OverflowException) {
                                long v = long.Parse(comp.Replace(",", ""));
                                int t = 7;
                                for(; ; ) {
                                    v /= 10;
                                    if(v <= int.MaxValue) {
                                        r.value_1 = (int)v;
                                        r.scale = t;
                                        break;
                                    }
                                    t++;
                                }
                            } catch(Exception) {
                                try {
                                    double v = double.Parse(comp.Replace(",", ""));
                                    int t = 1;
                                    for(; t < 7; t++) {
                                        v *= 10;
                                        if(Math.Ceiling(v) == v) {
                                            r.value_1 = (int)v;
                                            r.scale = t;
                                            break;
                                        }
                                    }
                                    // A value still fractional after six multiplications, such as
                                    // one with seven decimal places, rejects the rule.
                                    if(t >= 7) {
                                        throw new MyUserException();
                                    }
                                } catch {
                                    throw new MyUserException();
                                }
                            }
                        }
                    }
                } else {
                    // The multi-line form uses rule_option 2, with subrule_logic 1 unless an OR
                    // line sets it to 0.
                    r.rule_option = 2;
                    r.subrule_logic = 1;

                    // Existing counter rows are marked Deleted before any line is parsed, so an
                    // import with no usable lines leaves the rule without rows.
                    if(r.omegaruleonecounters == null) {
                        r.omegaruleonecounters = new List<OmegaRuleOneCounterTable>();
                    } else {
                        foreach(OmegaRuleOneCounterTable c in r.omegaruleonecounters.ToList()) {
                            context.Entry(c).State = System.Data.Entity.EntityState.Deleted;
                        }
                    }

                    int rank = 0;
                    foreach(string line in subrules) {
                        // Each line gets a fresh row up front. Lines that are skipped later never
                        // add it.
                        OmegaRuleOneCounterTable sr = new OmegaRuleOneCounterTable() {
                            uuid = Guid.NewGuid(),
                            mother_uuid = r.uuid
                        };

                        string s = line;
                        // An OR line only switches the logic and adds no row.
                        if(string.Compare(s, "OR", true) == 0) {
                            r.subrule_logic = 0;
                            continue;
                        }

                        // The same \x01 cut and @ calculation suffix as in the single-counter
                        // branch apply to each line, but here the values go to the row.
                        int n = s.IndexOf('\x01');
                        if(n >= 0) {
                            s = s.Substring(0, n);
                        }
                        n = s.IndexOf('@');
                        if(n >= 0) {
                            string[] arr = Array.ConvertAll<string, string>(s.Substring(n + 1).Split(','), (p) => {
                                return p.Trim();
                            }).ToArray();
                            if(arr.Length == 1) {
                                try {
                                    sr.calculation = arr.GetIntValue(0) ?? 0;
                                } catch { }
                                if(sr.calculation == 5) {
                                    sr.delta_interval = 10;
                                }
                            } else if(arr.Length == 2) {
                                try {
                                    sr.calculation = arr.GetIntValue(0) ?? 0;
                                    sr.delta_interval = arr.GetIntValue(1) ?? 0;
                                } catch { }
                            }
                            s = s.Substring(0, n);
                        }

                        // A line without a tab adds no row.
                        n = s.IndexOf('\t');
                        if(n >= 0) {
                            string perf_path = s.Substring(0, n);
                            s = s.Substring(n + 1);
                            // EXPR(formula) lines become expression rows (type 1). The formula is
                            // the text between the first ( and the final ), and an EXPR_name
                            // prefix gives the variable name. For example, EXPR_total(a + b) gives
                            // the formula a + b and var_name total.
                            if(perf_path.ToUpper().StartsWith("EXPR") == true && perf_path.EndsWith(")") == true) {
                                sr.subrule_type = 1;
                                n = perf_path.IndexOf("(");
                                if(n < 0)
                                    continue;
                                sr.formula = perf_path.Substring(n + 1);
                                sr.formula = sr.formula.Substring(0, sr.formula.Length - 1).Trim();
                                perf_path = perf_path.Substring(0, n);
                                if(perf_path.ToUpper().StartsWith("EXPR_") == true) {
                                    sr.var_name = perf_path.Substring(5);
                                }
                                // An expression whose remaining text is Predictor is skipped and
                                // adds no row.
                                if(string.Compare(s, "Predictor", true) == 0) {
                                    continue;
                                }
                                ATStringTokens token = new ATStringTokens(s);
                                string comp = null;
                                if(!token.GetNextToken(ref comp))
                                    continue;
                                // AS name sets the variable name instead of a threshold. AS with
                                // nothing after it drops the line.
                                if(comp.ToUpper() == "AS") {
                                    if(!token.GetNextToken(ref comp))
                                        continue;
                                    sr.var_name = comp;
                                } else {
                                    switch(comp.ToUpper()) {
                                    case "GREATER THAN":
                                    case "GREATER THAN OR EQUAL":
                                    default:
                                        sr.compare = 0;
                                        break;
                                    case "LESS THAN":
                                    case "LESS THAN OR EQUAL":
                                        sr.compare = 1;
                                        break;
                                    }
                                    if(!token.GetNextToken(ref comp))
                                        continue;
                                    // Uses the same overflow scaling as the single-counter branch,
                                    // starting at scale 7. A value that is not an integer drops
                                    // the line instead of being tried as a decimal.
                                    try {
                                        sr.value_1 = int.Parse(comp.Replace(",", ""));
                                    } catch(OverflowException) {
                                        long v = long.Parse(comp.Replace(",", ""));
                                        int t = 7;
                                        for(; ; ) {
                                            v /= 10;
                                            if(v <= int.MaxValue) {
                                                sr.value_1 = (int)v;
                                                sr.scale = t;
                                                break;
                                            }
                                            t++;
                                        }
                                    } catch(Exception) {
                                        continue;
                                    }
                                }
                            } else {
                                // Counter rows (type 0) follow the single-counter layout. A line
                                // with three or fewer fields after the path is dropped.
                                sr.subrule_type = 0;
                                perf_path.ParseCounterPath(out string PerfObject, out string PerfCounter, out string PerfInstance);
                                sr.perf_object = PerfObject;
                                sr.perf_counter = PerfCounter;
                                sr.perf_instance = PerfInstance;
                                string[] cols = Array.ConvertAll<string, string>(s.Split('\t'), (p) => {
                                    return p.Trim();
                                }).ToArray();
                                if(cols.Length <= 3) {
                                    continue;
                                }
                                if(PerfInstance != "*") {
                                    sr.algorithm = 0;
                                } else {
                                    switch(cols.GetStringValue(0)?.ToUpper()) {
                                    case "AVER":
                                        sr.algorithm = 1;
                                        break;
                                    case "MAX":
                                        sr.algorithm = 2;
                                        break;
                                    case "MIN":
                                        sr.algorithm = 3;
                                        break;
                                    case "SUM":
                                        sr.algorithm = 4;
                                        break;
                                    case "ALL":
                                        sr.algorithm = 5;
                                        break;
                                    default:
                                        sr.algorithm = 0;
                                        break;
                                    }
                                }
                                try {
                                    sr.perf_instance_include = (cols.GetIntValue(1) ?? 1) == 0;
                                } catch {
                                    sr.perf_instance_include = true;
                                }
                                sr.perf_instance = PerfInstance == "*" ? cols.GetStringValue(2) : PerfInstance;

                                def = cols.GetStringValue(3);
                                // Predictor here sets save_prd_only on the parent rule, and the
                                // row is still added without a threshold.
                                if(string.Compare(def, "Predictor", true) == 0) {
                                    r.save_prd_only = true;
                                } else {
                                    ATStringTokens token = new ATStringTokens(cols.GetStringValue(3));
                                    string comp = null;
                                    if(!token.GetNextToken(ref comp))
                                        continue;
                                    if(comp.ToUpper() == "AS") {
                                        if(!token.GetNextToken(ref comp))
                                            continue;
                                        sr.var_name = comp;
                                    } else {
                                        switch(comp.ToUpper()) {
                                        case "GREATER THAN":
                                        case "GREATER THAN OR EQUAL":
                                        default:
                                            sr.compare = 0;
                                            break;
                                        case "LESS THAN":
                                        case "LESS THAN OR EQUAL":
                                            sr.compare = 1;
                                            break;
                                        }
                                        if(!token.GetNextToken(ref comp))
                                            continue;
                                        try {
                                            sr.value_1 = int.Parse(comp.Replace(",", ""));
                                        } catch(OverflowException) {
                                            long v = long.Parse(comp.Replace(",", ""));
                                            int t = 7;
                                            for(; ; ) {
                                                v /= 10;
                                                if(v <= int.MaxValue) {
                                                    sr.value_1 = (int)v;
                                                    sr.scale = t;
                                                    break;
                                                }
                                                t++;
                                            }
                                        } catch(Exception) {
                                            continue;
                                        }
                                    }
                                }
                            }
                            // Ranks are given only to rows that are added, so they run
                            // consecutively from 1 whatever lines were skipped.
                            sr.rank = ++rank;
                            r.omegaruleonecounters.Add(sr);
                        }
                    }
                }

                def = rc.dictCol2Val.GetStringValue("RULE_DEF_2");
                if(string.IsNullOrEmpty(def) == false) {
                    string[] cols = Array.ConvertAll<string, string>(def.Split('\t'), (p) => {
                        return p.Trim();
                    }).ToArray();

                    // RULE_DEF_2 is only read with exactly two tab fields: continue_check, then
                    // fire_individual.
                    if(cols.Length == 2) {
                        try {
                            r.continue_check = cols.GetIntValue(0);
                        } catch { }
                        try {
                            r.fire_individual = cols.GetBoolValue(1) ?? false;
                        } catch { }
                    }
                }

                def = rc.dictCol2Val.GetStringValue("RULE_DEF_3");
                if(string.IsNullOrEmpty(def) == false) {
                    try {
                        // Any non-zero integer sets match_instance and zero clears it. Text that
                        // int.Parse rejects leaves it unchanged.
                        r.match_instance = (int.Parse(def) == 0 ? false : true);
                    } catch { }
                }
                return true;
            } catch { log.WarnFormat("*** Bad Rule definition: {0}", rule.name); }
            return false;
        }

        /// <summary>
        /// Fills a process rule. Each RULE_DEF_1 line with exactly six tab fields adds a process
        /// row with a name and a parameter. The operator and values go onto the parent rule, so the
        /// last accepted line decides them. RULE_DEF_2 gives fina. Old process rows are marked
        /// Deleted before RULE_DEF_1 is checked, so an empty definition still removes them. The
        /// method always returns true.
        /// </summary>
        public static bool ImportProc(this RSCache rc, OmegaBaselineRuleTable rule, PelvatraOmega_DATA.PelvatraOmega_DataContext context) {
            OmegaRuleProcTable r = rule as OmegaRuleProcTable;
            string def = rc.dictCol2Val.GetStringValue("RULE_DEF_1");
            if(r.omegaruleoneprocs == null) {
                r.omegaruleoneprocs = new List<OmegaRuleOneProcTable>();
            } else {
                foreach(OmegaRuleOneProcTable p in r.omegaruleoneprocs.ToList()) {
                    context.Entry(p).State = System.Data.Entity.EntityState.Deleted;
                }
            }

            if(string.IsNullOrEmpty(def) == false) {
                string[] lines = def.ParseStringByNewLine();
                foreach(string line in lines) {
                    string[] cols = Array.ConvertAll<string, string>(line.Split('\t'), (p) => {
                        return p.Trim();
                    }).ToArray();

                    if(cols.Length == 6) {
                        OmegaRuleOneProcTable p = new OmegaRuleOneProcTable() {
                            uuid = Guid.NewGuid(),
                            mother_uuid = r.uuid
                        };
                        p.name = cols.GetStringValue(0);
                        p.parameter = cols.GetStringValue(1);
                        // Code 1 sets stopped, and any other code clears it. Codes 2 to 9 map to
                        // op, with strictness folded into the value. 2 gives op 2 with lower+1 and
                        // 3 gives op 2 with lower. 4 gives op 1, 5 gives op 3 with lower-1, 6
                        // gives op 3 and 7 gives op 6. 8 and 9 give ops 4 and 5 with both bounds.
                        // For example, code 2 with a lower value of 3 gives op 2 and value_1 4.
                        int op = cols.GetIntValue(2) ?? 0;
                        if(op == 1) {
                            r.stopped = true;
                        } else {
                            r.stopped = false;
                        }
                        if(op > 1) {
                            int lvalue = cols.GetIntValue(3) ?? 0;
                            int uvalue = cols.GetIntValue(4) ?? 0;
                            switch(op) {
                            case 2:
                                r.op = 2;
                                r.value_1 = lvalue + 1;
                                break;
                            case 3:
                                r.op = 2;
                                r.value_1 = lvalue;
                                break;
                            case 4:
                                r.op = 1;
                                r.value_1 = lvalue;
                                break;
                            case 5:
                                r.op = 3;
                                r.value_1 = lvalue - 1;
                                break;
                            case 6:
                                r.op = 3;
                                r.value_1 = lvalue;
                                break;
                            case 7:
                                r.op = 6;
                                r.value_1 = lvalue;
                                break;
                            case 8:
                                r.op = 4;
                                r.value_1 = lvalue;
                                r.value_2 = uvalue;
                                break;
                            case 9:
                                r.op = 5;
                                r.value_1 = lvalue;
                                r.value_2 = uvalue;
                                break;
                            }
                        }
                        // The row is added for every six-field line, whether or not its code
                        // changed the parent's op.
                        r.omegaruleoneprocs.Add(p);
                    }
                }
            }

            def = rc.dictCol2Val.GetStringValue("RULE_DEF_2");
            if(string.IsNullOrEmpty(def) == false) {
                // Only the first token of RULE_DEF_2 is read. A null result is not equal to 0, so
                // a missing value also sets fina. A read that throws, or an empty token list,
                // gives false.
                string[] cols = def.ParseStringByNewLine();
                if(cols.Length > 0) {
                    try {
                        r.fina = !(cols.GetIntValue(0) == 0);
                    } catch {
                        r.fina = false;
                    }
                } else {
                    r.fina = false;
                }
            }

            return true;
        }

        /// <summary>
        /// Stores RULE_DEF_1 as the script text unchanged. When RULE_DEF_2 has exactly two tab
        /// fields, it also reads the timeout and the broken-if-timeout flag, each in its own try.
        /// The method always returns true.
        /// </summary>
        public static bool ImportWMI(this RSCache rc, OmegaBaselineRuleTable rule, PelvatraOmega_DATA.PelvatraOmega_DataContext context) {
            OmegaRuleWMITable r = rule as OmegaRuleWMITable;
            r.script = rc.dictCol2Val.GetStringValue("RULE_DEF_1");
            string def = rc.dictCol2Val.GetStringValue("RULE_DEF_2");
            if(string.IsNullOrEmpty(def) == false) {
                string[] cols = Array.ConvertAll<string, string>(def.Split('\t'), (p) => {
                    return p.Trim();
                }).ToArray();
                if(cols.Length == 2) {
                    try {
                        r.timeout = cols.GetIntValue(0);
                    } catch { }
                    try {
                        r.broken_if_timeout = cols.GetBoolValue(1) ?? false;
                    } catch { }
                }
            }
            return true;
        }

        /// <summary>
        /// Stores RULE_DEF_1 as the script text. When RULE_DEF_2 has exactly three tab fields, it
        /// reads the timeout and the broken-if-timeout flag from the first two. RULE_DEF_3 supplies
        /// the parameters. The method always returns true.
        /// </summary>
        public static bool ImportPS(this RSCache rc, OmegaBaselineRuleTable rule, PelvatraOmega_DATA.PelvatraOmega_DataContext context) {
            OmegaRulePSTable r = rule as OmegaRulePSTable;
            r.script = rc.dictCol2Val.GetStringValue("RULE_DEF_1");
            string def = rc.dictCol2Val.GetStringValue("RULE_DEF_2");
            if(string.IsNullOrEmpty(def) == false) {
                string[] cols = Array.ConvertAll<string, string>(def.Split('\t'), (p) => {
                    return p.Trim();
                }).ToArray();
                if(cols.Length == 3) {
                    try {
                        r.timeout = cols.GetIntValue(0);
                    } catch { }
                    try {
                        r.broken_if_timeout = cols.GetBoolValue(1) ?? false;
                    } catch { }
                }
            }
            def = rc.dictCol2Val.GetStringValue("RULE_DEF_3");
            if(string.IsNullOrEmpty(def) == false) {
                // RULE_DEF_3 is split on tabs without trimming and read in pairs of name and
                // value. A trailing name without a value is dropped, and every parameter gets type
                // 0. For example, a, 1, b gives the single parameter a = 1. Old parameter rows are
                // only deleted when RULE_DEF_3 is present.
                List<string> cols = def.Split('\t').ToList();

                if(r.omegarulepsparams == null) {
                    r.omegarulepsparams = new List<OmegaRulePSParamTable>();
                } else {
                    foreach(OmegaRulePSParamTable p in r.omegarulepsparams.ToList()) {
                        context.Entry(p).State = System.Data.Entity.EntityState.Deleted;
                    }
                }
                for(int i = 0; i < cols.Count; i += 2) {
                    if(i + 1 < cols.Count) {
                        OmegaRulePSParamTable p = new OmegaRulePSParamTable() {
                            uuid = Guid.NewGuid(),
                            mother_uuid = r.uuid
                        };
                        p.name = cols[i];
                        p.value = cols[i + 1];
                        p.type = 0;
                        r.omegarulepsparams.Add(p);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Fills a service rule. The first RULE_DEF_1 line holds general options. When auto-start
        /// checking ends up off, each following line with enough fields becomes a service row, and
        /// the first such row also sets the rule-wide state flags and action. The method always
        /// returns true.
        /// </summary>
        public static bool ImportService(this RSCache rc, OmegaBaselineRuleTable rule, PelvatraOmega_DATA.PelvatraOmega_DataContext context) {
            OmegaRuleServiceTable r = rule as OmegaRuleServiceTable;

            string def = rc.dictCol2Val.GetStringValue("RULE_DEF_1");
            if(string.IsNullOrEmpty(def) == false) {
                List<string> lines = def.ParseStringByNewLine().ToList();

                if(lines.Count >= 1) {
                    // The first line is removed from the list, so only the remaining lines are
                    // treated as service rows.
                    string line = lines.First();
                    lines.RemoveAt(0);

                    string[] cols = Array.ConvertAll<string, string>(line.Split('\t'), (p) => {
                        return p.Trim();
                    }).ToArray();

                    if(cols.Length >= 6) {
                        // check_auto_start starts as 1 or 0 from field 0. Field 2 then refines it
                        // to 1, 2 or 3 by name-pattern mode, and field 3 supplies the pattern for
                        // modes 1 and 2.
                        r.check_auto_start = ((cols.GetBoolValue(0) ?? false) == true) ? 1 : 0;
                        r.fire_even_corrected = cols.GetBoolValue(1) ?? false;
                        // stopped is set true before the service rows are read. The rows can only
                        // turn state flags on, never clear them.
                        r.stopped = true;

                        if(r.check_auto_start > 0) {
                            try {
                                switch(cols.GetIntValue(2) ?? 0) {
                                case 0:
                                    r.auto_name_pattern = "";
                                    r.check_auto_start = 1;
                                    break;
                                case 1:
                                    r.auto_name_pattern = cols.GetStringValue(3);
                                    r.check_auto_start = 2;
                                    break;
                                case 2:
                                    r.auto_name_pattern = cols.GetStringValue(3);
                                    r.check_auto_start = 3;
                                    break;
                                }
                            } catch { }
                            // ignore_delay_start is only set when auto-start checking is on.
                            r.ignore_delay_start = true;
                        }
                        try {
                            r.action = cols.GetIntValue(4) ?? 0;
                        } catch { }
                    }
                    // Fields 6 and 7 are optional extras read only when present: fire_individual
                    // and fina.
                    if(cols.Length >= 7) {
                        try {
                            r.fire_individual = cols.GetBoolValue(6) ?? false;
                        } catch { }
                    }
                    if(cols.Length >= 8) {
                        try {
                            r.fina = cols.GetBoolValue(7) ?? false;
                        } catch { }
                    }
                }

                // Service rows are rebuilt only when check_auto_start is zero or less after the
                // first line. With auto-start checking on, the existing rows are left untouched.
                if(r.check_auto_start <= 0) {
                    if(r.omegaruleoneservices == null) {
                        r.omegaruleoneservices = new List<OmegaRuleOneServiceTable>();
                    } else {
                        foreach(OmegaRuleOneServiceTable df in r.omegaruleoneservices.ToList()) {
                            context.Entry(df).State = System.Data.Entity.EntityState.Deleted;
                        }
                    }

                    bool bFirst = true;
                    foreach(string line in lines) {
                        string[] cols = Array.ConvertAll<string, string>(line.Split('\t'), (p) => {
                            return p.Trim();
                        }).ToArray();

                        // A row needs seven or more fields. Fields 0 and 1 fill the display name
                        // and the service name of each row.
                        if(cols.Length >= 7) {
                            OmegaRuleOneServiceTable ros = new OmegaRuleOneServiceTable() {
                                uuid = Guid.NewGuid(),
                                mother_uuid = r.uuid
                            };
                            ros.display_name = cols.GetStringValue(0);
                            ros.service_name = cols.GetStringValue(1);
                            // Only the first accepted row sets the rule-wide settings. Fields 2 to
                            // 5 set stopped, running, stalled and not_installed when true, field 6
                            // gives the action and field 7 gives ignore_disabled. Field 8 is a
                            // comma list of extra states matched without regard to case, so
                            // Paused, Stop Pending sets paused and stop_pending.
                            if(bFirst == true) {
                                bFirst = false;
                                if(cols.GetBoolValue(2) == true)
                                    r.stopped = true;
                                if(cols.GetBoolValue(3) == true)
                                    r.running = true;
                                if(cols.GetBoolValue(4) == true)
                                    r.stalled = true;
                                if(cols.GetBoolValue(5) == true)
                                    r.not_installed = true;
                                r.action = cols.GetIntValue(6) ?? 0;
                                r.ignore_disabled = cols.GetBoolValue(7) ?? false;
                                def = cols.GetStringValue(8);
                                if(string.IsNullOrEmpty(def) == false) {
                                    string[] values = Array.ConvertAll<string, string>(def.Split(','), (p) => {
                                        return p.Trim();
                                    }).ToArray();
                                    if(values.Any((m) => { return string.Compare(m, "Paused", true) == 0; })) {
                                        r.paused = true;
                                    }
                                    if(values.Any((m) => { return string.Compare(m, "Start Pending", true) == 0; })) {
                                        r.start_pending = true;
                                    }
                                    if(values.Any((m) => { return string.Compare(m, "Stop Pending", true) == 0; })) {
                                        r.stop_pending = true;
                                    }
                                    if(values.Any((m) => { return string.Compare(m, "Continue Pending", true) == 0; })) {
                                        r.continue_pending = true;
                                    }
                                    if(values.Any((m) => { return string.Compare(m, "Pause Pending", true) == 0; })) {
                                        r.pause_pending = true;
                                    }
                                }
                            }
                            r.omegaruleoneservices.Add(ros);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the tab fields of RULE_DEF_1. The timeout and retry wait come from fields 4 and 5
        /// only with exactly six fields, while save_response_time from field 1 is read for any
        /// non-empty definition. The method always returns true.
        /// </summary>
        public static bool ImportSLA(this RSCache rc, OmegaBaselineRuleTable rule, PelvatraOmega_DATA.PelvatraOmega_DataContext context) {
            OmegaRuleSLATable r = rule as OmegaRuleSLATable;

            string def = rc.dictCol2Val.GetStringValue("RULE_DEF_1");
            if(string.IsNullOrEmpty(def) == false) {
                string[] cols = Array.ConvertAll<string, string>(def.Split('\t'), (p) => {
                    return p.Trim();
                }).ToArray();
                if(cols.Length == 6) {
                    r.timeout = cols.GetIntValue(4);
                    r.retry_wait = cols.GetIntValue(5);
                }
                r.save_response_time = cols.GetBoolValue(1) ?? false;
            }
            return true;
        }

        /// <summary>
        /// Logger named after the declaring type. ImportDown and ImportPerf write their warnings to
        /// it.
        /// </summary>
        static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
