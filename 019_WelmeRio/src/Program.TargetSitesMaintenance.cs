/*
 * Reads exported target-site records from XML files in the work folder and creates or updates
 * site-folder entities in the database. For each site it copies the logon, proxy, licence and up
 * to ten maintenance windows. ImportTargetSet drives the run: it loads the customer, maintenance
 * and calendar lists once, then for each target site decides whether to skip, create or update it.
 * It calls ImportMaintenance to fill the numbered maintenance slots, stamps the record header and
 * checksum, and saves each entity on its own. As a side effect it fills the global uuid-to-name
 * and uuid-to-customer maps. GetATVitalURLs separately pulls names out of a text block that
 * follows a "<<#>>" marker.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PelvatraAtlas_DAL;
using PelvatraAtlas_DATA;
using PelvatraAtlas_DATA.Models;
using PelvatraAtlasHelper;
using PelvatraCommon;
using PelvatraDataCommon.Helper;
using PelvatraOmegaCommon;
using PelvatraOmegaCore;
using log4net;

namespace WelmeRio {
    partial class Program {
        /// <summary>
        /// Appends to lstVitalURLs the names found after the first "&lt;&lt;#&gt;&gt;" marker in
        /// sOTHERS, and adds nothing when the marker is absent. Any exception, including one from a
        /// null sOTHERS or a null list, is swallowed, so entries added before the failure stay in
        /// the list.
        /// </summary>
        public static void GetATVitalURLs(string sOTHERS, ref List<string> lstVitalURLs) {
            try {
                string s;
                int p, q;
                List<string> lstURLs = new List<string>();
                List<string> lstNames = new List<string>();
                p = sOTHERS.IndexOf("<<#>>");
                if (p >= 0) {
                    sOTHERS = sOTHERS.Substring(p + "<<#>>".Length);
                    s = string.Empty;
                    // Splits the remaining text into segments. Printable ASCII (codes 32 to 126)
                    // and tabs are kept, while any other character, such as a line break, ends the
                    // current segment. Segments that are empty after trimming are dropped.
                    for (int i = 0; i < sOTHERS.Length; i++) {
                        int ch = (int)sOTHERS[i];
                        if (ch >= 32 && ch < 127 || sOTHERS[i] == '\t')
                            s += sOTHERS[i];
                        else {
                            s = s.Trim();
                            if (!string.IsNullOrEmpty(s)) {
                                lstURLs.Add(s);
                                s = string.Empty;
                            }
                        }
                    }
                    // The last segment has no terminating character, so it is flushed here after
                    // the loop.
                    s = s.Trim();
                    if (!string.IsNullOrEmpty(s))
                        lstURLs.Add(s);
                    foreach (string urlDisplayName in lstURLs) {
                        s = urlDisplayName.Trim();
                        // Segments of fewer than two characters, and those starting with "[" or
                        // ending with "]", are ignored. Only segments wrapped in parentheses go
                        // on.
                        if (s.Length < 2)
                            continue;
                        if (s.StartsWith("[") || s.EndsWith("]"))
                            continue;
                        // Expects the shape "(x) name (a) (b)". The last two parenthesised groups
                        // are cut off, then everything up to the first ")" is removed. For "(1)
                        // Home (a) (b)" the first cut leaves "(1) Home (a)", the second leaves
                        // "(1) Home ", and the final cut and trim give "Home". A segment that
                        // breaks this shape at any step is skipped.
                        if (s.StartsWith("(") && s.EndsWith(")")) {
                            s = s.Substring(0, s.Length - 1);
                            q = s.LastIndexOf("(");
                            if (q < 0)
                                continue;
                            s = s.Substring(0, q);
                            if (string.IsNullOrEmpty(s))
                                continue;
                            s = s.Trim();
                            if (!s.EndsWith(")"))
                                continue;
                            s = s.Substring(0, s.Length - 1);
                            q = s.LastIndexOf("(");
                            if (q < 0)
                                continue;
                            s = s.Substring(0, q);
                            if (string.IsNullOrEmpty(s))
                                continue;
                            q = s.IndexOf(")");
                            if (q < 0)
                                continue;
                            s = s.Substring(q + 1);
                            s = s.Trim();
                            if (string.IsNullOrEmpty(s))
                                continue;
                            lstVitalURLs.Add(s);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Fills the numbered maintenance slots of node from its schedule rows, in list order, and
        /// uses cals to turn calendar references into names. n counts only the rows actually
        /// stored, so a skipped ADHOC row or a row that fails to parse does not use up a slot.
        /// </summary>
        private static void ImportMaintenance(EntityTable node, List<RSCache> maints, List<RSCache> cals) {
            int n = 0;
            foreach (RSCache maint in maints) {
                int? intValue;

                // A missing ADHOC value gives null, and null > 0 is false, so such rows are
                // imported.
                intValue = DictEx.GetIntValue(maint.dictCol2Val, "ADHOC");
                if (intValue > 0) {
                    log.WarnFormat("*** IGNORED *** ADHOC maintenance schedule ({0}). Use Node Suspension in Event Console instead", node.name);
                    continue;
                }

                try {
                    string startDateTime, endDateTime, calendarUuidStr, calendarName;
                    RSCache cal;
                    Guid calendarUuid;
                    // Date values may arrive wrapped as {DATETIME,...}. When the pattern matches,
                    // the inner text is taken; otherwise the raw value is parsed as it is.
                    // DateTime.Parse throws on text it cannot read, which sends the row to the
                    // catch below.
                    Regex pattern = new Regex(@"^{DATETIME,(.+)}$", RegexOptions.IgnoreCase);
                    Match m;

                    startDateTime = DictEx.GetStringValue(maint.dictCol2Val, "FROM_DATETIME");
                    m = pattern.Match(startDateTime);
                    if (true == m?.Success)
                        startDateTime = m.Groups[1].Value;
                    DateTime start = DateTime.Parse(startDateTime);
                    endDateTime = DictEx.GetStringValue(maint.dictCol2Val, "TO_DATETIME");
                    m = pattern.Match(endDateTime);
                    if (true == m?.Success)
                        endDateTime = m.Groups[1].Value;
                    DateTime end = DateTime.Parse(endDateTime);
                    // CALENDAR may hold a uuid in braces. When it parses and a calendar row has
                    // that uuid, the calendar's NAME replaces it; otherwise the raw value is
                    // stored as the calendar name.
                    calendarName = DictEx.GetStringValue(maint.dictCol2Val, "CALENDAR");
                    if (!string.IsNullOrEmpty(calendarName)) {
                        calendarUuidStr = calendarName.TrimStart(new char[] { '{' }).TrimEnd(new char[] { '}' });
                        if (Guid.TryParse(calendarUuidStr, out calendarUuid)) {
                            cal = cals.Where(c => c.uuid == calendarUuid).FirstOrDefault();
                            if (null != cal)
                                calendarName = DictEx.GetStringValue(cal.dictCol2Val, "NAME");
                        }
                    }

                    // The flag is shared by all slots of the node, so each parsed row overwrites
                    // it and the last one decides its value.
                    intValue = DictEx.GetIntValue(maint.dictCol2Val, "USE_LOCAL_TZ");
                    node.MaintenanceUseLocalTZ = (intValue > 0);

                    // Only the time of day is kept, and the dates of start and end are dropped.
                    // Slots 0 to 9 map to the unsuffixed fields and to the _1 to _9 fields. From
                    // the eleventh stored row on no case matches, so that row's times and calendar
                    // are not kept, though n still grows.
                    switch (n) {
                    case 0:
                        node.MaintenanceStart = start.ToString("HH:mm:ss");
                        node.MaintenanceEnd = end.ToString("HH:mm:ss");
                        node.MaintenanceCalendar = calendarName;
                        break;
                    case 1:
                        node.MaintenanceStart_1 = start.ToString("HH:mm:ss");
                        node.MaintenanceEnd_1 = end.ToString("HH:mm:ss");
                        node.MaintenanceCalendar_1 = calendarName;
                        break;
                    case 2:
                        node.MaintenanceStart_2 = start.ToString("HH:mm:ss");
                        node.MaintenanceEnd_2 = end.ToString("HH:mm:ss");
                        node.MaintenanceCalendar_2 = calendarName;
                        break;
                    case 3:
                        node.MaintenanceStart_3 = start.ToString("HH:mm:ss");
                        node.MaintenanceEnd_3 = end.ToString("HH:mm:ss");
                        node.MaintenanceCalendar_3 = calendarName;
                        break;
                    case 4:
                        node.MaintenanceStart_4 = start.ToString("HH:mm:ss");
                        node.MaintenanceEnd_4 = end.ToString("HH:mm:ss");
                        node.MaintenanceCalendar_4 = calendarName;
                        break;
                    case 5:
                        node.MaintenanceStart_5 = start.ToString("HH:mm:ss");
                        node.MaintenanceEnd_5 = end.ToString("HH:mm:ss");
                        node.MaintenanceCalendar_5 = calendarName;
                        break;
                    case 6:
                        node.MaintenanceStart_6 = start.ToString("HH:mm:ss");
                        node.MaintenanceEnd_6 = end.ToString("HH:mm:ss");
                        node.MaintenanceCalendar_6 = calendarName;
                        break;
                    case 7:
                        node.MaintenanceStart_7 = start.ToString("HH:mm:ss");
                        node.MaintenanceEnd_7 = end.ToString("HH:mm:ss");
                        node.MaintenanceCalendar_7 = calendarName;
                        break;
                    case 8:
                        node.MaintenanceStart_8 = start.ToString("HH:mm:ss");
                        node.MaintenanceEnd_8 = end.ToString("HH:mm:ss");
                        node.MaintenanceCalendar_8 = calendarName;
                        break;
                    case 9:
                        node.MaintenanceStart_9 = start.ToString("HH:mm:ss");
                        node.MaintenanceEnd_9 = end.ToString("HH:mm:ss");
                        node.MaintenanceCalendar_9 = calendarName;
                        break;
                    }
                    n++;
                } catch {
                    // The warning names only the node. n is unchanged here, so the next valid row
                    // takes this slot.
                    log.WarnFormat("*** SKIPPED *** Invalid format found in maintenance schedule ({0})", node.name);
                }
            } //foreach (RSCache maint in maints)
        }

        /// <summary>
        /// Imports all target sites and returns the number of sites that reached the save step,
        /// including sites whose save failed. It returns -1 when the run aborts, for example when a
        /// file cannot be read or a site row has no NAME key. The summary is reported in every case
        /// through finally.
        /// </summary>
        private static int ImportTargetSet(bool bMaintSchedOnly) {
            ImportBKUSummary summary = new ImportBKUSummary();
            int n = 0;
            try {
                string vendor, vendorBelongs, vendorPrefix, vendorExRule;
                bool isDelicense;
                log.Info("Reading Target Site...");
                // Only vendor is used below, as the product recorded for licensed sites.
                GlobalVariables.GetATPrefix(out vendor, out vendorBelongs, out vendorPrefix, out vendorExRule, out isDelicense);
                // One context serves the whole loop, but each site is saved separately, so earlier
                // saves persist when a later site fails.
                using (PelvatraAtlas_DataContext priCtx = PelvatraAtlas_COPIA.GetDbContext(null)) {
                    List<RSCache> rcs = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, "VALNEVO_AD_CUSTOMER.xml"));
                    List<RSCache> rcMaintenances = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, "VALNEVO_AD_MAINTENANCE.xml"));
                    List<RSCache> rcCalendars = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, "VALNEVO_AAC_ADVSCALENDAR.xml"));
                    foreach (RSCache rc in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, "VALNEVO_AD_TARGETSITE.xml"))) {
                        Guid targetUuid = rc.uuid;
                        string targetName = rc.dictCol2Val["NAME"];
                        int? intValue;

                        // The global maps are filled for every site before the licence and
                        // existence checks, so excluded and skipped sites still appear in them.
                        GlobalVariables.g_Uid2TargetSite[targetUuid] = targetName;
                        try {
                            // A missing or malformed CUSTOMER uuid, or no matching customer row,
                            // just leaves the site without a customer entry.
                            string uuidStr = rc.GetStringValue("CUSTOMER");
                            Guid customer_uuid = Guid.Parse(uuidStr);
                            RSCache rcCust = rcs.Where(m => m.uuid == customer_uuid).FirstOrDefault();
                            if (null != rcCust) {
                                GlobalVariables.g_TargetUid2Customer[targetUuid] = rcCust.dictCol2Val["NAME"];
                            }
                        } catch { }

                        intValue = rc.GetIntValue("LICENSED");
                        bool isLicensed = (intValue > 0);
                        if (GlobalVariables.g_option.exclude_nodes_not_licensed && !isLicensed) {
                            summary.excluded++;
                            log.InfoFormat("EXCLUDED - {0}", targetName);
                            continue;
                        }

                        // Guid.ToString gives lower-case hyphenated text without braces, so PUUID
                        // matches only in that form once lower-cased. A null PUUID yields null and
                        // never matches.
                        List<RSCache> rcMaintsOfNode = rcMaintenances.Where(m => DictEx.GetStringValue(m.dictCol2Val, "PUUID")?.ToLower() == rc.uuid.ToString()).ToList();
                        EntityTable ent = priCtx.GetEntityByName(targetName);
                        // isNew is true when no entity with this exact name exists yet.
                        bool isNew = (ent == null);

                        // In maintenance-only mode, existing entities jump straight to the
                        // maintenance import. This bypasses the type check, the overwrite option
                        // and all other field updates. Sites not yet in the database are skipped
                        // rather than created.
                        if (bMaintSchedOnly) {
                            if (!isNew)
                                goto ImportMaint;
                            summary.skipped++;
                            log.InfoFormat("SKIPPED - {0}", targetName);
                            continue;
                        }

                        if (isNew) {
                            ent = new InternetObjectTable() {
                                uuid = Guid.NewGuid(),
                                name = targetName,
                                type = (int)ENTITY_TYPE.SITE_FOLDER
                            };
                        } else if (!(ent is InternetObjectTable) || ((InternetObjectTable)ent).type != (int)ENTITY_TYPE.SITE_FOLDER) {
                            summary.skipped++;
                            log.InfoFormat("*** WARNING *** CHANGED node type. SKIPPED - {0}", targetName);
                            continue;
                        } else if (!GlobalVariables.g_option.overwrite) {
                            summary.skipped++;
                            log.InfoFormat("SKIPPED - {0} (Existing)", targetName);
                            continue;
                        }

                        InternetObjectTable site4E = ent as InternetObjectTable;

                        site4E.internal_name = rc.GetStringValue("TARGET_SITE");
                        site4E.Logon = rc.GetStringValue("WEBLOGONUSER");
                        // The stored password is decoded from the export format and re-encrypted
                        // together with the logon name. Without a logon, the password field keeps
                        // its previous value.
                        if (!string.IsNullOrEmpty(site4E.Logon)) {
                            string password = rc.GetStringValue("WEBLOGONPASSWORD");
                            string decodedPassword = string.Empty;
                            CoreHelper.DecodePassword(password, ref decodedPassword);
                            site4E.Password = PelvatraCommon.Utilities.EncryptOrDecryptPassword(site4E.Logon, decodedPassword, isToEncrypt: true);
                        }
                        site4E.UrlProxyServer = rc.GetStringValue("PROXY_SERVER");
                        site4E.UrlProxyPort = rc.GetIntValue("PROXY_PORT");
                        site4E.UrlProxyUser = rc.GetStringValue("PROXY_USER");
                        // Same handling as the web logon: the proxy password is re-encrypted with
                        // the proxy user name, and is left untouched when there is no user.
                        if (!string.IsNullOrEmpty(site4E.UrlProxyUser)) {
                            string password = rc.GetStringValue("PROXY_PASSWORD");
                            string decodedPassword = string.Empty;
                            CoreHelper.DecodePassword(password, ref decodedPassword);
                            site4E.UrlProxyPassword = PelvatraCommon.Utilities.EncryptOrDecryptPassword(site4E.UrlProxyUser, decodedPassword, isToEncrypt: true);
                        }

                        // The vendor entry is added only once per entity. An unlicensed site keeps
                        // any entries it already has.
                        if (isLicensed) {
                            if (null == ent.entitylicensedproducts)
                                ent.entitylicensedproducts = new List<EntityLicensedProductTable>();

                            if (!ent.entitylicensedproducts.Any(m => m.Vendor == vendor)) {
                                ent.entitylicensedproducts.Add(new EntityLicensedProductTable { uuid = Guid.NewGuid(), mother_uuid = ent.uuid, Vendor = vendor });
                            }
                        }

                        ent.UpdateEntityType();
                    // Both the full import path and the maintenance-only path meet here, so the
                    // maintenance slots, header and checksum are refreshed in both modes.
                    ImportMaint:
                        ImportMaintenance(ent, rcMaintsOfNode, rcCalendars);
                        // The header and checksum are set after every change, including the
                        // maintenance slots, so the checksum covers the final state.
                        ent.record_header.Initialize(isNew);
                        ent.record_header.md5_checksum = ent.calculateCheckSum();
                        if (isNew)
                            priCtx.entitys.Add(ent);

                        try {
                            // Simulation never calls SaveChanges, and updates are only logged, not
                            // counted in the summary. New entities still stay in the context for
                            // the rest of the run.
                            if (GlobalVariables.g_option.simulate) {
                                if (isNew) {
                                    summary.added++;
                                    log.InfoFormat("(Simulation) ADDED - {0}", targetName);
                                } else {
                                    log.InfoFormat("(Simulation) UPDATED - {0}", targetName);
                                }
                            } else {
                                priCtx.SaveChanges();
                                if (isNew) {
                                    summary.added++;
                                    log.InfoFormat("ADDED - {0}", targetName);
                                } else {
                                    summary.updated++;
                                    log.InfoFormat("UPDATED - {0}", targetName);
                                }
                            }
                        } catch (Exception argh) {
                            summary.failed++;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", targetName, argh.ExceptionSimpleToString());
                            // Resetting the context drops the failed entity's pending changes, so
                            // the next site's SaveChanges does not retry them.
                            priCtx.ResetContext();
                        }

                        n++;
                    } //foreach (RSCache rc in RSCache.ReadXml (Path.Combine(g_WorkFolder, "VALNEVO_AD_TARGETSITE.xml")))
                }

                return n;
            } catch (Exception argh) {
                log.ErrorFormat("*** FAILED *** Importing CMDB-X ({0})", argh.ExceptionSimpleToString());
                return -1;
            } finally {
                GlobalVariables.ReportSummary("CMDB-X", summary);
            }
        }
    } //class Program
} //namespace WelmeRio
