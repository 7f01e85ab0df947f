/*
 * Imports a Pelvatra AT backup (BKU) file into the Omega, Atlas and SIEM databases from the
 * command line. It returns 0 on success and 1 after logging any error. MainHelper first turns the
 * switches into state on GlobalVariables: the option object comes from a /wo file, from defaults
 * built by the option switches, or from standard input. It then loads the three SQL configurations
 * and expands the backup into a per-run XML work folder under the temp directory. A relator switch
 * picks one maintenance action; otherwise the import runs in a fixed order: used objects,
 * security, locations and contacts, network groups, CMDB-X or target sets, alerts and macros,
 * schedules, rules, archive repositories, then relators or tests. Later steps read state that
 * earlier ones leave in GlobalVariables, such as the implied object names collected before the
 * rule import, so the order of calls matters.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using nsoftware.IPWorksZip;

using log4net;
using log4net.Config;
using PelvatraCommon;
using PelvatraDataCommon;
using PelvatraOmegaCommon;
using PelvatraOmegaDataCommon;
using PelvatraOmega_DATA;
using PelvatraOmega_DATA.Models;
using System.Data.Entity;

using PelvatraDataCommon.Helper;
using PelvatraOmega_DAL;
using PelvatraAtlas_DATA.Models;
using PelvatraGSO_DATA.Models;
using PelvatraAtlas_DATA;
using PelvatraAtlas_DAL;
using PelvatraSIEM_DATA;
using PelvatraSIEM_DATA.Models;
using PelvatraSIEM_DAL;
using PelvatraOmegaCore;
using PelvatraOmegaWebDefender_DATA;
using Utilities = PelvatraCommon.Utilities;

namespace WelmeRio
{
    partial class Program
    {
        /// <summary>
        /// Returns 0 when the run finishes or /help is shown, and 1 when anything throws.
        /// MyUserException reports bad input, and every exception, including those from the import
        /// steps, ends in the outer catch, which logs it. Switch parsing and option loading happen
        /// before any file is expanded, so an input error stops the run before the temp folders or
        /// the databases are touched.
        /// </summary>
        private static int MainHelper(string[] args)
        {
            // Filled by reference from each archive repository's connection string near the end of
            // the method; they live at method scope and are not reset between repositories.
            string sql_server = null;
            string sql_database = null;
            string sql_user = null;
            string sql_password = null;

            // Relative path, so it resolves against the process's current directory, not the
            // folder of the executable.
            string archiveRepoSummaryPath = Path.Combine("LOGS", "summary.txt");

            try
            {
                // Removing the previous summary first means a run that fails before the summary is
                // written leaves no older file behind to be taken for this run's result; errors
                // such as a missing LOGS folder are ignored.
                File.Delete(archiveRepoSummaryPath);
            }
            catch { }

            // Configured before the switches are read, so a MyUserException raised while parsing
            // them can still be written through log by the outer catch.
            ConfigureLogger();

            try
            {
                // Switches are handled left to right, each compared in lower case except /?, which
                // must match exactly. A later switch overwrites what an earlier one set, and an
                // argument matching no branch aborts the run through the final else.
                foreach (string arg in args)
                {
                    // Shows usage and returns 0 at once; switches after it are never read, and
                    // nothing is expanded or imported.
                    if (arg == "/?" || arg.ToLower() == "/help")
                    {
                        ShowUsage();
                        return 0;
                    }
                    else if (arg.ToLower().StartsWith("/wo:") || arg.ToLower().StartsWith("/wo="))
                    {
                        // Both /wo: and /wo= are four characters long, so one Substring serves
                        // either separator; the rest of the argument is the option file path.
                        string workFile = arg.Substring("/wo=".Length);
                        // Replaces any option object built by earlier switches, so /wo must come
                        // before /overwrite, /simulate, /suffix and similar switches for them to
                        // take effect. TypeNameHandling.Auto lets $type entries in the JSON choose
                        // concrete types for members declared with a base type.
                        GlobalVariables.g_option = JsonConvert.DeserializeObject<ImportBKUOption>(
                            File.ReadAllText(workFile),
                            new JsonSerializerSettings 
                            {
                                TypeNameHandling = TypeNameHandling.Auto
                            });

                        try
                        {
                            // The option file is consumed: it is deleted right after it is read,
                            // and a failure to delete is ignored, so a rerun needs a new file.
                            File.Delete(workFile);
                        }
                        catch { }

                        // Same list syntax as /objects: either @path to a file with one name per
                        // line, or names separated by commas or semicolons.
                        if (!string.IsNullOrEmpty(GlobalVariables.g_option.explicit_objects))
                        {
                            List<string> objectList;

                            if (GlobalVariables.g_option.explicit_objects.StartsWith("@"))
                            {
                                // Reads the file named after the @. Each line is trimmed, and
                                // blank lines are removed just below.
                                objectList = File.ReadAllLines(GlobalVariables.g_option.explicit_objects.Substring(1))
                                    .Select(m => m.Trim()).ToList();
                            }
                            else
                            {
                                // Example: "A; B,,C" splits into A, B, an empty string and C after
                                // trimming; the empty entry is removed next.
                                objectList = Array.ConvertAll<string, string>(
                                    GlobalVariables.g_option.explicit_objects.Split(new char[] { ',', ';' }),
                                    p => p.Trim()).ToList();
                            }

                            objectList.RemoveAll(m => string.IsNullOrEmpty(m));
                            // An empty result leaves g_explict_objects as it was, so ",;" or an
                            // empty @ file does not clear names set by an earlier switch.
                            if (objectList.Count > 0)
                            {
                                GlobalVariables.g_explict_objects = objectList.ToArray();
                            }
                        }
                    }
                    else if (arg.ToLower() == "/cmdbx")
                    {
                        // A bare /cmdbx sets false rather than leaving null. Every stage guarded
                        // by g_cmdbx_import_new == null is then skipped: GSO, locations, contacts,
                        // alerts, macros, schedules, rules, repositories and relators. Only
                        // network groups and the CMDB-X or target-set import run, and the table is
                        // not wiped.
                        GlobalVariables.g_cmdbx_import_new = false;
                    }
                    else if (arg.ToLower().StartsWith("/cmdbx:") || arg.ToLower().StartsWith("/cmdbx="))
                    {
                        // /cmdbx: and /cmdbx= are both seven characters, so the verb starts after
                        // either separator; it is compared in lower case.
                        string verb = arg.Substring("/cmdbx:".Length).ToLower();

                        // "/cmdbx:new" gives true, which later empties VALNEVO_CMDBX_ENTITY before
                        // the CMDB-X import when not simulating. "/cmdbx:maintenance" gives false
                        // with g_maintenance_only true, which also skips network groups. Any other
                        // verb is not rejected and acts like a bare /cmdbx.
                        GlobalVariables.g_cmdbx_import_new = verb == "new";
                        if (GlobalVariables.g_cmdbx_import_new == false)
                        {
                            GlobalVariables.g_maintenance_only = verb == "maintenance";
                        }
                    }
                    else if (arg.ToLower() == "/restore_engine")
                    {
                        // Checked first when the mode is chosen after expansion, so
                        // /restore_engine wins over every other relator switch and replaces the
                        // whole import.
                        GlobalVariables.g_relator_fix = true;
                    }
                    else if (arg.ToLower() == "/switch_on")
                    {
                        // Clearing g_relator_list makes /switch_on win over /relator in either
                        // order: /relator after it is ignored, and /relator before it is undone
                        // here.
                        GlobalVariables.g_relator_turn_on = true;
                        GlobalVariables.g_relator_list = null;
                    }
                    else if (arg.ToLower() == "/relator")
                    {
                        // Takes effect only while no /switch_on has been seen.
                        if (GlobalVariables.g_relator_turn_on == null)
                        {
                            GlobalVariables.g_relator_list = true;
                        }
                    }
                    else if (arg.ToLower() == "/production")
                    {
                        // /production and /test_mode set the same flag, so the last one given
                        // wins; the value is passed to ListRelator.
                        GlobalVariables.g_relator_list_production = true;
                    }
                    else if (arg.ToLower() == "/test_mode")
                    {
                        GlobalVariables.g_relator_list_production = false;
                    }
                    else if (arg.ToLower() == "/cross_check")
                    {
                        // Compare without syncing. /cross_check_and_sync below sets the same pair
                        // with the sync flag true, and the last of the two given wins.
                        GlobalVariables.g_relator_compare = true;
                        GlobalVariables.g_relator_compare_fix = false;
                    }
                    else if (arg.ToLower() == "/cross_check_and_sync")
                    {
                        GlobalVariables.g_relator_compare = true;
                        GlobalVariables.g_relator_compare_fix = true;
                    }
                    else if (arg.ToLower() == "/remove_test_mode")
                    {
                        // Only stored here; MainHelper itself never reads it.
                        GlobalVariables.g_remove_test_mode = true;
                    }
                    else if (arg.ToLower().StartsWith("/csv:") || arg.ToLower().StartsWith("/csv="))
                    {
                        // /csv: and /csv= are both five characters; the rest of the argument is
                        // kept as given, not lower-cased.
                        GlobalVariables.g_csv = arg.Substring("/csv:".Length);
                    }
                    else if (arg.ToLower().StartsWith("/engine_alias=") || arg.ToLower().StartsWith("/engine_alias:"))
                    {
                        // Both prefixes are fourteen characters, so the alias keeps its original
                        // case after either separator.
                        GlobalVariables.g_EngineAlias = arg.Substring("/engine_alias:".Length);
                    }
                    else if (arg.ToLower().StartsWith("/bku:") || arg.ToLower().StartsWith("/bku="))
                    {
                        // Each option switch builds the same default object when none exists yet,
                        // so it does not matter which of them comes first. Defaults: simulate on,
                        // overwrite off, and samples, unlicensed nodes and test-mode relators
                        // excluded.
                        if (GlobalVariables.g_option == null)
                        {
                            GlobalVariables.g_option = new ImportBKUOption
                            {
                                exclude_nodes_not_licensed = true,
                                exclude_test_mode_relators = true,
                                overwrite = false,
                                exclude_samples = true,
                                simulate = true,
                            };
                        }

                        // /bku: and /bku= are five characters; the remainder is the backup path.
                        GlobalVariables.g_option.bku = arg.Substring("/bku=".Length);

                        // Only the file name counts, upper-cased, so the folder part of the path
                        // cannot affect the choice of magic below. Example: D:\in\sql_backup.bku
                        // gives SQL_BACKUP.BKU, which picks -6004.
                        string license_type = Path.GetFileName(GlobalVariables.g_option.bku)?.ToUpper();

                        // Tests run in this order, and the first substring found wins: a name
                        // containing both ORACLE and SQL gets -6003 because ORACLE is tested
                        // first. magic is handed to the backup restore call. -3030 (SENTINEL) also
                        // selects the Sentinel paths below, and -69745 (SENTRY) changes how down
                        // rules are imported.
                        if (license_type.IndexOf("GUARDIAN") >= 0)
                        {
                            GlobalVariables.g_option.magic = -6007;
                        }
                        else if (license_type.IndexOf("COMPLIANCE") >= 0)
                        {
                            GlobalVariables.g_option.magic = -71538;
                        }
                        else if (license_type.IndexOf("ORACLE") >= 0)
                        {
                            GlobalVariables.g_option.magic = -6003;
                        }
                        else if (license_type.IndexOf("SNMP") >= 0)
                        {
                            GlobalVariables.g_option.magic = -5070;
                        }
                        else if (license_type.IndexOf("SQL") >= 0)
                        {
                            GlobalVariables.g_option.magic = -6004;
                        }
                        else if (license_type.IndexOf("VMWARE") >= 0)
                        {
                            GlobalVariables.g_option.magic = -5050;
                        }
                        else if (license_type.IndexOf("SENTRY") >= 0)
                        {
                            GlobalVariables.g_option.magic = -69745;
                        }
                        else if (license_type.IndexOf("DIRECTORY") >= 0)
                        {
                            GlobalVariables.g_option.magic = -6001;
                        }
                        else if (license_type.IndexOf("EXCHANGE") >= 0)
                        {
                            GlobalVariables.g_option.magic = -5040;
                        }
                        else if (license_type.IndexOf("SENTINEL") >= 0)
                        {
                            GlobalVariables.g_option.magic = -3030;
                        }
                        else
                        {
                            // The exception carries the upper-cased file name and ends the run
                            // with exit code 1 before anything is expanded.
                            throw new MyUserException("Unrecognized BKU file: {0}", license_type);
                        }
                    }
                    else if (arg.ToLower() == "/overwrite")
                    {
                        if (GlobalVariables.g_option == null)
                        {
                            GlobalVariables.g_option = new ImportBKUOption
                            {
                                exclude_nodes_not_licensed = true,
                                exclude_test_mode_relators = true,
                                overwrite = false,
                                exclude_samples = true,
                                simulate = true,
                            };
                        }

                        // Sets overwrite on the shared option object; the flag is handed to the
                        // event-rule and AT-rule imports further down.
                        GlobalVariables.g_option.overwrite = true;
                    }
                    else if (arg.ToLower() == "/simulate")
                    {
                        if (GlobalVariables.g_option == null)
                        {
                            GlobalVariables.g_option = new ImportBKUOption
                            {
                                exclude_nodes_not_licensed = true,
                                exclude_test_mode_relators = true,
                                overwrite = false,
                                exclude_samples = true,
                                simulate = true,
                            };
                        }

                        // Simulation is already on in the default object, so this matters only
                        // when a /wo file loaded an option with simulate off; none of these
                        // switches turns it off.
                        GlobalVariables.g_option.simulate = true;
                    }
                    else if (arg.ToLower() == "/include_nodes_not_licensed")
                    {
                        if (GlobalVariables.g_option == null)
                        {
                            GlobalVariables.g_option = new ImportBKUOption
                            {
                                exclude_nodes_not_licensed = true,
                                exclude_test_mode_relators = true,
                                overwrite = false,
                                exclude_samples = true,
                                simulate = true,
                            };
                        }

                        // Each include switch clears the matching exclude flag; no switch sets one
                        // back.
                        GlobalVariables.g_option.exclude_nodes_not_licensed = false;
                    }
                    else if (arg.ToLower() == "/include_test_mode_relators")
                    {
                        if (GlobalVariables.g_option == null)
                        {
                            GlobalVariables.g_option = new ImportBKUOption
                            {
                                exclude_nodes_not_licensed = true,
                                exclude_test_mode_relators = true,
                                overwrite = false,
                                exclude_samples = true,
                                simulate = true,
                            };
                        }

                        GlobalVariables.g_option.exclude_test_mode_relators = false;
                    }
                    else if (arg.ToLower() == "/include_samples")
                    {
                        if (GlobalVariables.g_option == null)
                        {
                            GlobalVariables.g_option = new ImportBKUOption
                            {
                                exclude_nodes_not_licensed = true,
                                exclude_test_mode_relators = true,
                                overwrite = false,
                                exclude_samples = true,
                                simulate = true,
                            };
                        }

                        // Clearing exclude_samples also keeps the embedded sample archive from
                        // being extracted, and leaves list_rules null in the rule import.
                        GlobalVariables.g_option.exclude_samples = false;
                    }
                    else if (arg.ToLower().StartsWith("/objects=") || arg.ToLower().StartsWith("/objects:"))
                    {
                        // /objects= and /objects: are both nine characters. A later /objects
                        // replaces names from a /wo file or from an earlier /objects, unless its
                        // list turns out empty.
                        string explict_objects = arg.Substring("/objects=".Length);
                        {
                            List<string> objectList;

                            if (explict_objects.StartsWith("@"))
                            {
                                objectList = File.ReadAllLines(explict_objects.Substring(1))
                                    .Select(m => m.Trim()).ToList();
                            }
                            else
                            {
                                objectList = Array.ConvertAll<string, string>(explict_objects.Split(new char[] { ',', ';' }),
                                    p => p.Trim()).ToList();
                            }

                            objectList.RemoveAll(m => string.IsNullOrEmpty(m));
                            if (objectList.Count > 0)
                            {
                                GlobalVariables.g_explict_objects = objectList.ToArray();
                            }
                        }
                    }
                    else if (arg.ToLower().StartsWith("/suffix=") || arg.ToLower().StartsWith("/suffix:"))
                    {
                        // Writes into g_option directly, so an option object must already exist:
                        // /suffix has to follow /wo, /bku or one of the option switches.
                        GlobalVariables.g_option.suffix = arg.Substring("/suffix=".Length);
                    }
                    else
                    {
                        // Any unrecognised argument stops the run with exit code 1 before the
                        // backup is read.
                        throw new MyUserException("Unknown Argument: {0}", arg);
                    }
                }

                // Suffixes always start with an underscore: "v2" becomes "_v2", while "_v2" is
                // kept. The suffix is later appended to rule, group and alert names.
                if (!string.IsNullOrEmpty(GlobalVariables.g_option?.suffix))
                {
                    if(!GlobalVariables.g_option.suffix.StartsWith("_"))
                    {
                        GlobalVariables.g_option.suffix = "_" + GlobalVariables.g_option.suffix;
                    }
                }

                // With no backup path from the switches or the /wo file, the options are expected
                // on standard input instead.
                if (string.IsNullOrEmpty(GlobalVariables.g_option?.bku))
                {
                    // Refuses to wait on an interactive console; input has to be piped or
                    // redirected.
                    if (!ConsoleEx.IsInputRedirected)
                    {
                        throw new MyUserException("Standard input is not redirected");
                    }

                    // The read runs on its own thread so the wait below can be bounded.
                    Thread thr = new Thread(new ThreadStart(ReadFromStdin));
                    thr.Start();

                    // Join(10000) waits at most ten seconds; if ReadFromStdin has not returned by
                    // then, the run fails.
                    if (!thr.Join(10000))
                    {
                        throw new MyUserException("No data read from standard input");
                    }

                    // Even when the reader finishes in time, a null g_option means the input did
                    // not yield an option object.
                    if (GlobalVariables.g_option == null)
                    {
                        throw new MyUserException("Invalid data read from standard input");
                    }
                }

                // The three SQL configurations are stored in shared globals that the import
                // helpers read, so they must be loaded before any step touches a database. The
                // Omega and SIEM settings are looked up beside this executable, and the shared AAM
                // settings under the AAM home folder.
                PelvatraOmegaDataLink.Link.GetOmegaSqlSettings(false, ref GlobalVariables.g_SQLDbCfgInfo, GlobalVariables.g_bSqlLog, Utilities.GetCurrentAssemblyDirectory());
                
                // Logs the Omega connection string with MaskConnectionString applied; 40 is the
                // width handed to PairValues.
                log.Info(Utilities.PairValues("SQL Connection String",
                    Utilities.MaskConnectionString(PelvatraOmega_COPIA.GetConnectionString()), 40));

                PelvatraOmegaDataLink.Link.GetAAMSqlSettings(ref GlobalVariables.g_Shared_SQLDbCfgInfo, GlobalVariables.g_bSqlLog, GlobalVariables.GetAAMHomeDir());
                PelvatraOmegaDataLink.Link.GetSIEMSqlSettings(false, ref GlobalVariables.g_SIEM_SQLDbCfgInfo, GlobalVariables.g_bSqlLog, Utilities.GetCurrentAssemblyDirectory());

                // ?.Length > 0 is false when no names were given, so nothing is logged then.
                if (GlobalVariables.g_explict_objects?.Length > 0)
                {
                    log.Info(Utilities.PairValues("Explicit Objects",
                        string.Join(",", GlobalVariables.g_explict_objects),
                        40));
                }

                // The temp folder, without its trailing backslash, is the parent of both the
                // extracted sample folder and the per-run work folder.
                string extractPath = Path.GetTempPath().TrimEnd('\\');
                Stream inFileStream;

                // The sample rules are needed only to compute list_rules for ImportATRules when
                // samples are excluded, so the embedded archive is unpacked only then.
                if (GlobalVariables.g_option.exclude_samples)
                {
                    using (inFileStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("WelmeRio.AT.Pelvatra_AT_Samples.zip"))
                    {
                        using (Zip zip = new Zip())
                        {
                            zip.RuntimeLicense = "YOUR_IPWORKSZIP_RUNTIME_LICENSE";

                            // Scan reads the archive's entries from the embedded resource stream
                            // before ExtractAll writes them under ExtractToPath.
                            zip.SetArchiveInputStream(inFileStream);
                            zip.Scan();
                            zip.ExtractToPath = extractPath;
                            zip.ExtractAll();
                            // Assumes the archive's entries sit under a Pelvatra_AT_Samples top
                            // folder. The rule import reads <folder>\<atPrefix>\<rule XML> from
                            // it.
                            GlobalVariables.g_ATSampleFolder = Path.Combine(extractPath, "Pelvatra_AT_Samples");
                        }
                    }
                }

                // A uuid given in the options is reused as is, so two runs with the same option
                // share a work folder path; without one, each run gets a fresh folder.
                if (GlobalVariables.g_option.uuid == Guid.Empty)
                {
                    GlobalVariables.g_option.uuid = Guid.NewGuid();
                }

                // Example: with temp C:\Temp and uuid U, the work folder is C:\Temp\U\XML.
                GlobalVariables.g_WorkFolder = Path.Combine(extractPath, GlobalVariables.g_option.uuid + "\\XML");

                // Old contents are cleared so that XML left from an earlier expansion under the
                // same uuid cannot be read as part of this backup.
                if(System.IO.Directory.Exists(GlobalVariables.g_WorkFolder))
                {
                    System.IO.Directory.Delete(GlobalVariables.g_WorkFolder, true);
                }

                System.IO.Directory.CreateDirectory(GlobalVariables.g_WorkFolder);

                try
                {
                    log.InfoFormat("Expanding Pelvatra AT Backup File...");
                    // Writes the backup's tables as XML files into the work folder. Every later
                    // step reads its input from those files by name, so this must come first.
                    PelvatraOmegaHelperCPP.Helper.RestoreBKUByFilterWithMagicWord(GlobalVariables.g_option.bku, GlobalVariables.g_WorkFolder, GlobalVariables.g_option.magic);
                    log.InfoFormat("Expanded");

                    // Only one mode runs, chosen in this order: g_relator_fix, g_relator_compare,
                    // g_relator_list, g_relator_turn_on. Any of them replaces the whole import,
                    // and flags for the later ones are ignored; the summary file is still written
                    // afterwards.
                    if (GlobalVariables.g_relator_fix == true)
                    {
                        RestoreRelatorEngine();
                    }
                    else if(GlobalVariables.g_relator_compare == true)
                    {
                        CompareRelator(GlobalVariables.g_relator_compare_fix);
                    }
                    else if (GlobalVariables.g_relator_list == true)
                    {
                        ListRelator(GlobalVariables.g_relator_list_production);
                    }
                    else if (GlobalVariables.g_relator_turn_on == true)
                    {
                        TurnOnRelator();
                    }
                    else
                    {
                        string magic_word, magic_name, magic_desc, code_book_title;
                        bool at_test;

                        // atPrefix forms the backup's file names, such as
                        // VALNEVO_<prefix>_RELATOR.xml and VALNEVO_<prefix>_MONITOR_RULE.xml.
                        // magic_word, magic_name and code_book_title feed the rule import below.
                        string atPrefix = GlobalVariables.GetATPrefix(out magic_word, out magic_name, out magic_desc, out code_book_title, out at_test);
                        // Naming at least one REL_ object starts a dependency walk. For each named
                        // relator, the rules, server groups and alert macros it refers to go into
                        // g_implied_explict_objects, which is later passed to ImportATRules.
                        if (GlobalVariables.g_explict_objects?.Any(m => m.StartsWith("REL_")) == true)
                        {
                            // Server groups turn node GUIDs into group names; the macro list and
                            // the alert map turn alert GUIDs into names.
                            List<RSCache> servergroup_list = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, "VALNEVO_AT_SERVER_GROUP.xml"));
                            List<RSCache> macro_list = RSCache.ReadXml (Path.Combine(GlobalVariables.g_WorkFolder, "VALNEVO_AAC_MACRO.xml"));
                            Dictionary<Guid, string> alert_map = GetATAlerts();

                            // Sentinel backups get no dependency walk here.
                            if (GlobalVariables.g_option.magic == -3030) // SENTINEL
                            { }
                            else
                            {
                                // Reads the relator records, passing the suffix and
                                // g_dictOld2NewName to ReadXml, and compares each record's NAME in
                                // the form ReadXml returns it.
                                foreach (RSCache e in RSCache.ReadXml(
                                    Path.Combine(GlobalVariables.g_WorkFolder,
                                    string.Format("VALNEVO_{0}_RELATOR.xml", atPrefix)),
                                    GlobalVariables.g_option.suffix,
                                    "NAME",
                                    GlobalVariables.g_dictOld2NewName))
                                {
                                    string name = DictEx.GetStringValue(e.dictCol2Val, "NAME");

                                    // Only relators whose name matches a named object, ignoring
                                    // case, are walked.
                                    if (GlobalVariables.g_explict_objects.Any(m => string.Compare(m, name, true) == 0))
                                    {
                                        string str;

                                        //
                                        // REL: PREREQ_RULES
                                        //

                                        str = DictEx.GetStringValue(e.dictCol2Val, "PREREQ_RULES");
                                        if (!string.IsNullOrEmpty(str))
                                        {
                                            // Everything from the last \x0003 on is dropped, then
                                            // everything from the last \x0002 on. Example:
                                            // "r1\x02meta\x03more" becomes "r1\x02meta", then
                                            // "r1". Either cut is skipped when its marker is
                                            // absent.
                                            int pos = str.LastIndexOf('\x0003');
                                            if (pos >= 0)
                                            {
                                                str = str.Substring(0, pos);
                                            }

                                            pos = str.LastIndexOf('\x0002');
                                            if (pos >= 0)
                                            {
                                                str = str.Substring(0, pos);
                                            }

                                            if (!string.IsNullOrEmpty(str))
                                            {
                                                // Each remaining line is one rule entry whose fields
                                                // are separated by \x0001 and trimmed.
                                                foreach (string e1 in StringExtensions.ParseStringByNewLine(str))
                                                {

                                                    string[] strs = Array.ConvertAll<string, string>(e1.Split(new char[] { '\x0001' }),
                                                        p => p.Trim());
                                                    // Only lines with exactly five fields count; field 0
                                                    // is the rule name, and other shapes are skipped
                                                    // without a message.
                                                    if (strs.Length == 5)
                                                    {
                                                        string ruleName = DictEx.GetStringValue(strs, 0);

                                                        // The suffix is appended so the implied name matches
                                                        // the rule's name after import; for example, CPU
                                                        // with _v2 gives CPU_v2.
                                                        if (!string.IsNullOrEmpty(GlobalVariables.g_option.suffix))
                                                        {
                                                            ruleName += GlobalVariables.g_option.suffix;
                                                        }

                                                        // A name is added only if it is not already named
                                                        // explicitly, compared ignoring case, and not yet
                                                        // implied; the implied list is checked with IndexOf,
                                                        // which is exact and case-sensitive.
                                                        if (!GlobalVariables.g_explict_objects.Any(m => string.Compare(m, ruleName, true) == 0) &&
                                                            GlobalVariables.g_implied_explict_objects.IndexOf(ruleName) < 0)
                                                        {
                                                            GlobalVariables.g_implied_explict_objects.Add(ruleName);
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        //
                                        // REL: RULES
                                        //

                                        str = DictEx.GetStringValue(e.dictCol2Val, "RULES");
                                        // RULES uses the same five-field lines as PREREQ_RULES,
                                        // but without the \x0003 and \x0002 trimming.
                                        if (!string.IsNullOrEmpty(str))
                                        {
                                            foreach (string e1 in StringExtensions.ParseStringByNewLine(str))
                                            {

                                                string[] strs = Array.ConvertAll<string, string>(e1.Split(new char[] { '\x0001' }),
                                                    p => p.Trim());
                                                if (strs.Length == 5)
                                                {
                                                    string ruleName = DictEx.GetStringValue(strs, 0);

                                                    if (!string.IsNullOrEmpty(GlobalVariables.g_option.suffix))
                                                    {
                                                        ruleName += GlobalVariables.g_option.suffix;
                                                    }

                                                    if (!GlobalVariables.g_explict_objects.Any(m => string.Compare(m, ruleName, true) == 0) &&
                                                        GlobalVariables.g_implied_explict_objects.IndexOf(ruleName) < 0)
                                                    {
                                                        GlobalVariables.g_implied_explict_objects.Add(ruleName);
                                                    }
                                                }
                                            }
                                        }

                                        //
                                        // REL_NODE: NODES
                                        //

                                        str = DictEx.GetStringValue(e.dictCol2Val, "NODES");
                                        // NODES lines have four fields. Field 0 is the GUID of a
                                        // server group, whose NAME, with the suffix, becomes the
                                        // implied object.
                                        if (!string.IsNullOrEmpty(str))
                                        {
                                            foreach (string e1 in StringExtensions.ParseStringByNewLine(str))
                                            {

                                                string[] strs = Array.ConvertAll<string, string>(
                                                    e1.Split(new char[] { '\x0001' }),
                                                    p => p.Trim());
                                                if (strs.Length == 4)
                                                {
                                                    Guid guid;

                                                    // A line whose first field is not a GUID is skipped.
                                                    // A GUID with no matching server group gives a null
                                                    // name, which is skipped too.
                                                    if (Guid.TryParse(strs[0], out guid))
                                                    {
                                                        RSCache e2 = servergroup_list.Where(m => m.uuid == guid).FirstOrDefault();
                                                        string mgroup = e2 == null ? null : DictEx.GetStringValue(e2.dictCol2Val, "NAME");

                                                        if (!string.IsNullOrEmpty(mgroup) && !string.IsNullOrEmpty(GlobalVariables.g_option.suffix))
                                                        {
                                                            mgroup += GlobalVariables.g_option.suffix;
                                                        }

                                                        if (!string.IsNullOrEmpty(mgroup) &&
                                                            !GlobalVariables.g_explict_objects.Any(m => string.Compare(m, mgroup, true) == 0) &&
                                                            GlobalVariables.g_implied_explict_objects.IndexOf(mgroup) < 0)
                                                        {
                                                            GlobalVariables.g_implied_explict_objects.Add(mgroup);
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        //
                                        // REL_NODE: ALERTS
                                        //

                                        str = DictEx.GetStringValue(e.dictCol2Val, "ALERTS");
                                        // ALERTS lines carry an alert GUID in field 0. A macro
                                        // with that uuid supplies its MACRO value; otherwise the
                                        // name comes from the map returned by GetATAlerts.
                                        if (!string.IsNullOrEmpty(str))
                                        {
                                            foreach (string e1 in StringExtensions.ParseStringByNewLine(str))
                                            {
                                                string[] strs = Array.ConvertAll<string, string>(
                                                    e1.Split(new char[] { '\x0001' }),
                                                    p => p.Trim()).ToArray();
                                                // The catch skips a line silently when field 0 is
                                                // not a GUID, or when the GUID is in neither the
                                                // macro list nor the alert map and the dictionary
                                                // indexer throws.
                                                try
                                                {
                                                    Guid guid = Guid.Parse(strs[0]);
                                                    RSCache e2 = macro_list.Where(m => m.uuid == guid).FirstOrDefault();
                                                    string alert = e2 != null ? DictEx.GetStringValue(e2.dictCol2Val, "MACRO") :
                                                        alert_map[guid];

                                                    if (!string.IsNullOrEmpty(alert))
                                                    {
                                                        if (!string.IsNullOrEmpty(GlobalVariables.g_option.suffix))
                                                        {
                                                            alert += GlobalVariables.g_option.suffix;
                                                        }

                                                        if (!GlobalVariables.g_explict_objects.Any(m => string.Compare(m, alert, true) == 0) &&
                                                            GlobalVariables.g_implied_explict_objects.IndexOf(alert) < 0)
                                                        {
                                                            GlobalVariables.g_implied_explict_objects.Add(alert);
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }

                                        //
                                        // REL_NODE: ESCALATION
                                        //

                                        str = DictEx.GetStringValue(e.dictCol2Val, "ESCALATION");
                                        // ESCALATION lines put the alert GUID in field 1, so lines
                                        // with fewer than two fields are skipped; lookup, suffix
                                        // and duplicate rules match ALERTS.
                                        if (!string.IsNullOrEmpty(str))
                                        {
                                            foreach (string e1 in StringExtensions.ParseStringByNewLine(str))
                                            {
                                                string[] strs = Array.ConvertAll<string, string>(
                                                    e1.Split(new char[] { '\x0001' }),
                                                    p => p.Trim()).ToArray();
                                                if (strs.Length >= 2)
                                                {
                                                    try
                                                    {
                                                        Guid guid = Guid.Parse(strs[1]);
                                                        RSCache e2 = macro_list.Where(m => m.uuid == guid).FirstOrDefault();
                                                        string alert = e2 != null ? DictEx.GetStringValue(e2.dictCol2Val, "MACRO") :
                                                            alert_map[guid];

                                                        if (!string.IsNullOrEmpty(alert))
                                                        {
                                                            if (!string.IsNullOrEmpty(GlobalVariables.g_option.suffix))
                                                            {
                                                                alert += GlobalVariables.g_option.suffix;
                                                            }

                                                            if (!GlobalVariables.g_explict_objects.Any(m => string.Compare(m, alert, true) == 0) &&
                                                                GlobalVariables.g_implied_explict_objects.IndexOf(alert) < 0)
                                                            {
                                                                GlobalVariables.g_implied_explict_objects.Add(alert);
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                            }
                                        }

                                        //
                                        // REL_NODE: NOTIFY
                                        //

                                        str = DictEx.GetStringValue(e.dictCol2Val, "NOTIFY");
                                        // NOTIFY lines are resolved exactly like ALERTS, with the
                                        // GUID in field 0.
                                        if (!string.IsNullOrEmpty(str))
                                        {
                                            foreach (string e1 in StringExtensions.ParseStringByNewLine(str))
                                            {
                                                string[] strs = Array.ConvertAll<string, string>(
                                                    e1.Split(new char[] { '\x0001' }),
                                                    p => p.Trim()).ToArray();
                                                try
                                                {
                                                    Guid guid = Guid.Parse(strs[0]);
                                                    RSCache e2 = macro_list.Where(m => m.uuid == guid).FirstOrDefault();
                                                    string alert = e2 != null ? DictEx.GetStringValue(e2.dictCol2Val, "MACRO") :
                                                        alert_map[guid];

                                                    if (!string.IsNullOrEmpty(alert))
                                                    {
                                                        if (!string.IsNullOrEmpty(GlobalVariables.g_option.suffix))
                                                        {
                                                            alert += GlobalVariables.g_option.suffix;
                                                        }

                                                        if (!GlobalVariables.g_explict_objects.Any(m => string.Compare(m, alert, true) == 0) &&
                                                            GlobalVariables.g_implied_explict_objects.IndexOf(alert) < 0)
                                                        {
                                                            GlobalVariables.g_implied_explict_objects.Add(alert);
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // What the backup's tests imply matters only beside objects named (whose list it reads).
                        else if (GlobalVariables.g_explict_objects != null)
                        {
                            {
                                // This walk covers tests instead of relators. RTP records turn
                                // rule GUIDs into names, while the macro list and alert map turn
                                // alert GUIDs into names as above.
                                List<RSCache> rtp_list = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, "VALNEVO_AD_RTP.xml"));
                                List<RSCache> macro_list = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, "VALNEVO_AAC_MACRO.xml"));
                                Dictionary<Guid, string> alert_map = GetATAlerts();

                                // The format string has no placeholder, so the file read is always
                                // VALNEVO_AD_TEST.xml, whatever atPrefix is. Every test record in
                                // it is walked, whether or not its name was given.
                                foreach (RSCache e in RSCache.ReadXml(
                                    Path.Combine(GlobalVariables.g_WorkFolder,
                                    string.Format("VALNEVO_AD_TEST.xml", atPrefix))))
                                {
                                    string name = DictEx.GetStringValue(e.dictCol2Val, "NAME");
                                    // RTPS lines give an RTP GUID in field 0; the NAME of the
                                    // matching RTP record, with the suffix, becomes an implied
                                    // object.
                                    string str = DictEx.GetStringValue(e.dictCol2Val, "RTPS");

                                    if (!string.IsNullOrEmpty(str))
                                    {
                                        foreach (string e1 in StringExtensions.ParseStringByNewLine(str))
                                        {
                                            string[] strs = Array.ConvertAll<string, string>(e1.Split(new char[] { '\x0001' }),
                                                    p => p.Trim()).ToArray();
                                            Guid? uuidRTP = DictEx.GetGuidValue(strs, 0);
                                            RSCache e2 = rtp_list.Where(m => m.uuid == uuidRTP).FirstOrDefault();
                                            string rule = DictEx.GetStringValue(e2.dictCol2Val, "NAME");

                                            if (!string.IsNullOrEmpty(rule))
                                            {
                                                if (!string.IsNullOrEmpty(GlobalVariables.g_option.suffix))
                                                {
                                                    rule += GlobalVariables.g_option.suffix;
                                                }

                                                if (!GlobalVariables.g_explict_objects.Any(m => string.Compare(m, rule, true) == 0) &&
                                                    GlobalVariables.g_implied_explict_objects.IndexOf(rule) < 0)
                                                {
                                                    GlobalVariables.g_implied_explict_objects.Add(rule);
                                                }
                                            }
                                        }
                                    }

                                    //
                                    // REL_NODE: ALERTS
                                    //

                                    str = DictEx.GetStringValue(e.dictCol2Val, "ALERTS");
                                    // The ALERTS, ESCALATION and NOTIFY fields of each test are
                                    // resolved with the same field positions, lookups and silent
                                    // skips as in the relator walk.
                                    if (!string.IsNullOrEmpty(str))
                                    {
                                        foreach (string e1 in StringExtensions.ParseStringByNewLine(str))
                                        {
                                            string[] strs = Array.ConvertAll<string, string>(
                                                e1.Split(new char[] { '\x0001' }),
                                                p => p.Trim()).ToArray();
                                            try
                                            {
                                                Guid guid = Guid.Parse(strs[0]);
                                                RSCache e2 = macro_list.Where(m => m.uuid == guid).FirstOrDefault();
                                                string alert = e2 != null ? DictEx.GetStringValue(e2.dictCol2Val, "MACRO") :
                                                    alert_map[guid];

                                                if (!string.IsNullOrEmpty(alert))
                                                {
                                                    if (!string.IsNullOrEmpty(GlobalVariables.g_option.suffix))
                                                    {
                                                        alert += GlobalVariables.g_option.suffix;
                                                    }

                                                    if (!GlobalVariables.g_explict_objects.Any(m => string.Compare(m, alert, true) == 0) &&
                                                        GlobalVariables.g_implied_explict_objects.IndexOf(alert) < 0)
                                                    {
                                                        GlobalVariables.g_implied_explict_objects.Add(alert);
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }

                                    //
                                    // REL_NODE: ESCALATION
                                    //

                                    str = DictEx.GetStringValue(e.dictCol2Val, "ESCALATION");
                                    if (!string.IsNullOrEmpty(str))
                                    {
                                        foreach (string e1 in StringExtensions.ParseStringByNewLine(str))
                                        {
                                            string[] strs = Array.ConvertAll<string, string>(
                                                e1.Split(new char[] { '\x0001' }),
                                                p => p.Trim()).ToArray();
                                            if (strs.Length >= 2)
                                            {
                                                try
                                                {
                                                    Guid guid = Guid.Parse(strs[1]);
                                                    RSCache e2 = macro_list.Where(m => m.uuid == guid).FirstOrDefault();
                                                    string alert = e2 != null ? DictEx.GetStringValue(e2.dictCol2Val, "MACRO") :
                                                        alert_map[guid];

                                                    if (!string.IsNullOrEmpty(alert))
                                                    {
                                                        if (!string.IsNullOrEmpty(GlobalVariables.g_option.suffix))
                                                        {
                                                            alert += GlobalVariables.g_option.suffix;
                                                        }

                                                        if (!GlobalVariables.g_explict_objects.Any(m => string.Compare(m, alert, true) == 0) &&
                                                            GlobalVariables.g_implied_explict_objects.IndexOf(alert) < 0)
                                                        {
                                                            GlobalVariables.g_implied_explict_objects.Add(alert);
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }

                                    //
                                    // REL_NODE: NOTIFY
                                    //

                                    str = DictEx.GetStringValue(e.dictCol2Val, "NOTIFY");
                                    if (!string.IsNullOrEmpty(str))
                                    {
                                        foreach (string e1 in StringExtensions.ParseStringByNewLine(str))
                                        {
                                            string[] strs = Array.ConvertAll<string, string>(
                                                e1.Split(new char[] { '\x0001' }),
                                                p => p.Trim()).ToArray();
                                            try
                                            {
                                                Guid guid = Guid.Parse(strs[0]);
                                                RSCache e2 = macro_list.Where(m => m.uuid == guid).FirstOrDefault();
                                                string alert = e2 != null ? DictEx.GetStringValue(e2.dictCol2Val, "MACRO") :
                                                    alert_map[guid];

                                                if (!string.IsNullOrEmpty(alert))
                                                {
                                                    if (!string.IsNullOrEmpty(GlobalVariables.g_option.suffix))
                                                    {
                                                        alert += GlobalVariables.g_option.suffix;
                                                    }

                                                    if (!GlobalVariables.g_explict_objects.Any(m => string.Compare(m, alert, true) == 0) &&
                                                        GlobalVariables.g_implied_explict_objects.IndexOf(alert) < 0)
                                                    {
                                                        GlobalVariables.g_implied_explict_objects.Add(alert);
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Collects which backup objects are in use before anything is imported;
                        // Sentinel backups use their own reader.
                        log.Info("Reading Used Pelvatra AT Objects...");

                        if (GlobalVariables.g_option.magic == -3030) // SENTINEL
                        {
                            GetUsedSentinelObjects();
                        }
                        else
                        {
                            GetUsedATObjects();
                        }

                        // ReadSecurity fills customGSO by reference. The dictionary is saved and
                        // copied into g_dictObjectGSO further down, but only when no /cmdbx switch
                        // was given.
                        Dictionary<Guid, CustomGSOValue> customGSO = new Dictionary<Guid, CustomGSOValue>();

                        ReadSecurity(ref customGSO);
                        ReadFolderGSO();

                        // Null means no /cmdbx switch at all, which is the full import. Any form
                        // of /cmdbx skips GSO, the Windows group setting, locations and contacts.
                        if (GlobalVariables.g_cmdbx_import_new == null)
                        {
                            ImportGSO();

                            SaveCustomGSO(customGSO);

                            // Only entries with a non-empty gso string are copied; a later entry
                            // for the same objectId overwrites an earlier one.
                            foreach (CustomGSOValue e in customGSO.Values)
                            {
                                if (!string.IsNullOrEmpty(e.gso))
                                {
                                    GlobalVariables.g_dictObjectGSO[e.objectId] = e.gso;
                                }
                            }

                            // Gathers every Windows group named in the denied, read-only and
                            // full-access lists of the existing GSO entries, to be merged into the
                            // SECURITY_USE_WINDOWS_GROUPS setting.
                            List<string> list_all_windows_groups = new List<string>();
                            List<string> list_windows_groups;

                            foreach (InternalCustomGSOValue e in GlobalVariables.g_dictExistingGSO.Values)
                            {
                                if (!string.IsNullOrEmpty(e.denied))
                                {
                                    string[] entries = Array.ConvertAll<string, string>(e.denied.Split(new char[] { ',' }),
                                        p => p.Trim());
                                    // Union keeps one copy of each exact string, so the list stays
                                    // free of duplicates as it grows; the comparison is
                                    // case-sensitive.
                                    list_all_windows_groups = list_all_windows_groups.Union(entries).ToList();
                                }

                                if (!string.IsNullOrEmpty(e.read_only))
                                {
                                    string[] entries = Array.ConvertAll<string, string>(e.read_only.Split(new char[] { ',' }),
                                        p => p.Trim());
                                    list_all_windows_groups = list_all_windows_groups.Union(entries).ToList();
                                }

                                if (!string.IsNullOrEmpty(e.full_access))
                                {
                                    string[] entries = Array.ConvertAll<string, string>(e.full_access.Split(new char[] { ',' }),
                                        p => p.Trim());
                                    list_all_windows_groups = list_all_windows_groups.Union(entries).ToList();
                                }
                            }

                            list_all_windows_groups = list_all_windows_groups.Distinct().ToList();
                            // Current value of the shared setting. An empty value or "*" is
                            // treated as having no explicit list.
                            string origWildcardValue = PelvatraGSOHelper.Helper.GetCommonMobarStringValue("SECURITY_USE_WINDOWS_GROUPS");
                            // With an explicit list, the collected groups are added to it: "A, B"
                            // with collected B and C gives A,B,C. With "*" or an empty value, the
                            // collected list is used alone, so "*" with collected C becomes C.
                            if(!string.IsNullOrEmpty(origWildcardValue) && origWildcardValue != "*")
                            {
                                list_windows_groups = Array.ConvertAll<string, string>(
                                    origWildcardValue.Split(new char[] { ',' }),
                                    p => p.Trim()).Union(list_all_windows_groups).Distinct().ToList();
                            }
                            else
                            {
                                list_windows_groups = list_all_windows_groups;
                            }

                            // Sorted before joining, so the stored value lists the groups in a
                            // stable order.
                            list_windows_groups.Sort();

                            // Nothing is written when no groups were found or when simulating; the
                            // setting then keeps its old value.
                            if(list_windows_groups.Count > 0 && !GlobalVariables.g_option.simulate)
                            {
                                PelvatraGSOHelper.Helper.SetCommonMobarStringValue("SECURITY_USE_WINDOWS_GROUPS",
                                    string.Join(",", list_windows_groups));
                            }

                            // Locations and contacts are imported only in the full run, after
                            // security and GSO.
                            ImportLocation();
                            ImportContact();
                        }

                        // Skipped by /cmdbx:maintenance. Runs in every other case, including a
                        // bare /cmdbx and /cmdbx:new.
                        if (!GlobalVariables.g_maintenance_only)
                        {
                            ImportNetworkGroup();
                        }

                        // Only /cmdbx:new wipes, and never in simulation. The wipe comes before
                        // ImportCMDBX, so the import starts from an empty table.
                        if (GlobalVariables.g_cmdbx_import_new == true && !GlobalVariables.g_option.simulate)
                        {
                            using (PelvatraAtlas_DataContext db = PelvatraAtlas_COPIA.GetDbContext())
                            {
                                // ExecuteSqlCommand sends the DELETE at once; no SaveChanges is
                                // involved.
                                db.Database.ExecuteSqlCommand(string.Format("DELETE FROM {0}", "VALNEVO_CMDBX_ENTITY"));
                            }

                            log.Warn("*** WIPED OUT CMDB-X Database ***");
                        }

                        // Sentinel backups import target sets in place of CMDB-X entities; both
                        // calls take the maintenance-only flag.
                        if (GlobalVariables.g_option.magic == -3030) // SENTINEL
                        {
                            ImportTargetSet(GlobalVariables.g_maintenance_only);
                        }
                        else
                        {
                            ImportCMDBX(GlobalVariables.g_maintenance_only);
                        }

                        // Everything from here to the relator import belongs to the full run only.
                        if (GlobalVariables.g_cmdbx_import_new == null)
                        {
                            // Alert definitions come first, then macros, monitoring groups,
                            // holidays and calendars, all before the rules are imported.
                            ImportAlertWMI();
                            ImportAlertUnix();
                            ImportAlertSql();
                            ImportAlertCommand();
                            ImportAlertAS400();
                            ImportAlertReboot(); 
                            ImportAlertService();
                            ImportAlertSnmp();
                            ImportAlertSMS();
                            ImportAlertBeep();
                            ImportAlertEmail();
                            ImportAlertMessage();
                            ImportAlertHelpDesk();
                            ImportAlertEventLog();
                            ImportAlertTwitter();
                            ImportAlertPS();
                            ImportAlertOpsGenie();
                            ImportAlertServiceNow();
                            ImportAlertServiceManager();

                            // Macro imports follow the alert imports and come before the rules.
                            ImportMacroAlert();
                            ImportMacroSMS();
                            ImportMacroUser();
                            ImportMacroEventID();
                            ImportMacroService();
                            ImportMacroProcess();
                            ImportMacroEmail();

                            // Skipped for Sentinel backups.
                            if (GlobalVariables.g_option.magic != -3030) // SENTINEL
                            {
                                ImportMonitoringGroup();
                            }
                            //
                            // Schedule RTP Objects --->>>
                            //

                            ImportHoliday();
                            ImportCalendar();

                            // Stays null if the chosen rule import throws before filling it; the
                            // finally below then reports nothing.
                            ImportBKUSummary bkuSummary = null;
                            try
                            {
                                // Path of the backup's rule XML. It is handed to the event-rule
                                // and AT-rule imports and read again for the direct rule pass
                                // below.
                                string xmlFileName = string.Format("VALNEVO_{0}_MONITOR_RULE.xml", atPrefix);
                                string xmlFilePath = Path.Combine(GlobalVariables.g_WorkFolder, xmlFileName);

                                // Rules are imported one of three ways: Sentinel backups use
                                // ImportRTPs, backups for which GetATPrefix gave no magic_name use
                                // ImportBaselineRule, and the rest go through the plug-in domain
                                // named by magic_name.
                                if (GlobalVariables.g_option.magic == -3030) // SENTINEL
                                {
                                    ImportRTPs(out bkuSummary, magic_name);
                                }
                                else if (string.IsNullOrEmpty(magic_name))
                                {
                                    ImportBaselineRule(out bkuSummary, null);

                                    // Rules that the baseline import listed in bkuSummary.eventlog
                                    // are imported in a second step by the
                                    // PelvatraComplianceAutomator domain.
                                    if (bkuSummary.eventlog?.Count > 0)
                                    {
                                        // OmegaDomain.Get loads the domain by name with the Omega
                                        // SQL settings. Initialize with a fresh DomainHost comes
                                        // before the import, and the counts are read back from
                                        // host.bku afterwards.
                                        OmegaDomain omega = OmegaDomain.Get(
                                            "PelvatraComplianceAutomator",
                                            GlobalVariables.g_SQLDbCfgInfo,
                                            LogPath,
                                            Utilities.GetCurrentAssemblyDirectory(),
                                            GlobalVariables.EngineName);

                                        DomainHost host = new DomainHost();
                                        omega.api.Initialize(host);
                                        omega.api.ConfigureLogger(LogPath, GlobalVariables.EngineName);
                                        omega.api.ImportWindowsEventRules(xmlFilePath, GlobalVariables.g_option.overwrite,
                                            GlobalVariables.g_option.simulate,
                                            bkuSummary.eventlog);
                                        // The second import's counts are added onto the baseline
                                        // summary, so the RULE report covers both imports.
                                        bkuSummary.added += host.bku.added;
                                        bkuSummary.updated += host.bku.updated;
                                        bkuSummary.skipped += host.bku.skipped;
                                        bkuSummary.failed += host.bku.failed;
                                        {
                                            // Merges the plug-in's defined-rule names and
                                            // old-to-new rule map into the globals under the key
                                            // PELVATRACOMPLIANCEAUTOMATOR. The indexer throws when
                                            // the key is missing, and the catch then creates and
                                            // stores an empty dictionary. Entries from host.bku
                                            // overwrite existing keys.
                                            Dictionary<string, string> e0;
                                            try
                                            {
                                                e0 = GlobalVariables.g_dictDefinedRules["PelvatraComplianceAutomator".ToUpper()];
                                            }
                                            catch
                                            {
                                                e0 = new Dictionary<string, string>();
                                                GlobalVariables.g_dictDefinedRules["PelvatraComplianceAutomator".ToUpper()] = e0;
                                            }

                                            foreach (string e1 in host.bku.definedRules.Keys)
                                            {
                                                e0[e1] = host.bku.definedRules[e1];
                                            }
                                            try
                                            {
                                                e0 = GlobalVariables.g_dictOld2NewRules["PelvatraComplianceAutomator".ToUpper()];
                                            }
                                            catch
                                            {
                                                e0 = new Dictionary<string, string>();
                                                GlobalVariables.g_dictOld2NewRules["PelvatraComplianceAutomator".ToUpper()] = e0;
                                            }

                                            foreach (string e1 in host.bku.dictOld2NewRules.Keys)
                                            {
                                                e0[e1] = host.bku.dictOld2NewRules[e1];
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Loads the plug-in domain named by magic_name and hands it a
                                    // fresh DomainHost, whose bku object becomes the summary after
                                    // the import.
                                    OmegaDomain omega = OmegaDomain.Get(magic_name, GlobalVariables.g_SQLDbCfgInfo, LogPath,
                                        Utilities.GetCurrentAssemblyDirectory(),
                                        GlobalVariables.EngineName);

                                    DomainHost host = new DomainHost();
                                    omega.api.Initialize(host);
                                    // The domain's logging is directed to this run's log path and
                                    // engine name before the import starts.
                                    omega.api.ConfigureLogger(LogPath, GlobalVariables.EngineName);

                                    // Stays null when samples are included.
                                    List<Guid> list_rules = null;

                                    if (GlobalVariables.g_option.exclude_samples)
                                    {
                                        code_book_title = code_book_title.Replace(' ', '_').ToUpper();
                                        // Sample rule records read from the extracted archive,
                                        // from <sample
                                        // folder>\<atPrefix>\VALNEVO_<atPrefix>_MONITOR_RULE.xml.
                                        List<RSCache> list_rule_all = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + "\\" + atPrefix, xmlFileName));

                                        // Samples the backup uses are taken out of the list:
                                        // sample rules A, B and C, with only B's name in
                                        // g_UsedRules, give A and C. With no used rules, every
                                        // sample uuid is listed.
                                        if (GlobalVariables.g_UsedRules?.Count > 0)
                                        {
                                            List<Guid> list_rules_used = list_rule_all.Where(m =>
                                            GlobalVariables.g_UsedRules.IndexOf(DictEx.GetStringValue(m.dictCol2Val, "NAME")) >= 0)
                                                .Select(m => m.uuid).ToList();

                                            list_rules = list_rule_all.Select(m => m.uuid).Except(list_rules_used).ToList();
                                        }
                                        else
                                        {
                                            list_rules = list_rule_all.Select(m => m.uuid).ToList();
                                        }
                                    }

                                    // Hands the used rules, the sample uuids in list_rules, the
                                    // named and implied objects and the suffix to the plug-in,
                                    // which does the import; the results are read back from
                                    // host.bku.
                                    omega.api.ImportATRules(xmlFilePath,
                                        GlobalVariables.g_option.overwrite,
                                        GlobalVariables.g_option.simulate,
                                        GlobalVariables.g_UsedRules,
                                        list_rules,
                                        GlobalVariables.g_explict_objects?.ToList(),
                                        GlobalVariables.g_implied_explict_objects,
                                        GlobalVariables.g_option.suffix);
                                    // Wraps the plug-in's counters and lists. The lists drive the
                                    // GSO updates and the direct rule pass below.
                                    bkuSummary = new ImportBKUSummary(host.bku);

                                    List<string> list_names = new List<string>();
                                    // Applies security settings to each object the plug-in
                                    // reported, mapping its AT object and folders to the Omega
                                    // object and folder; list_names is shared across the calls by
                                    // reference.
                                    foreach (var e in bkuSummary.gso)
                                    {
                                        UpdateObjectGSO(e.name, e.AT_object_uuid, e.AT_object_folderPath, e.AT_top_folderPath,
                                        e.Omega_object_uuid, e.Omega_folder_uuid,
                                        ref list_names);
                                    }

                                    // Both maps are stored under the upper-cased magic_name and
                                    // replace any earlier map for that key.
                                    if(bkuSummary.definedRules?.Count > 0)
                                    {
                                        GlobalVariables.g_dictDefinedRules[magic_name.ToUpper()] = bkuSummary.definedRules;
                                    }

                                    if (bkuSummary.dictOld2NewRules?.Count > 0)
                                    {
                                        GlobalVariables.g_dictOld2NewRules[magic_name.ToUpper()] = bkuSummary.dictOld2NewRules;
                                    }

                                    // Event-log rules returned by the plug-in get the same
                                    // PelvatraComplianceAutomator import as in the baseline case,
                                    // and the counts are added to this summary.
                                    if (bkuSummary.eventlog?.Count > 0)
                                    {
                                        OmegaDomain omega2 = OmegaDomain.Get(
                                            "PelvatraComplianceAutomator",
                                            GlobalVariables.g_SQLDbCfgInfo,
                                            LogPath,
                                            Utilities.GetCurrentAssemblyDirectory(),
                                            GlobalVariables.EngineName);

                                        DomainHost host2 = new DomainHost();
                                        omega2.api.Initialize(host2);
                                        omega2.api.ConfigureLogger(LogPath, GlobalVariables.EngineName);
                                        omega2.api.ImportWindowsEventRules(xmlFilePath, GlobalVariables.g_option.overwrite, GlobalVariables.g_option.simulate,
                                            bkuSummary.eventlog);
                                        bkuSummary.added += host2.bku.added;
                                        bkuSummary.updated += host2.bku.updated;
                                        bkuSummary.skipped += host2.bku.skipped;
                                        bkuSummary.failed += host2.bku.failed;
                                        {
                                            Dictionary<string, string> e0;
                                            try
                                            {
                                                e0 = GlobalVariables.g_dictDefinedRules["PelvatraComplianceAutomator".ToUpper()];
                                            }
                                            catch
                                            {
                                                e0 = new Dictionary<string, string>();
                                                GlobalVariables.g_dictDefinedRules["PelvatraComplianceAutomator".ToUpper()] = e0;
                                            }

                                            foreach (string e1 in host2.bku.definedRules.Keys)
                                            {
                                                e0[e1] = host2.bku.definedRules[e1];
                                            }
                                        }
                                    }

                                    // Rules that the plug-in returned by type in sla, down, perf,
                                    // service, wmi or ps are created directly in the Omega
                                    // baseline rules table by the loop below.
                                    if (bkuSummary.sla?.Count > 0 ||
                                        bkuSummary.down?.Count > 0 ||
                                        bkuSummary.perf?.Count > 0 ||
                                        bkuSummary.service?.Count > 0 ||
                                        bkuSummary.wmi?.Count > 0 ||
                                        bkuSummary.ps?.Count > 0
                                        )
                                    {

                                        // Fixed module ids handed to FillRuleBaseInfo, one per
                                        // rule type.
                                        Guid sla_module_guid = Guid.Parse("3f545be0-1d14-478e-a3d4-f32262bc6af0");
                                        Guid nde_module_guid = Guid.Parse("d5672581-4caa-4cb4-a58f-9e81e75ee956");
                                        Guid perf_module_guid = Guid.Parse("67a6a3ed-0c63-4312-b8a9-ee28ef35662b");
                                        Guid svc_module_guid = Guid.Parse("91348a9c-b054-4646-b2fa-b9305cd30f64");
                                        Guid wmi_module_guid = Guid.Parse("2c149060-e3fe-4f19-861b-c61472a84b79");
                                        Guid ps_module_guid = Guid.Parse("8070e14d-36ae-430d-a03a-b924ca6bada6");

                                        // Name map for the rules created directly here. It is kept
                                        // under the string.Empty key of g_dictDefinedRules and
                                        // created there on first use.
                                        Dictionary<string, string> defined_rule_map;
                                        try
                                        {
                                            defined_rule_map = GlobalVariables.g_dictDefinedRules[string.Empty];
                                        }
                                        catch
                                        {
                                            defined_rule_map = new Dictionary<string, string>();
                                            GlobalVariables.g_dictDefinedRules[string.Empty] = defined_rule_map;
                                        }

                                        // Named as the plug-in handed them back, with the suffix.
                                        foreach (RSCache e in RSCache.ReadXml(xmlFilePath, GlobalVariables.g_option.suffix, "NAME"))
                                        {
                                            // orig_definedName keeps the name as read, because
                                            // name may gain an SLA_ or NDE_ prefix below.
                                            Guid uuid = e.uuid;
                                            string name = e.dictCol2Val["NAME"];
                                            string orig_definedName = name;

                                            // Each record goes to the first list, in the order
                                            // perf, service, wmi, ps, sla, down, that contains its
                                            // name. Names found in none of them are not imported
                                            // here.
                                            if (bkuSummary.perf?.Contains(name) == true)
                                            {
                                                // Each record gets its own context, so an entity
                                                // left unsaved by simulation or a failure is dropped
                                                // when the using block ends.
                                                using (var db = PelvatraOmega_COPIA.GetDbContext())
                                                {
                                                    defined_rule_map[orig_definedName] =  name;

                                                    OmegaRulePerfTable dbObj =
                                                        db.omegabaselinerules.OfType<OmegaRulePerfTable>().Where(m => m.name == name).FirstOrDefault();

                                                    // Only a missing rule is created. An existing row
                                                    // with the same name is left untouched and is not
                                                    // counted.
                                                    if (dbObj == null)
                                                    {
                                                        dbObj = new OmegaRulePerfTable
                                                        {
                                                            uuid = Guid.NewGuid(),
                                                            name = name
                                                        };

                                                        // Fills the common rule fields and the module id
                                                        // before the type-specific RuleEx call copies the
                                                        // perf settings.
                                                        e.FillRuleBaseInfo(dbObj, perf_module_guid);

                                                        // When RuleEx rejects the record, it counts as
                                                        // failed, and continue moves on to the next record,
                                                        // disposing this context.
                                                        if (!RuleEx.ImportPerf(e, dbObj, db))
                                                        {
                                                            bkuSummary.failed++;
                                                            continue;
                                                        }

                                                        // The header is set up first; md5_checksum is then
                                                        // computed from the finished object and stored on
                                                        // it.
                                                        dbObj.record_header.Initialize(md5: true);
                                                        dbObj.record_header.md5_checksum = dbObj.calculateCheckSum();

                                                        db.omegabaselinerules.Add(dbObj);

                                                        try
                                                        {
                                                            // In simulation the row is counted and logged as
                                                            // added, but SaveChanges is never called.
                                                            if (GlobalVariables.g_option.simulate)
                                                            {
                                                                bkuSummary.added++;
                                                                log.InfoFormat("(Simulation) ADDED - {0}", name);
                                                            }
                                                            else
                                                            {
                                                                db.SaveChanges();
                                                                bkuSummary.added++;
                                                                log.InfoFormat("ADDED - {0}", name);
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            // A failed save is counted and logged with the rule
                                                            // name, then the context is reset.
                                                            bkuSummary.failed++;
                                                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
                                                            PelvatraDataCommon.Helper.Utilities.ResetContext(db);
                                                        }
                                                    }
                                                    else
                                                    {
                                                    }
                                                }
                                            }
                                            else
                                            if (bkuSummary.service?.Contains(name) == true)
                                            {
                                                // Same steps as the perf branch, with
                                                // OmegaRuleServiceTable, the service module id and
                                                // RuleEx.ImportService.
                                                using (var db = PelvatraOmega_COPIA.GetDbContext())
                                                {
                                                    defined_rule_map[orig_definedName] = name;

                                                    OmegaRuleServiceTable dbObj =
                                                        db.omegabaselinerules.OfType<OmegaRuleServiceTable>().Where(m => m.name == name).FirstOrDefault();

                                                    if (dbObj == null)
                                                    {
                                                        dbObj = new OmegaRuleServiceTable
                                                        {
                                                            uuid = Guid.NewGuid(),
                                                            name = name
                                                        };

                                                        e.FillRuleBaseInfo(dbObj, svc_module_guid);

                                                        if (!RuleEx.ImportService(e, dbObj, db))
                                                        {
                                                            bkuSummary.failed++;
                                                            continue;
                                                        }

                                                        dbObj.record_header.Initialize(md5: true);
                                                        dbObj.record_header.md5_checksum = dbObj.calculateCheckSum();

                                                        db.omegabaselinerules.Add(dbObj);

                                                        try
                                                        {
                                                            if (GlobalVariables.g_option.simulate)
                                                            {
                                                                bkuSummary.added++;
                                                                log.InfoFormat("(Simulation) ADDED - {0}", name);
                                                            }
                                                            else
                                                            {
                                                                db.SaveChanges();
                                                                bkuSummary.added++;
                                                                log.InfoFormat("ADDED - {0}", name);
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            bkuSummary.failed++;
                                                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
                                                            PelvatraDataCommon.Helper.Utilities.ResetContext(db);
                                                        }
                                                    }
                                                    else
                                                    {
                                                    }
                                                }
                                            }
                                            else
                                            if (bkuSummary.wmi?.Contains(name) == true)
                                            {
                                                // Same steps as the perf branch, with
                                                // OmegaRuleWMITable, the WMI module id and
                                                // RuleEx.ImportWMI.
                                                using (var db = PelvatraOmega_COPIA.GetDbContext())
                                                {
                                                    defined_rule_map[orig_definedName] = name;

                                                    OmegaRuleWMITable dbObj =
                                                        db.omegabaselinerules.OfType<OmegaRuleWMITable>().Where(m => m.name == name).FirstOrDefault();

                                                    if (dbObj == null)
                                                    {
                                                        dbObj = new OmegaRuleWMITable
                                                        {
                                                            uuid = Guid.NewGuid(),
                                                            name = name
                                                        };

                                                        e.FillRuleBaseInfo(dbObj, wmi_module_guid);

                                                        if (!RuleEx.ImportWMI(e, dbObj, db))
                                                        {
                                                            bkuSummary.failed++;
                                                            continue;
                                                        }

                                                        dbObj.record_header.Initialize(md5: true);
                                                        dbObj.record_header.md5_checksum = dbObj.calculateCheckSum();

                                                        db.omegabaselinerules.Add(dbObj);

                                                        try
                                                        {
                                                            if (GlobalVariables.g_option.simulate)
                                                            {
                                                                bkuSummary.added++;
                                                                log.InfoFormat("(Simulation) ADDED - {0}", name);
                                                            }
                                                            else
                                                            {
                                                                db.SaveChanges();
                                                                bkuSummary.added++;
                                                                log.InfoFormat("ADDED - {0}", name);
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            bkuSummary.failed++;
                                                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
                                                            PelvatraDataCommon.Helper.Utilities.ResetContext(db);
                                                        }
                                                    }
                                                    else
                                                    {
                                                    }
                                                }
                                            }
                                            else
                                            if (bkuSummary.ps?.Contains(name) == true)
                                            {
                                                // Same steps as the perf branch, with
                                                // OmegaRulePSTable, the PS module id and
                                                // RuleEx.ImportPS.
                                                using (var db = PelvatraOmega_COPIA.GetDbContext())
                                                {
                                                    defined_rule_map[orig_definedName] = name;

                                                    OmegaRulePSTable dbObj =
                                                        db.omegabaselinerules.OfType<OmegaRulePSTable>().Where(m => m.name == name).FirstOrDefault();

                                                    if (dbObj == null)
                                                    {
                                                        dbObj = new OmegaRulePSTable
                                                        {
                                                            uuid = Guid.NewGuid(),
                                                            name = name
                                                        };

                                                        e.FillRuleBaseInfo(dbObj, ps_module_guid);

                                                        if (!RuleEx.ImportPS(e, dbObj, db))
                                                        {
                                                            bkuSummary.failed++;
                                                            continue;
                                                        }

                                                        dbObj.record_header.Initialize(md5: true);
                                                        dbObj.record_header.md5_checksum = dbObj.calculateCheckSum();

                                                        db.omegabaselinerules.Add(dbObj);

                                                        try
                                                        {
                                                            if (GlobalVariables.g_option.simulate)
                                                            {
                                                                bkuSummary.added++;
                                                                log.InfoFormat("(Simulation) ADDED - {0}", name);
                                                            }
                                                            else
                                                            {
                                                                db.SaveChanges();
                                                                bkuSummary.added++;
                                                                log.InfoFormat("ADDED - {0}", name);
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            bkuSummary.failed++;
                                                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
                                                            PelvatraDataCommon.Helper.Utilities.ResetContext(db);
                                                        }
                                                    }
                                                    else
                                                    {
                                                    }
                                                }
                                            }
                                            else
                                            if (bkuSummary.sla?.Contains(name) == true)
                                            {
                                                using (var db = PelvatraOmega_COPIA.GetDbContext())
                                                {
                                                    defined_rule_map[orig_definedName] = name;

                                                    // SLA rules are stored with an SLA_ prefix: Web
                                                    // becomes SLA_Web, while SLA_Web is kept. The lookup
                                                    // for an existing row uses the prefixed name.
                                                    if (!name.StartsWith("SLA_"))
                                                    {
                                                        name = "SLA_" + name;
                                                    }

                                                    OmegaRuleSLATable dbObj =
                                                        db.omegabaselinerules.OfType<OmegaRuleSLATable>().Where(m => m.name == name).FirstOrDefault();

                                                    if (dbObj == null)
                                                    {
                                                        dbObj = new OmegaRuleSLATable
                                                        {
                                                            uuid = Guid.NewGuid(),
                                                            name = name
                                                        };

                                                        e.FillRuleBaseInfo(dbObj, sla_module_guid);

                                                        if (!RuleEx.ImportSLA(e, dbObj, db))
                                                        {
                                                            bkuSummary.failed++;
                                                            continue;
                                                        }

                                                        dbObj.record_header.Initialize(md5: true);
                                                        dbObj.record_header.md5_checksum = dbObj.calculateCheckSum();

                                                        db.omegabaselinerules.Add(dbObj);

                                                        try
                                                        {
                                                            if (GlobalVariables.g_option.simulate)
                                                            {
                                                                bkuSummary.added++;
                                                                log.InfoFormat("(Simulation) ADDED - {0}", name);
                                                            }
                                                            else
                                                            {
                                                                db.SaveChanges();
                                                                bkuSummary.added++;
                                                                log.InfoFormat("ADDED - {0}", name);
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            bkuSummary.failed++;
                                                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
                                                            PelvatraDataCommon.Helper.Utilities.ResetContext(db);
                                                        }
                                                    }
                                                    else
                                                    {
                                                    }
                                                }
                                            }
                                            else
                                            if (bkuSummary.down?.Contains(name) == true)
                                            {
                                                using (var db = PelvatraOmega_COPIA.GetDbContext())
                                                {
                                                    // Down rules get an NDE_ prefix the same way, and
                                                    // test_it records that the prefix was added here.
                                                    // defined_rule_map then maps the original name to
                                                    // the prefixed one, for example Disk to NDE_Disk.
                                                    bool test_it = false;

                                                    if (!name.StartsWith("NDE_"))
                                                    {
                                                        name = "NDE_" + name;
                                                        test_it = true;
                                                    }

                                                    defined_rule_map[orig_definedName] = name;

                                                    OmegaRuleDownTable dbObj =
                                                        db.omegabaselinerules.OfType<OmegaRuleDownTable>().Where(m => m.name == name).FirstOrDefault();

                                                    if (dbObj == null)
                                                    {
                                                        dbObj = new OmegaRuleDownTable
                                                        {
                                                            uuid = Guid.NewGuid(),
                                                            name = name
                                                        };

                                                        e.FillRuleBaseInfo(dbObj, nde_module_guid);

                                                        // For SENTRY backups (magic -69745), a down rule
                                                        // renamed above is not passed to RuleEx.ImportDown
                                                        // and only gets the FORCE_OPTIMIZED_SCAN option.
                                                        // Otherwise ImportDown runs with magic_word, and a
                                                        // false result counts as failed.
                                                        if (GlobalVariables.g_option.magic == -69745 && test_it)
                                                        {
                                                            dbObj.option = (int)OmegaRuleDownTable.EnumOption.FORCE_OPTIMIZED_SCAN;
                                                        }
                                                        else if (!RuleEx.ImportDown(e, dbObj, db, magic_word))
                                                        {
                                                            bkuSummary.failed++;
                                                            continue;
                                                        }

                                                        dbObj.record_header.Initialize(md5: true);
                                                        dbObj.record_header.md5_checksum = dbObj.calculateCheckSum();

                                                        db.omegabaselinerules.Add(dbObj);

                                                        try
                                                        {
                                                            if (GlobalVariables.g_option.simulate)
                                                            {
                                                                bkuSummary.added++;
                                                                log.InfoFormat("(Simulation) ADDED - {0}", name);
                                                            }
                                                            else
                                                            {
                                                                db.SaveChanges();
                                                                bkuSummary.added++;
                                                                log.InfoFormat("ADDED - {0}", name);
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            bkuSummary.failed++;
                                                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
                                                            PelvatraDataCommon.Helper.Utilities.ResetContext(db);
                                                        }
                                                    }
                                                    else
                                                    {
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }

                            }
                            finally
                            {
                                // Runs even when the rule import throws, so the counts reached so
                                // far are reported under RULE before the exception moves on.
                                if (bkuSummary != null)
                                {
                                    GlobalVariables.ReportSummary("RULE", bkuSummary);
                                }
                            }

                            //
                            // RepositoryCache

                            if (bkuSummary?.repository?.Count > 0)
                            {
                                // Archive repositories listed by the rule import are created in
                                // the SIEM database; their counters are reported separately, under
                                // Archive Repository.
                                ImportBKUSummary bkuSummary2 = new ImportBKUSummary();
                                log.InfoFormat("Prepare Archive Repositories...");
                                try
                                {
                                    // One context serves every repository in the loop, so a failed
                                    // save resets it before the next name is handled.
                                    using (PelvatraSIEM_DataContext db = PelvatraSIEM_COPIA.GetDbContext())
                                    {
                                        foreach (string name in bkuSummary.repository.Keys)
                                        {
                                            // Existing repositories are not changed; they only
                                            // produce a warning.
                                            ArchiveRepositoryTable dbObj = db.archiverepositorys.Where(m => m.name == name).FirstOrDefault();

                                            if (dbObj == null)
                                            {
                                                dbObj = new ArchiveRepositoryTable
                                                {
                                                    uuid = Guid.NewGuid(),
                                                    name = name
                                                };

                                                // The value holds a connection string and a table
                                                // name separated by a tab. Any other shape still
                                                // creates the repository, just without SQL settings.
                                                string[] entries = bkuSummary.repository[name].Split(new char[] { '\t' });
                                                if (entries.Length == 2)
                                                {
                                                    string tablePrefix = entries[1];
                                                    if (tablePrefix.EndsWith("_LOG_ARCHIVE"))
                                                    {
                                                        // Example: AT_LOG_ARCHIVE becomes the prefix AT; a
                                                        // name without that ending is kept whole.
                                                        tablePrefix = tablePrefix.Substring(0, tablePrefix.Length - "_LOG_ARCHIVE".Length); ;
                                                    }

                                                    // Fills the method-level sql_* variables by
                                                    // reference from the connection string.
                                                    Utilities.ParseConnectionString(entries[0], ref sql_server, ref sql_database, ref sql_user, ref sql_password);

                                                    dbObj.sql_server = sql_server;
                                                    dbObj.sql_database = sql_database;

                                                    // Credentials are copied only when both user and
                                                    // password are present. The password is decoded with
                                                    // CoreHelper.DecodePassword, then encrypted again
                                                    // for the user before it is stored.
                                                    if (!string.IsNullOrEmpty(sql_user) && !string.IsNullOrEmpty(sql_password))
                                                    {
                                                        string origPassword = string.Empty;
                                                        CoreHelper.DecodePassword(sql_password, ref origPassword);

                                                        dbObj.sql_logon_user = sql_user;
                                                        dbObj.sql_logon_password = Utilities.EncryptOrDecryptPassword(sql_user, origPassword, true);
                                                    }

                                                    dbObj.sql_table_prefix = tablePrefix;
                                                }
                                                dbObj.record_header.Initialize(md5: true);
                                                dbObj.record_header.md5_checksum = dbObj.calculateCheckSum();

                                                db.archiverepositorys.Add(dbObj);

                                                try
                                                {
                                                    if (GlobalVariables.g_option.simulate)
                                                    {
                                                        bkuSummary2.added++;
                                                        log.InfoFormat("(Simulation) ADDED - {0}", name);
                                                    }
                                                    else
                                                    {
                                                        db.SaveChanges();
                                                        bkuSummary2.added++;
                                                        log.InfoFormat("ADDED - {0}", name);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    bkuSummary2.failed++;
                                                    log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
                                                    PelvatraDataCommon.Helper.Utilities.ResetContext(db);
                                                }
                                                // Logged for every new repository, whether it was
                                                // saved, simulated or failed.
                                                log.WarnFormat("*** DOUBLE CHECK Archive Repository '{0}'. Reason: Imported settings share SQL database with Pelvatra AT. They might not be your intention", name);
                                            }
                                            else
                                            {
                                                log.WarnFormat("*** DOUBLE CHECK Archive Repository '{0}'. Reason: It exists already. The settings might not be your intention", name);
                                            }
                                        }
                                    }
                                }
                                finally
                                {
                                    // Reported in finally, so the counts are logged even if the
                                    // loop throws.
                                    GlobalVariables.ReportSummary("Archive Repository", bkuSummary2);
                                }
                            }

                            // Last step of the full run: Sentinel backups import tests and all
                            // others import relators, after rules, alerts and macros have been
                            // imported.
                            if (GlobalVariables.g_option.magic == -3030) // SENTINEL
                            {
                                ImportTEST();
                            }
                            else
                            {
                                ImportRelator();
                            }
                        }
                    }

                    try
                    {
                        // Written in every mode, relator actions included, once the chosen work
                        // has finished; a write failure is ignored. If an exception escapes
                        // earlier, no summary is written, and the file deleted at the start stays
                        // absent.
                        File.WriteAllLines(archiveRepoSummaryPath,
                            GlobalVariables.g_SummaryLines);
                    }
                    catch { }
                }
                finally
                {
                    // Cleanup runs whether the work succeeded or threw. Only the XML folder is
                    // removed; its parent uuid folder stays in temp.
                    if (!string.IsNullOrEmpty(GlobalVariables.g_WorkFolder) && System.IO.Directory.Exists(GlobalVariables.g_WorkFolder))
                    {
                        try
                        {
                            System.IO.Directory.Delete(GlobalVariables.g_WorkFolder, true);
                        }
                        catch { }
                    }

                    // g_ATSampleFolder is set only when samples were excluded and extracted, so
                    // this is skipped otherwise; deletion errors are ignored, as above.
                    if (!string.IsNullOrEmpty(GlobalVariables.g_ATSampleFolder))
                    {
                        try
                        {
                            System.IO.Directory.Delete(GlobalVariables.g_ATSampleFolder, true);
                        }
                        catch { }
                    }
                }

                // Success, including relator-only modes and simulated runs.
                return 0;
            }
            catch (Exception ex)
            {
                // Any exception, including a MyUserException for bad switches or input, is logged
                // in short form and becomes exit code 1.
                log.Error(ex.ExceptionSimpleToString());
                return 1;
            }
        }
    }
}
