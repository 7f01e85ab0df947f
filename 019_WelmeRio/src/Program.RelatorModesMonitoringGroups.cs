/*
 * Reads relator, monitoring-group and test records from XML exports in the work folder and either
 * lists them, applies them to a database, or gathers the GUIDs they reference. ListRelator and
 * TurnOnRelator filter relator rows by the explicit-object test and their TESTMODE column; the
 * first writes the result to CSV, and the second clears the test flag on matching rows in the
 * Omega context. ImportMonitoringGroup inserts or updates Atlas monitoring groups through
 * FillMonitoringGroup and registers each one with UpdateObjectGSO. GetUsedSentinelObjects uses
 * GetUsedAlertAndCalendars to gather the GUIDs that test records reference into global lists. Most
 * paths read GlobalVariables.g_option, so ReadFromStdin has to set it before they run.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.ServiceProcess;
using System.Xml.Serialization;

using nsoftware.IPWorksZip;

using Newtonsoft.Json;
using log4net;
using PelvatraCommon;
using PelvatraDbAudit;
using PelvatraDataCommon.Helper;
using Utilities = PelvatraCommon.Utilities;
using PelvatraDataCommon.DataAccessLayer;
using PelvatraOmegaCommon;

using PelvatraRTCore;

using PelvatraOmega_DATA.Models;
using PelvatraOmega_DATA;

using PelvatraOmega_DAL;
using PelvatraAtlas_DAL;
using PelvatraGSO_DAL;
using PelvatraSIEM_DAL;
using PelvatraOmegaWebDefender_DAL;

using PelvatraAtlas_DATA;
using PelvatraAtlas_DATA.Models;

using CsvHelper;
using CsvHelper.Configuration;


using EventIds = System.UInt32;
using static PelvatraCommon.PelvatraConstants;
using static PelvatraOmega_DAL.PelvatraOmega_COPIA;

namespace WelmeRio
{
    partial class Program
    {
        /// <summary>
        /// Lists relators without changing anything: production null keeps every row, true keeps
        /// only production rows and false keeps only test-mode rows. Returns 0 when the loop
        /// completes and -1 when it throws.
        /// </summary>
        static private int ListRelator(bool? production)
        {
            ImportBKUSummary summary = new ImportBKUSummary();
            List<RelatorMode> lst_rdata = new List<RelatorMode>();

            try
            {
                log.InfoFormat("Reading Relators...");


                // Only the prefix is used, to build the file name; for example, prefix P gives
                // VALNEVO_P_RELATOR.xml. The other out values are discarded.
                string prefix = GlobalVariables.GetATPrefix(out string hostname, out string os, out string port, out string hive, out bool communication_port_used);
                string xml_name = string.Format("VALNEVO_{0}_RELATOR.xml", prefix);
                foreach (RSCache rc in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, xml_name)))
                {
                    string name = DictEx.GetStringValue(rc.dictCol2Val, "NAME");

                    //excluded by the list of "WE" to be included
                    bool inc;
                    // Only a false result excludes the row; null and true both let it through. The
                    // inc flag is not used here.
                    bool? test1 = TestExplicitObjects(name, out inc);
                    if (test1 == false)
                    {
                        summary.excluded++;
                        log.InfoFormat("IGNORED - {0}", name);
                        continue;
                    }

                    // A missing TESTMODE compares as false, so such a row counts as production.
                    bool test_mode = DictEx.GetIntValue(rc.dictCol2Val, "TESTMODE") > 0;

                    //only production mode
                    if (production == true)
                    {
                        if (test_mode) continue;
                    }
                    else if (production == false)
                    {
                        if (!test_mode) continue;
                    }

                    lst_rdata.Add(new RelatorMode { name = name, test_mode = test_mode ? 1 : 0 });

                    log.InfoFormat("{0} - {1}", name, test_mode ? "Test Mode" : "Production");
                }

                return 0;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("*** FAILED *** Importing Relators ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                // This runs after a normal return and after a caught exception, so rows gathered
                // before a failure are still exported.
                if (lst_rdata.Count > 0)
                {
                    string filename = GlobalVariables.g_csv;
                    // When no CSV path is configured, the file goes next to the running assembly.
                    if (string.IsNullOrEmpty(filename)) filename = Path.Combine(Utilities.GetCurrentAssemblyDirectory(), "Relators.csv");

                    // StreamWriter with a path replaces any existing file at that location.
                    using (StreamWriter writer = new StreamWriter(filename))
                    using (CsvWriter csv = new CsvWriter(writer))
                    {
                        // CsvHelper writes a header built from RelatorMode's members, then one row
                        // per relator.
                        csv.WriteRecords(lst_rdata);
                    }
                    log.InfoFormat("Successfully exported inconsistency detail to Excel file: {0}", filename);
                }
                
            }

            return -1;
        }
        
        /// <summary>
        /// Moves relators from test mode to production: a row qualifies only if the XML marks it as
        /// test mode and its database row still has testmode set. Each change is saved on its own,
        /// so one failure does not stop the rest. Returns 0 or -1, like ListRelator.
        /// </summary>
        static private int TurnOnRelator()
        {
            ImportBKUSummary summary = new ImportBKUSummary();
            List<string> lst_updated = new List<string>();

            try
            {
                log.InfoFormat("Reading Relators...");


                string prefix = GlobalVariables.GetATPrefix(out string hostname, out string os, out string port, out string hive, out bool communication_port_used);

                using (PelvatraOmega_DataContext context = PelvatraOmega_COPIA.GetDbContext())
                {
                    string xml_name = string.Format("VALNEVO_{0}_RELATOR.xml", prefix);
                    foreach (RSCache rc in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, xml_name)))
                    {
                        string name = DictEx.GetStringValue(rc.dictCol2Val, "NAME");

                        //excluded by the list of "WE" to be included
                        bool inc;
                        bool? test1 = TestExplicitObjects(name, out inc);
                        if (test1 == false)
                        {
                            summary.excluded++;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }

                        int? test_mode = DictEx.GetIntValue(rc.dictCol2Val, "TESTMODE");
                        // This is true for a null, zero or negative TESTMODE, so only positive
                        // values go on to the database lookup.
                        if (!(test_mode > 0))
                        {
                            summary.excluded++;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }

                        // Rows are matched by name, and only the first match is changed if names
                        // repeat.
                        OmegaRelatorTable od = context.omegarelators.Where(m => m.name == name).FirstOrDefault();
                        if (od == null)
                        {
                            summary.failed++;
                            log.InfoFormat("Relator Missing - {0}", name);
                            continue;
                        }
                        // A row that is already in production in the database is counted as
                        // skipped, not updated.
                        if (!od.testmode)
                        {
                            summary.excluded++;
                            log.InfoFormat("NO CHANGE - {0}", name);
                            continue;
                        }

                        // In simulation this change stays only on the tracked entity, because
                        // SaveChanges is never called, and it is lost when the context is
                        // disposed.
                        od.testmode = false;
                        try
                        {

                            if (GlobalVariables.g_option.simulate)
                            {
                                summary.updated++;
                                log.InfoFormat("(Simulation) UPDATED - {0}", name);
                            }
                            else
                            {
                                context.SaveChanges();

                                summary.updated++;
                                log.InfoFormat("UPDATED - {0}", name);
                            }

                            lst_updated.Add(name);
                        }
                        catch (Exception ex)
                        {
                            summary.failed++;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());

                            // The context is reset after a failed save and the loop goes on to the
                            // next relator.
                            context.ResetContext();
                        }                      
                    }
                }

                return 0;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("*** FAILED *** Turn on Relators ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                // The totals are logged in finally, so they also appear when the outer loop
                // aborts.
                log.InfoFormat("{0:n0} (Success) {1:n0} (Failed) {2:n0} (Skipped)", summary.updated, summary.failed, summary.excluded);

                if (lst_updated.Count > 0)
                {
                    string filename = GlobalVariables.g_csv;
                    // Unlike ListRelator, there is no default file here; without g_csv nothing is
                    // written.
                    if (!string.IsNullOrEmpty(filename))
                    {
                        using (StreamWriter writer = new StreamWriter(filename))
                        using (CsvWriter csv = new CsvWriter(writer))
                        {
                            // Wrapping each name in an anonymous object gives the CSV a single
                            // "name" column.
                            csv.WriteRecords(lst_updated.Select(m => new { name = m }));
                        }
                        log.InfoFormat("Successfully saved updating detail to Excel file: {0}", filename);
                    }

                }
            }

            return -1;
        }
        

        /// <summary>
        /// Copies the description and display path into the group. A non-empty CUSTOM_QUERY is
        /// stored and returns early, so the node lists are then left untouched. Otherwise the
        /// entries that ParseStringByNewLine returns for NODES and EXCLUDE_NODES are joined with
        /// commas; entries a and b become "a,b".
        /// </summary>
        static private void FillMonitoringGroup(ref MonitoringGroupTable mgroup, RSCache rc)
        {
            mgroup.description = DictEx.GetStringValue(rc.dictCol2Val, "DESCRIPTION");
            string tmp1 = DictEx.GetStringValue(rc.dictCol2Val, "DISPLAY_GROUP");
            // Leading and trailing backslashes are removed, so "\Servers\Web\" becomes
            // "Servers\Web". A missing value stays null.
            mgroup.folderPath = tmp1?.Trim('\\');

            string qry = DictEx.GetStringValue(rc.dictCol2Val, "CUSTOM_QUERY");
            if (!string.IsNullOrEmpty(qry))
            {
                mgroup.sql_query = qry;
                log.WarnFormat("*** WARNING *** Monitoring Group '{0}' is ODBC Query based. SQL Query must be MANUALLY updated", mgroup.name);
                return;
            }

            //NODES
            string nodes = DictEx.GetStringValue(rc.dictCol2Val, "NODES");
            if (!string.IsNullOrEmpty(nodes))
            {
                string[] tmp = nodes.ParseStringByNewLine();
                mgroup.include_nodes_string = string.Join(",", tmp);
            }

            //EXCLUDE NODES
            string ex = DictEx.GetStringValue(rc.dictCol2Val, "EXCLUDE_NODES");
            if (!string.IsNullOrEmpty(ex))
            {
                string[] tmp = ex.ParseStringByNewLine();
                mgroup.exclude_nodes_string = string.Join(",", tmp);
            }
        }

        /// <summary>
        /// Inserts or updates Atlas monitoring groups from the exported server-group XML. Returns
        /// the number of groups that reached the save step, including those whose save failed, or
        /// -1 if the whole import throws. Excluded and skipped groups are not counted.
        /// </summary>
        static private int ImportMonitoringGroup()
        {
            int ret = 0;
            ImportBKUSummary summary = new ImportBKUSummary();
            // This stays null unless exclude_samples is set; the null-conditional check below then
            // never excludes anything.
            List<Guid> used_guid = null;
            List<string> added_path = new List<string>();

            try
            {
                log.InfoFormat("Reading Monitoring Groups...");

                using (PelvatraAtlas_DataContext context = PelvatraAtlas_COPIA.GetDbContext())
                {
                    string xml_name = "VALNEVO_AT_SERVER_GROUP.xml";

                    if (GlobalVariables.g_option.exclude_samples)
                    {
                        used_guid = new List<Guid>();
                        // Each sample subfolder may hold an AT_SERVER_GROUP.xml file, and every
                        // uuid found in those files is a candidate for exclusion.
                        string[] sub_folders = Directory.GetDirectories(GlobalVariables.g_ATSampleFolder);
                        for (int index = 0; index < sub_folders.Length; index++)
                        {
                            string data_path = Path.Combine(sub_folders[index], "AT_SERVER_GROUP.xml");
                            if (File.Exists(data_path))
                            {
                                List<RSCache> rcs = RSCache.ReadXml(data_path);
                                used_guid.AddRange(rcs.Select(m => m.uuid).ToList());
                            }
                        }

                        // GUIDs listed in g_UsedMGroups are removed from the exclusion set, so
                        // groups that are still in use get imported even if a sample contains
                        // them.
                        used_guid = used_guid.Distinct().Except(GlobalVariables.g_UsedMGroups).ToList();
                    }

                    foreach (RSCache rc in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, xml_name), GlobalVariables.g_option.suffix, "NAME", GlobalVariables.g_dictOld2NewName))
                    {
                        Guid g = rc.uuid;
                        string name = rc.dictCol2Val["NAME"];

                        //excluded by the list of "WE" to be included
                        bool inc;
                        bool? test1 = TestExplicitObjects(name, out inc);
                        if (test1 == false)
                        {
                            summary.excluded++;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }

                        //excluded by user
                        if (used_guid?.IndexOf(g) >= 0 && test1 != true)
                        {
                            summary.excluded++;
                            log.InfoFormat("EXCLUDED - {0}", name);
                            continue;
                        }

                        // Existing groups are matched by name, not by the exported uuid.
                        MonitoringGroupTable od = context.monitoringgroups.Where(m => m.name == name).FirstOrDefault();
                        bool add_new = (od == null);
                        if (add_new)
                        {
                            // A new group receives a fresh uuid; the exported GUID g is only
                            // passed to UpdateObjectGSO.
                            od = new MonitoringGroupTable { uuid = Guid.NewGuid(), name = name };
                        }
                        else if (!GlobalVariables.g_option.overwrite && inc)
                        {
                            summary.skipped++;
                            log.InfoFormat("SKIPPED - {0} (Existing)", name);
                            continue;
                        }

                        FillMonitoringGroup(ref od, rc);

                        // The header is initialized after FillMonitoringGroup and before the
                        // checksum, so the checksum covers the filled fields.
                        od.record_header.Initialize(add_new);
                        od.record_header.md5_checksum = od.calculateCheckSum();

                        // Only new entities are added; an existing one is already tracked, and its
                        // changes are saved by SaveChanges.
                        if (add_new) context.monitoringgroups.Add(od);

                        // The same fixed object-type GUID is passed with every call to
                        // UpdateObjectGSO.
                        Guid objType = new Guid("0c0cd402-5bbd-475b-94a4-321fe8b1ee76");
                        string child = "Monitoring Groups".ToLower();
                        // This runs before the save and also in simulation. added_path is shared
                        // across the whole loop through ref.
                        UpdateObjectGSO(name, g, od.folderPath, child, od.uuid, objType, ref added_path);

                        try
                        {
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (add_new)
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
                                context.SaveChanges();

                                if (add_new)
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
                        catch (Exception ex)
                        {
                            summary.failed++;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());

                            // After a failed save the context is reset and the import continues
                            // with the next group.
                            context.ResetContext();
                        }

                        // The counter also increases when the save failed, so it measures groups
                        // attempted rather than groups stored.
                        ret++;
                    }

                    return ret;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("*** FAILED *** Importing Monitoring Groups ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                // The summary is reported from finally, so it appears even when the import returns
                // -1.
                GlobalVariables.ReportSummary("Monitoring Group", summary);
            }

            return -1;
        }


        /// <summary>
        /// Sets up log4net with the important-report option and stores the wrapper's LogPath in the
        /// static field. Any exception gives false. The local log here hides the class-level
        /// logger.
        /// </summary>
        static private bool ConfigureLogger()
        {
            try
            {
                Log4NetWrapper log = new Log4NetWrapper();
                LogPath = log.LogPath;

                return log.ConfigureLog4Net(false, "IMPORTANT.txt", applyHierarchyReport: false, applyImportantReport: true);
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Blocks until standard input is closed, then reads it whole as the JSON options.
        /// </summary>
        static private void ReadFromStdin()
        {
            using (StreamReader shutdownReader = new StreamReader(Console.OpenStandardInput(), Console.InputEncoding))
            {
                string inputData = shutdownReader.ReadToEnd();
                try
                {
                    // TypeNameHandling.None makes the serializer ignore $type entries, so the
                    // input can only produce an ImportBKUOption. Empty input deserializes to null
                    // without throwing, which also leaves g_option null but without the fatal log.
                    GlobalVariables.g_option = JsonConvert.DeserializeObject<ImportBKUOption>(inputData, new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.None
                    });
                }
                catch
                {
                    GlobalVariables.g_option = null;
                    log.Fatal("Invalid data read from standard input");
                }
            }
        }

        /// <summary>
        /// Adds to used_alerts and used_calendars every GUID one record references. Each multi-line
        /// field is split into lines, and each line is split on the \x01 separator with the parts
        /// trimmed. Entries can repeat; the caller removes duplicates later.
        /// </summary>
        static private void GetUsedAlertAndCalendars(RSCache rc, ref List<Guid> used_alerts, ref List<Guid> used_calendars)
        {
            //ALERT
            string tmp1 = DictEx.GetStringValue(rc.dictCol2Val, "ALERTS");
            if (!string.IsNullOrEmpty(tmp1))
            {
                string[] params1 = tmp1.ParseStringByNewLine();
                foreach (string p1 in params1)
                {
                    // For ALERTS and NOTIFY the GUID is in column 0, while for ESCALATION it is in
                    // column 1. Lines whose column does not parse are skipped.
                    Guid? g1 = DictEx.GetGuidValue(Array.ConvertAll(p1.Split('\x01'), m => m.Trim()), 0);
                    if (g1 != null) used_alerts.Add(g1.Value);
                }
            }

            //ESCALATION
            string tmp2 = DictEx.GetStringValue(rc.dictCol2Val, "ESCALATION");
            if (!string.IsNullOrEmpty(tmp2))
            {
                string[] params2 = tmp2.ParseStringByNewLine();
                foreach (string p2 in params2)
                {
                    Guid? g2 = DictEx.GetGuidValue(Array.ConvertAll(p2.Split('\x01'), m => m.Trim()), 1);
                    if (g2 != null) used_alerts.Add(g2.Value);
                }
            }

            //NOTIFY
            string tmp3 = DictEx.GetStringValue(rc.dictCol2Val, "NOTIFY");
            if (!string.IsNullOrEmpty(tmp3))
            {
                string[] params3 = tmp3.ParseStringByNewLine();
                foreach (string p3 in params3)
                {
                    Guid? g3 = DictEx.GetGuidValue(Array.ConvertAll(p3.Split('\x01'), m => m.Trim()), 0);
                    if (g3 != null) used_alerts.Add(g3.Value);
                }
            }

            //SCHEDULE
            string tmp4 = DictEx.GetStringValue(rc.dictCol2Val, "SCHEDULE");
            if (!string.IsNullOrEmpty(tmp4))
            {
                string[] params4 = tmp4.ParseStringByNewLine();
                foreach (string p4 in params4)
                {
                    // peek whether schedule is set
                    if (ScheduleEx.ParseRelatorSchedule(p4, out bool schedule, out string scheduleOptions, out ScheduleType scheduleType, out int offsetIntervalValue, out int offsetTimesOfDayValue, out int offsetDaysMonthValue, out int offsetDaysWeekValue, out string offsetDaysMonthExValue, out int offsetStartMonth, out int offsetEndMonth, out string schedlDesc)
                        && scheduleType == ScheduleType.ADVSCAL && !string.IsNullOrEmpty(offsetDaysMonthExValue)
                        && Guid.TryParse(offsetDaysMonthExValue.TrimStart('{').TrimEnd('}'), out var g))
                    {
                        used_calendars.Add(g);
                    }
                }
            }

            //EXCLUDE_TIME
            string tmp5 = DictEx.GetStringValue(rc.dictCol2Val, "EXCLUDE_TIME");
            if (!string.IsNullOrEmpty(tmp5))
            {
                string[] params5 = tmp5.ParseStringByNewLine();
                foreach (string p5 in params5)
                {
                    // An exclude-time line adds a calendar only when it parses and names a
                    // calendar whose GUID, braces removed, is valid.
                    if (ScheduleEx.ParseRelatorExcludeTime(p5, out string calendar, out string startTime, out string endTime)
                    && !string.IsNullOrEmpty(calendar)
                    && Guid.TryParse(calendar.TrimStart('{').TrimEnd('}'), out var g))
                    {
                        used_calendars.Add(g);
                    }
                }
            }
        }

        /// <summary>
        /// Scans the exported test records and replaces four global lists with the distinct RTP,
        /// target-site, alert/macro and calendar GUIDs they reference. When exclude_samples is set,
        /// test-mode records that also appear in a sample folder's test XML are ignored.
        /// </summary>
        static private void GetUsedSentinelObjects()
        {
            List<Guid> used_rtp = new List<Guid>();
            List<Guid> used_url = new List<Guid>();
            List<Guid> used_alert = new List<Guid>();
            List<Guid> used_calendar = new List<Guid>();

            //used rtp or url in testing atconfig's

            List<Guid> used_test = null;
            if (GlobalVariables.g_option.exclude_samples)
            {
                used_test = new List<Guid>();
                foreach (string sub_folder in Directory.GetDirectories(GlobalVariables.g_ATSampleFolder))
                {
                    string data_path = Path.Combine(sub_folder, "VALNEVO_AD_TEST.xml");
                    if (File.Exists(data_path))
                    {
                        List<RSCache> rcs = RSCache.ReadXml(data_path);
                        used_test.AddRange(rcs.Select(m => m.uuid).ToList());
                    }
                }
            }


            foreach (RSCache rc in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, "VALNEVO_AD_TEST.xml"), GlobalVariables.g_option.suffix, "NAME", GlobalVariables.g_dictOld2NewName))
            {
                int? test_mode = DictEx.GetIntValue(rc.dictCol2Val, "TESTMODE");
                bool is_test = (test_mode > 0);

                // A sample record is skipped only while it is in test mode; a production copy
                // still contributes its references.
                if (used_test?.IndexOf(rc.uuid) >= 0 && is_test) continue;

                Guid? url = DictEx.GetGuidValue(rc.dictCol2Val, "TARGET_SITE");
                // URLs and RTPs are deduplicated as they are added, but alerts and calendars can
                // repeat until the Distinct calls below.
                if (url != null && used_url.IndexOf(url.Value) < 0) used_url.Add(url.Value);

                string tmp1 = DictEx.GetStringValue(rc.dictCol2Val, "RTPS");
                if (!string.IsNullOrEmpty(tmp1))
                {
                    string[] params1 = tmp1.ParseStringByNewLine();
                    foreach (string p1 in params1)
                    {
                        Guid? g1 = DictEx.GetGuidValue(Array.ConvertAll(p1.Split('\x01'), m => m.Trim()), 0);
                        if (g1 != null && used_rtp.IndexOf(g1.Value) < 0) used_rtp.Add(g1.Value);
                    }
                }

                //ALERTS used by RSP as ALERT And MACRO
                GetUsedAlertAndCalendars(rc, ref used_alert, ref used_calendar);
            }
            
            // Each global list is replaced outright, so any results from an earlier call are lost.
            GlobalVariables.g_UsedRTPs = used_rtp.Distinct().ToList();
            GlobalVariables.g_UsedUrls = used_url.Distinct().ToList();
            GlobalVariables.g_UsedAlertOrMacros = used_alert.Distinct().ToList();
            GlobalVariables.g_UsedCalendars = used_calendar.Distinct().ToList();
        }
    }
}
