/*
 * Imports nodes from a set of XML export files in the work folder into the Atlas database, one
 * node at a time, and reports the counts at the end. ImportCMDBX first reads the application,
 * licensed-node, maintenance and calendar tables. It then walks the node table and decides for
 * each node whether to exclude, skip, create or update it. For a kept node it maps NODE_TYPE to an
 * entity class, copies the common columns, runs the product-specific parser chosen by
 * g_option.magic on the licensed row's OTHERS text, may create shared credentials remembered in
 * g_PendingCredentials, imports maintenance and saves. Each node is saved with its own call, so
 * one failed node does not stop the rest.
 */
using PelvatraAtlas_DATA;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using PelvatraCommon;
using PelvatraAtlas_DAL;
using PelvatraAtlas_DATA.Models;
using PelvatraOmegaCommon;
using PelvatraAtlasHelper;
using PelvatraOmegaCore;
using static WelmeRio.GlobalVariables;

namespace WelmeRio
{
    partial class Program
    {
        /// <summary>
        /// Returns the number of nodes that reached the save step, including simulated and failed
        /// saves, or -1 if something throws outside the per-node save block. With bMaintSchedOnly
        /// true, only nodes already in the database are touched, and only their maintenance
        /// schedules, header and checksum are refreshed; node properties stay as stored. The
        /// summary is reported in every case, including the -1 path.
        /// </summary>
        private static int ImportCMDBX(bool bMaintSchedOnly)
        {
            // Counters for excluded, skipped, added, updated and failed nodes. ReportSummary
            // prints them from the finally block, so counts gathered before an abort are still
            // shown.
            ImportBKUSummary summary = new ImportBKUSummary();

            // Counts nodes that get past every skip and reach the save attempt. A node whose save
            // fails still counts here, as well as in summary.failed.
            int nxEntity = 0;
            try
            {
                log.Info("Reading CMDB-X...");
                //1. Network Group(Ignored Currently)
                //2. Reading Application
                Dictionary<Guid, List<string>> dictAppNodeApps = ReadApps();

                //3. Reading Node Tables
                log.Info("Reading Licensed Node Tables");
                string vendor, url, tagName, orgName, atPrefix;
                bool wrapAddressInBrackets;
                // GetATPrefix returns the file prefix and, through out parameters, settings used
                // further down. vendor is the licensed-product name tested when deciding whether
                // to skip existing nodes, and it is added to each licensed node. tagName and
                // wrapAddressInBrackets control extraction of an embedded configuration block from
                // the network group's OTHERS text. url and orgName are not read again in this
                // method.
                atPrefix = GetATPrefix(out vendor, out url, out tagName, out orgName, out wrapAddressInBrackets);

                // The licensed and maintenance files are named with the prefix from GetATPrefix.
                // For example, prefix "XY" gives "VALNEVO_XY_LICENSED_NODE.xml". The calendar and
                // node files have fixed names.
                List<RSCache> lstLicensed = RSCache.ReadXml(Path.Combine(g_WorkFolder, string.Format(@"VALNEVO_{0}_LICENSED_NODE.xml", atPrefix)));
                // Maintenance rows are matched to a node later through their PUUID column against
                // the licensed row's uuid, so a node with no licensed row gets no maintenance
                // import.
                List<RSCache> lstMaintenance = RSCache.ReadXml(Path.Combine(g_WorkFolder, string.Format(@"VALNEVO_{0}_MAINTENANCE.xml", atPrefix)));
                // Calendar rows are not filtered here; the whole list is handed to
                // ImportMaintenance for every licensed node.
                List<RSCache> lstAdvSchedCalendars = RSCache.ReadXml(Path.Combine(g_WorkFolder, @"VALNEVO_AAC_ADVSCALENDAR.xml"));

                // Maps an alert point's GUID to the string stored as an entity's default_alert;
                // DEFAULT_ALERT values are looked up in it below.
                Dictionary<Guid, string> dictEmailAlert = GetATAlerts();

                // One context serves the whole run. Each node's changes are written by a separate
                // SaveChanges call, and new credentials are added to this same context, so they
                // are written together with the first node that needed them.
                using (var dbAtlas = PelvatraAtlas_COPIA.GetDbContext())
                    foreach (var rs in RSCache.ReadXml(Path.Combine(g_WorkFolder, @"VALNEVO_AT_NODE.xml")))
                    {
                        // The node's uuid is the key into dictAppNodeApps for its application
                        // instances. It differs from the licensed row's uuid, which is the key
                        // that links maintenance rows.
                        Guid uuid = rs.uuid;
                        // The NAME column is required: the dictionary indexer throws if it is
                        // absent, and the outer catch turns that into an aborted import returning
                        // -1. The name is also the join key to licensed rows and to existing
                        // entities.
                        string name = rs.dictCol2Val["NAME"];

                        bool bOverWrite;
                        // TestExplicitObjects gives three outcomes. False excludes the node
                        // outright. True includes it even when the licence filter below would drop
                        // it. Null leaves the decision to the licence filter. bOverWrite is read
                        // later, when an existing entity is found.
                        bool? bExplicit = TestExplicitObjects(name, out bOverWrite);
                        if (bExplicit == false)
                        {
                            ++summary.excluded;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }

                        // Only the undecided (null) case reaches this test. With
                        // exclude_nodes_not_licensed set, a node whose name has no row in the
                        // licensed file is counted as excluded. The match is an exact,
                        // case-sensitive string comparison.
                        if (bExplicit != true) //Testing an explicit name from the binary file takes precendence over anything else.
                        {
                            if (g_option.exclude_nodes_not_licensed && lstLicensed.Where(m => m.dictCol2Val.GetStringValue("NAME") == name).FirstOrDefault() == null)
                            {
                                ++summary.excluded;
                                log.InfoFormat("EXCLUDED - {0}", name);
                                continue;
                            }
                        }

                        //Licensed Node
                        RSCache lic = lstLicensed.Where(m => m.dictCol2Val.GetStringValue("NAME") == name).FirstOrDefault();

                        //While waiting for the dust to settle for the new data structure, we'll be using the old one.
                        var entity = dbAtlas.GetEntityByName(name);

                        // Whether the name was found decides creation versus update. It also
                        // decides the argument to record_header.Initialize and whether the entity
                        // is added to the context near the end.
                        bool isNewEntity = (entity == null);
                        // In maintenance-only mode, unknown names are skipped instead of created,
                        // and the whole property-mapping block below is bypassed. An existing
                        // entity therefore keeps its stored attributes, and only its maintenance,
                        // header and checksum change.
                        if (bMaintSchedOnly)
                        {
                            if (isNewEntity)
                            {
                                ++summary.skipped;
                                log.InfoFormat("SKIPPED - {0}", name);
                                continue;
                            }
                        }
                        else
                        {
                            // A missing NODE_TYPE is treated as 4, which below creates a
                            // WindowServerTable with bWS false. Each code, or group of codes, maps
                            // to exactly one entity class, sometimes with a subtype field as well.
                            int eType = rs.dictCol2Val.GetIntValue("NODE_TYPE") ?? 4;

                            // For a new node the code picks both the entity class and its subtype.
                            // Example: NODE_TYPE 8192 creates a WindowClusterTable with type 2,
                            // and 64 creates a UnixServerTable whose OS is the string set for that
                            // case. A code not listed is counted as skipped, and nothing is
                            // created.
                            if (isNewEntity) //Even though we won't be updating classes no changes in structure, we'll be doing it for new nodes.
                                switch (eType)
                                {
                                    case 1:
                                    case 2:
                                    case 4:
                                    case 8:
                                    case 2048:
                                    case 131072:
                                    case 262144:
                                        entity = new WindowServerTable() { uuid = Guid.NewGuid(), name = name };
                                        {
                                            var svr = entity as WindowServerTable;
                                            // All seven codes share one class, and the inner
                                            // switch tells them apart. Codes 1 and 2 set
                                            // bDomainController. Every code in the group sets bWS,
                                            // which is true only for 8 and 131072.
                                            switch (eType)
                                            {
                                                case 1:
                                                case 2:
                                                    svr.bDomainController = true;
                                                    svr.bWS = false;
                                                    break;
                                                case 4:
                                                case 2048:
                                                case 262144:
                                                    svr.bWS = false;
                                                    break;
                                                case 8:
                                                case 131072:
                                                    svr.bWS = true;
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                        break;
                                    case 16:
                                    case 32:
                                    case 64:
                                    case 128:
                                    case 256:
                                        // Each Unix code sets a fixed OS string. OS is written
                                        // only here, at creation; the check on existing entities
                                        // compares only the class.
                                        entity = new UnixServerTable() { uuid = Guid.NewGuid(), name = name };
                                        switch (eType)
                                        {
                                            case 16:
                                                (entity as UnixServerTable).OS = "Sun Solaris";
                                                break;
                                            case 32:
                                                (entity as UnixServerTable).OS = "HP-UX";
                                                break;
                                            case 64:
                                                (entity as UnixServerTable).OS = "AIX";
                                                break;
                                            case 128:
                                                (entity as UnixServerTable).OS = "SCO";
                                                break;
                                            case 256:
                                                (entity as UnixServerTable).OS = "LINUX";
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                    case 512:
                                        // The 512, 1024, 65536, 524288 and 134217728 codes each
                                        // map to a class with no subtype to set.
                                        entity = new IpDeviceTable() { uuid = Guid.NewGuid(), name = name };
                                        break;
                                    case 1024:
                                        entity = new AS400ServerTable() { uuid = Guid.NewGuid(), name = name };
                                        break;
                                    case 4096:
                                    case 8192:
                                    case 16384:
                                    case 32768:
                                        // The four cluster codes map to WindowClusterTable types 1
                                        // to 4 in ascending code order: 4096 gives 1 and 32768
                                        // gives 4. The existing-entity check below uses the same
                                        // numbering, so the two switches must stay in step.
                                        entity = new WindowClusterTable() { uuid = Guid.NewGuid(), name = name };
                                        switch (eType)
                                        {
                                            case 4096:
                                                (entity as WindowClusterTable).type = 1;
                                                break;
                                            case 8192:
                                                (entity as WindowClusterTable).type = 2;
                                                break;
                                            case 16384:
                                                (entity as WindowClusterTable).type = 3;
                                                break;
                                            case 32768:
                                                (entity as WindowClusterTable).type = 4;
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                    case 65536:
                                        entity = new PrinterQueueTable() { uuid = Guid.NewGuid(), name = name };
                                        break;
                                    case 524288:
                                        entity = new GenericObjectTable() { uuid = Guid.NewGuid(), name = name };
                                        break;
                                    case 1048576:
                                    case 2097152:
                                    case 4194304:
                                        // InternetObjectTable and VMwareObjectTable number their
                                        // subtypes from 0, unlike clusters, which start at 1. For
                                        // example, 2097152 gives InternetObjectTable type 1. This
                                        // subtype later decides which -69745 parsing path runs and
                                        // whether VMwareObjectTable SSH settings are read.
                                        entity = new InternetObjectTable() { uuid = Guid.NewGuid(), name = name };
                                        switch (eType)
                                        {
                                            case 1048576:
                                                (entity as InternetObjectTable).type = 0;
                                                break;
                                            case 2097152:
                                                (entity as InternetObjectTable).type = 1;
                                                break;
                                            case 4194304:
                                                (entity as InternetObjectTable).type = 2;
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                    case 8388608:
                                    case 16777216:
                                    case 33554432:
                                    case 67108864:
                                        entity = new VMwareObjectTable() { uuid = Guid.NewGuid(), name = name };
                                        switch (eType)
                                        {
                                            case 8388608:
                                                (entity as VMwareObjectTable).type = 0;
                                                break;
                                            case 16777216:
                                                (entity as VMwareObjectTable).type = 1;
                                                break;
                                            case 33554432:
                                                (entity as VMwareObjectTable).type = 2;
                                                break;
                                            case 67108864:
                                                (entity as VMwareObjectTable).type = 3;
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                    case 134217728:
                                        entity = new XenServerTable() { uuid = Guid.NewGuid(), name = name };
                                        break;
                                    default:
                                        // An unsupported code is skipped before any property is
                                        // touched, so no partial entity is created.
                                        ++summary.skipped;
                                        log.InfoFormat("*** WARNING *** Unsupported node type. SKIPPED - {0}", name);
                                        continue;
                                }
                            else
                            {
                                // Existing entities are refreshed unconditionally if the overwrite
                                // option is set or bOverWrite is false. Otherwise the node is
                                // skipped when it is absent from the licensed file or already
                                // carries a licensed product for this vendor. Example: overwrite
                                // off, bOverWrite true, node licensed but with no product for the
                                // vendor yet: bSkipExisting is false, so the node is updated and
                                // later gains the vendor product.
                                if (!g_option.overwrite & bOverWrite)
                                {
                                    bool bSkipExisting = !lstLicensed.Any(m => m.dictCol2Val.GetStringValue("NAME") == name) || entity.entitylicensedproducts.Any(m => m.Vendor == vendor);
                                    if (bSkipExisting)
                                    {
                                        ++summary.skipped;
                                        log.InfoFormat("SKIPPED - {0} (Existing)", name);
                                        continue;
                                    }
                                }

                                // An existing entity is never converted to another class or
                                // subtype. This switch mirrors the creation switch above and sets
                                // swapTypes when the stored class, or the cluster, internet or
                                // VMware subtype, no longer matches NODE_TYPE. Example: a stored
                                // WindowClusterTable with type 2 and an incoming 16384 (subtype 3)
                                // is skipped with a CHANGED warning and left untouched.
                                bool swapTypes = false;
                                switch (eType)
                                {
                                    case 1:
                                    case 2:
                                    case 4:
                                    case 8:
                                    case 2048:
                                    case 131072:
                                    case 262144:
                                        // Windows server codes check only the class. A change
                                        // between codes such as 8 and 4, which differ only in bWS
                                        // at creation, is therefore accepted, and bWS is not
                                        // updated.
                                        if (!(entity is WindowServerTable))
                                            swapTypes = true;
                                        break;
                                    case 16:
                                    case 32:
                                    case 64:
                                    case 128:
                                    case 256:
                                        // Unix codes check only the class. An existing
                                        // UnixServerTable keeps its OS string even when the code
                                        // now names another OS.
                                        if (!(entity is UnixServerTable))
                                            swapTypes = true;
                                        break;
                                    case 512:
                                        if (!(entity is IpDeviceTable))
                                            swapTypes = true;
                                        break;
                                    case 1024:
                                        if (!(entity is AS400ServerTable))
                                            swapTypes = true;
                                        break;
                                    case 4096:
                                    case 8192:
                                    case 16384:
                                    case 32768:
                                        if (!(entity is WindowClusterTable))
                                            swapTypes = true;
                                        else
                                        {
                                            var cls = entity as WindowClusterTable;
                                            switch (eType)
                                            {
                                                case 4096:
                                                    if (cls.type != 1)
                                                        swapTypes = true;
                                                    break;
                                                case 8192:
                                                    if (cls.type != 2)
                                                        swapTypes = true;
                                                    break;
                                                case 16384:
                                                    if (cls.type != 3)
                                                        swapTypes = true;
                                                    break;
                                                case 32768:
                                                    if (cls.type != 4)
                                                        swapTypes = true;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 65536:
                                        if (!(entity is PrinterQueueTable))
                                            swapTypes = true;
                                        break;
                                    case 524288:
                                        if (!(entity is GenericObjectTable))
                                            swapTypes = true;
                                        break;
                                    case 1048576:
                                    case 2097152:
                                    case 4194304:
                                        if (entity is InternetObjectTable)
                                        { 
                                            var wsvr = entity as InternetObjectTable;
                                            switch (eType)
                                            {
                                                case 1048576:
                                                    if (wsvr.type != 0)
                                                        swapTypes = true;
                                                    break;
                                                case 2097152:
                                                    if (wsvr.type != 1)
                                                        swapTypes = true;
                                                    break;
                                                case 4194304:
                                                    if (wsvr.type != 2)
                                                        swapTypes = true;
                                                    break;
                                            }
                                        }
                                        else
                                            swapTypes = true;
                                        break;
                                    case 8388608:
                                    case 16777216:
                                    case 33554432:
                                    case 67108864:
                                        if (entity is VMwareObjectTable)
                                        {
                                            var wsvr = entity as VMwareObjectTable;
                                            switch (eType)
                                            {
                                                case 8388608:
                                                    if (wsvr.type != 0)
                                                        swapTypes = true;
                                                    break;
                                                case 16777216:
                                                    if (wsvr.type != 1)
                                                        swapTypes = true;
                                                    break;
                                                case 33554432:
                                                    if (wsvr.type != 2)
                                                        swapTypes = true;
                                                    break;
                                                case 67108864:
                                                    if (wsvr.type != 3)
                                                        swapTypes = true;
                                                    break;
                                            }
                                        }
                                        else
                                            swapTypes = true;
                                        break;
                                    case 134217728:
                                        if (!(entity is XenServerTable))
                                            swapTypes = true;
                                        break;
                                    default:
                                        // An unknown code on an existing entity is skipped, just
                                        // as for a new one.
                                        ++summary.skipped;
                                        log.InfoFormat("*** WARNING *** Unsupported node type. SKIPPED - {0}", name);
                                        continue;
                                }

                                // swapTypes is computed only in this existing-entity branch; a new
                                // entity always matches the code it was built from.
                                if (swapTypes)
                                {
                                    ++summary.skipped;
                                    log.InfoFormat("*** WARNING *** CHANGED node type. SKIPPED - {0}", name);
                                    continue;
                                }
                            }

                            {
                                // This block runs for new and updated entities alike. Each column
                                // overwrites the stored value, whatever the column holds.
                                entity.description = rs.dictCol2Val.GetStringValue("DESCRIPTION");
                                entity.alias = rs.dictCol2Val.GetStringValue("ALIAS");
                                entity.domain = rs.dictCol2Val.GetStringValue("NODE_DOMAIN");
                                entity.alternative_ipaddress = rs.dictCol2Val.GetStringValue("ALTERNATIVE_IP");
                                // DEFAULT_ALERT may carry text after a tab, and only the part
                                // before the first tab is treated as the GUID. Example:
                                // "<guid>\tName" becomes "<guid>". A tab at position 0 leaves the
                                // value whole, and it then fails to parse. A parse failure, or a
                                // GUID missing from dictEmailAlert, throws, and the empty catch
                                // leaves default_alert as it was.
                                string sDefAlerts = rs.dictCol2Val.GetStringValue("DEFAULT_ALERT");
                                if (!string.IsNullOrEmpty(sDefAlerts))
                                {
                                    int n = sDefAlerts.IndexOf('\t');
                                    if (n > 0)
                                        sDefAlerts = sDefAlerts.Substring(0, n);
                                    try
                                    {
                                        var alertPointUuid = Guid.Parse(sDefAlerts);
                                        entity.default_alert = dictEmailAlert[alertPointUuid];
                                    }
                                    catch { }
                                }
                                entity.default_alert_executor = rs.dictCol2Val.GetStringValue("DEFAULT_ALERT_EXECUTOR");
                            }

                            // networkGroupOthers holds the network group's OTHERS text. It is used
                            // only to find the embedded configuration block that the -5070 and
                            // -5050 parsers read.
                            string networkGroupOthers = null;
                            try
                            {
                                // The dictionary indexer throws KeyNotFoundException for a LAN
                                // GUID missing from g_dictNetworkGroup. The empty catch then
                                // leaves network_group unchanged and networkGroupOthers null. When
                                // the LAN column is absent, network_group is also left unchanged.
                                var lan = rs.dictCol2Val.GetGuidValue("LAN");
                                if (lan != null)
                                {
                                    entity.network_group = g_dictNetworkGroup[lan.Value]?.GetStringValue("NAME");
                                    networkGroupOthers = g_dictNetworkGroup[lan.Value]?.GetStringValue("OTHERS")?.Trim();
                                }
                            }
                            catch { }

                            // sOtherConfig ends up as an XML fragment <tagName>…</tagName> cut
                            // from the network group's OTHERS text, or as null. Both steps below
                            // run only when GetATPrefix set wrapAddressInBrackets.
                            string sOtherConfig = null;
                            if (wrapAddressInBrackets)
                            {
                                if (!string.IsNullOrEmpty(networkGroupOthers))
                                {
                                    // With wrapping enabled, the OTHERS text is first split into
                                    // fields on character 1. When there are at least seven fields,
                                    // only the seventh is searched; with six or fewer, the whole
                                    // text is searched unchanged.
                                    string[] paramParts = Array.ConvertAll(networkGroupOthers.Split(new char[] { (char)1 }), p => p.Trim()).ToArray();
                                    if (paramParts.Length > 6)
                                        networkGroupOthers = paramParts[6];
                                }
                            }
                            if (wrapAddressInBrackets && !string.IsNullOrEmpty(networkGroupOthers))
                            {
                                //Format: <nice-tag> settings </nice-tag>

                                string opening = string.Format("<{0}>", tagName).ToLower();
                                string closing = string.Format("</{0}>", tagName).ToLower();

                                // The search is case-insensitive because both sides are
                                // lowercased, and the closing tag is searched from the opening tag
                                // onwards. Example: tagName "Cfg" and text "a
                                // <CFG><host>h</host></CFG> b" yield "<CFG><host>h</host></CFG>"
                                // in its original case. The later XPath lookup uses tagName
                                // exactly as given, so a block written in another case is found
                                // here but not selected there.
                                int n1 = networkGroupOthers.ToLower().IndexOf(opening);
                                int n2 = (n1 >= 0 ? networkGroupOthers.ToLower().IndexOf(closing, n1) : n1);

                                if (n1 >= 0 && n2 >= 0 && n1 < n2)
                                    sOtherConfig = networkGroupOthers.Substring(n1, n2 - n1 + closing.Length).Trim();
                            }

                            // Tier and level default to 0 when absent, while location, like the
                            // string columns above, is copied as read.
                            entity.tier = rs.dictCol2Val.GetIntValue("TIER") ?? 0;
                            entity.level = rs.dictCol2Val.GetIntValue("LEVEL") ?? 0;
                            entity.location = rs.dictCol2Val.GetStringValue("LOCATION");

                            // Timezone fields are updated only when TZ_OPTION is present and equal
                            // to 0; a missing TZ_OPTION leaves TZ and bNoDST as stored. Example:
                            // hour 5 and minute 30 give "(UTC+05:30)", hour -3 and minute 0 give
                            // "(UTC-03:00)", and 0 and 0 give "(UTC)".
                            if (rs.dictCol2Val.GetIntValue("TZ_OPTION") == 0) //If we're talking timezone...
                            {
                                int? nTZHourDiff = rs.dictCol2Val.GetIntValue("TZ_HOUR_DIFF");
                                int? nTZMinuteDiff = rs.dictCol2Val.GetIntValue("TZ_MINUTE_DIFF");

                                if (nTZHourDiff == 0 && nTZMinuteDiff == 0)
                                {
                                    entity.TZ = "(UTC)";
                                }
                                else
                                {
                                    if ((nTZHourDiff ?? 0) > 0)
                                        entity.TZ = string.Format("(UTC+{0:D2}:{1:D2})", nTZHourDiff, nTZMinuteDiff);
                                    else
                                        entity.TZ = string.Format("(UTC-{0:D2}:{1:D2})", -nTZHourDiff, nTZMinuteDiff);
                                }

                                // bNoDST is true only for a positive TZ_NO_DST; an absent value
                                // gives false.
                                entity.bNoDST = (rs.dictCol2Val.GetIntValue("TZ_NO_DST") ?? 0) > 0;
                            }

                            entity.AssociateEntity = rs.dictCol2Val.GetStringValue("LOGIC_DEPENDENCY");

                            entity.FN1 = rs.dictCol2Val.GetIntValue("FN1") ?? 0;
                            entity.FN2 = rs.dictCol2Val.GetIntValue("FN2") ?? 0;
                            entity.FN3 = rs.dictCol2Val.GetIntValue("FN3") ?? 0;
                            entity.FS1 = rs.dictCol2Val.GetStringValue("FS1");
                            entity.FS2 = rs.dictCol2Val.GetStringValue("FS2");
                            entity.FS3 = rs.dictCol2Val.GetStringValue("FS3");
                            // SUSPEND is reduced to two states: any positive value stores
                            // SuspensionMode 2, and anything else, including an absent column,
                            // stores 0.
                            entity.SuspensionMode = ((rs.dictCol2Val.GetIntValue("SUSPEND") ?? 0) > 0 ? 2 : 0);
                            try
                            {
                                // A node with no entry in dictAppNodeApps throws
                                // KeyNotFoundException here, and the empty catch keeps its
                                // existing applications. When instances exist, every stored
                                // application row is marked Deleted in the context and replaced by
                                // new rows with fresh uuids, one per instance name. An empty list
                                // leaves the stored rows alone.
                                var lstInstances = dictAppNodeApps[uuid];
                                if (lstInstances.Count > 0)
                                {
                                    if (entity.entityapplications != null)
                                    {
                                        foreach (var entityapp in entity.entityapplications.ToList())
                                            dbAtlas.Entry(entityapp).State = System.Data.Entity.EntityState.Deleted;
                                    }
                                    else
                                        entity.entityapplications = new List<EntityApplicationTable>();

                                    foreach (var instance in lstInstances)
                                    {
                                        var entityApp = new EntityApplicationTable()
                                        {
                                            uuid = Guid.NewGuid(),
                                            mother_uuid = entity.uuid,
                                            name = instance,
                                        };

                                        entity.entityapplications.Add(entityApp);
                                    }
                                }
                            } catch { }

                            // Holds name/value pairs from the licensed row's EXTRA column. For
                            // unlicensed nodes it stays empty, so the Unix, AS400 and VMware
                            // lookups below all throw, are swallowed, and leave those fields
                            // unchanged.
                            Dictionary<string, string> dictMiscLicensed = new Dictionary<string, string>();
                            // Everything from here to the end of the magic switch needs a licensed
                            // row. Unlicensed nodes keep their stored roles, products, logon,
                            // password and product-specific settings.
                            if (lic != null)
                            {
                                // ROLES holds one role per line. When it is present, every stored
                                // role is marked Deleted and the lines are added as new rows, so
                                // the stored roles become exactly the current list. An empty ROLES
                                // leaves them untouched.
                                string asRoles = lic.dictCol2Val.GetStringValue("ROLES");
                                if (!string.IsNullOrEmpty(asRoles))
                                {
                                    string[] asLines = asRoles.ParseStringByNewLine();
                                    if (entity.entityroles == null)
                                        entity.entityroles = new List<EntityRoleTable>();

                                    foreach (var entityrole in entity.entityroles.ToList())
                                        dbAtlas.Entry(entityrole).State = System.Data.Entity.EntityState.Deleted;

                                    foreach (string line in asLines)
                                    {
                                        entity.entityroles.Add(new EntityRoleTable()
                                        {
                                            uuid = Guid.NewGuid(),
                                            mother_uuid = entity.uuid,
                                            name = line
                                        });
                                    }
                                }


                                // Each EXTRA line must split on character 1 into exactly two
                                // parts, name then value. Lines with no separator or with more
                                // than one are ignored, and a repeated name keeps its last value.
                                // Example: "PORT\x0122" stores "22" under "PORT".
                                string sExtra = lic.dictCol2Val.GetStringValue("EXTRA");
                                if (!string.IsNullOrEmpty(sExtra))
                                {
                                    string[] asExtras = sExtra.ParseStringByNewLine();
                                    foreach (string extra in asExtras)
                                    {
                                        string[] strparts = extra.Split(new char[] { (char)1 }); //<name>\x01<value>
                                        if (strparts.Length == 2)
                                            dictMiscLicensed[strparts[0]] = strparts[1];
                                    }
                                }

                                // The vendor product from GetATPrefix is added at most once per
                                // entity. Its presence is also what lets a later run skip this
                                // node when overwrite is off.
                                if (entity.entitylicensedproducts == null)
                                    entity.entitylicensedproducts = new List<EntityLicensedProductTable>();

                                if (!(entity.entitylicensedproducts.Any(m => m.Vendor == vendor)))
                                {
                                    entity.entitylicensedproducts.Add(new EntityLicensedProductTable()
                                    {
                                        uuid = Guid.NewGuid(),
                                        mother_uuid = entity.uuid,
                                        Vendor = vendor
                                    });
                                }

                                // Logon and Password are taken from the licensed row only while
                                // Auth is empty. The source password is decoded with
                                // CoreHelper.DecodePassword, and the result is passed with the
                                // logon and true to EncryptOrDecryptPassword before being stored.
                                // An empty logon clears the password.
                                if (string.IsNullOrEmpty(entity.Auth)) //No way we'll be updating configuration from tables.
                                {
                                    entity.Logon = lic.dictCol2Val.GetStringValue("NODE_LOGON");
                                    if (!string.IsNullOrEmpty(entity.Logon))
                                    {
                                        string sPassword = string.Empty;
                                        CoreHelper.DecodePassword(lic.dictCol2Val.GetStringValue("NODE_PASSWORD"), ref sPassword);
                                        entity.Password = PelvatraCommon.Utilities.EncryptOrDecryptPassword(entity.Logon, sPassword, true);
                                    }
                                    else
                                    {
                                        entity.Password = (null);
                                    }
                                }

                                // IP_TIMEOUT and IP_RETRY fall back to 0 when absent.
                                entity.Timeout = lic.dictCol2Val.GetIntValue("IP_TIMEOUT") ?? 0;
                                entity.Retry = lic.dictCol2Val.GetIntValue("IP_RETRY") ?? 0;

                                //Misc/Others Field.
                                string sOthers1 = lic.dictCol2Val.GetStringValue("OTHERS");
                                // bDefaultSNMP stays true unless the -5070 branch finds at least
                                // eleven OTHERS fields with a non-zero protocol. Only then is the
                                // network-group configuration block ignored for SNMP.
                                bool bDefaultSNMP = true;

                                // g_option.magic selects one parser for the whole run. Each branch
                                // reads the licensed row's OTHERS text as tab-separated, trimmed
                                // fields at fixed positions. Any other magic value leaves OTHERS
                                // unused.
                                switch (g_option.magic)
                                {
                                    case -6003: //ORACLE
                                        {
                                            // Fields used: 2 is the logon, 3 the encoded password,
                                            // 6 the service name. The service name is taken only
                                            // when field 0 reads as false; a null result does not
                                            // count, so service_name then stays as stored. The
                                            // entityoracle row shares the entity's uuid.
                                            if (!string.IsNullOrEmpty(sOthers1))
                                            {
                                                string[] strparts = Array.ConvertAll(sOthers1.Split(new char[] { '\t' }), p => p.Trim()).ToArray();

                                                if (entity.entityoracle == null)
                                                    entity.entityoracle = new EntityOracleTable() { uuid = entity.uuid };

                                                entity.entityoracle.Logon = strparts.GetStringValue(2);
                                                if (!string.IsNullOrEmpty(entity.entityoracle.Logon))
                                                {
                                                    string sPassword = string.Empty;
                                                    CoreHelper.DecodePassword(strparts.GetStringValue(3), ref sPassword);
                                                    entity.entityoracle.Password = PelvatraCommon.Utilities.EncryptOrDecryptPassword(entity.entityoracle.Logon, sPassword, true);
                                                }

                                                if (strparts.GetBoolValue(0) == false)
                                                {
                                                    entity.entityoracle.service_name = strparts.GetStringValue(6);
                                                }

                                            }
                                        }
                                        break;
                                    case -69745: //INTERNET
                                        {
                                            // Only internet objects with a non-empty alias are
                                            // handled. GetATVitalURLs collects URLs from the whole
                                            // OTHERS text. The text is then cut to the part after
                                            // the "<<OT>>" marker, which the subtype parsers read;
                                            // without the marker, the whole text is used.
                                            if (entity is InternetObjectTable && !string.IsNullOrEmpty(entity.alias))
                                            {
                                                var svr = entity as InternetObjectTable;

                                                List<string> lstURLs = new List<string>();

                                                if (!string.IsNullOrEmpty(sOthers1))
                                                {
                                                    GetATVitalURLs(sOthers1, ref lstURLs);
                                                    int n = sOthers1.IndexOf("<<OT>>");
                                                    if (n >= 0)
                                                        sOthers1 = sOthers1.Substring(n + "<<OT>>".Length);
                                                }

                                                switch (svr.type)
                                                {
                                                    // For subtype 0, the alias read from the node table
                                                    // is moved to internal_name and alias is cleared.
                                                    // Proxy settings (server, user, and encoded password
                                                    // at fields 1 to 3) are read only when field 0 reads
                                                    // as true.
                                                    case 0: //URL
                                                        {
                                                            svr.internal_name = entity.alias;
                                                            svr.alias = null;

                                                            if (!string.IsNullOrEmpty(sOthers1))
                                                            {
                                                                string[] asExtra = Array.ConvertAll(sOthers1.Split(new char[] { '\t' }), p => p.Trim()).ToArray();

                                                                if ((asExtra.GetBoolValue(0) ?? false) == true)
                                                                {
                                                                    svr.UrlProxyServer = asExtra.GetStringValue(1);
                                                                    svr.UrlProxyUser = asExtra.GetStringValue(2);
                                                                    if (!string.IsNullOrEmpty(svr.UrlProxyUser))
                                                                    {
                                                                        string sPassword = string.Empty;
                                                                        CoreHelper.DecodePassword(asExtra.GetStringValue(3), ref sPassword);
                                                                        svr.UrlProxyPassword = PelvatraCommon.Utilities.EncryptOrDecryptPassword(svr.UrlProxyUser, sPassword, true);
                                                                    }
                                                                }
                                                            }

                                                            // All stored URL rows are marked Deleted, and the
                                                            // collected URLs are added with ranks counting from
                                                            // 1 in collection order; for example, three URLs get
                                                            // ranks 1, 2 and 3. An empty collection leaves the
                                                            // entity with no URLs.
                                                            if (svr.internetobjecturlss == null)
                                                                svr.internetobjecturlss = new List<InternetObjectUrlsTable>();
                                                            else
                                                            {
                                                                foreach (var urlobject in svr.internetobjecturlss.ToList())
                                                                    dbAtlas.Entry(urlobject).State = System.Data.Entity.EntityState.Deleted;
                                                            }

                                                            int nRank = 0;
                                                            foreach (string url1 in lstURLs)
                                                            {
                                                                var urlobject = new InternetObjectUrlsTable()
                                                                {
                                                                    uuid = Guid.NewGuid(),
                                                                    mother_uuid = svr.uuid,
                                                                    url = url1,
                                                                    rank = ++nRank
                                                                };

                                                                svr.internetobjecturlss.Add(urlobject);
                                                            }
                                                        }
                                                        break;
                                                    // For subtype 1, a non-empty field 0 becomes the
                                                    // alternative address and sets Service to "SMTP".
                                                    // Field 10 reading true sets SSLMode to "Automatic";
                                                    // otherwise SSLMode is left as stored. Empty OTHERS
                                                    // leaves everything unchanged through the early
                                                    // break.
                                                    case 1: //SMTP
                                                        {
                                                            if (string.IsNullOrEmpty(sOthers1))
                                                                break;

                                                            string[] asExtra = Array.ConvertAll(sOthers1.Split(new char[] { '\t' }), p => p.Trim()).ToArray();

                                                            string sLHOST = asExtra.GetStringValue(0);
                                                            if (!string.IsNullOrEmpty(sLHOST))
                                                            {
                                                                svr.alternative_ipaddress = sLHOST;
                                                                svr.Service = "SMTP";
                                                            }

                                                            if ((asExtra.GetBoolValue(10) ?? false) == true)
                                                                svr.SSLMode = "Automatic";
                                                        }
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                        }
                                        break;
                                    case -5070: //SNMP
                                        {
                                            // Defaults before parsing: protocol 0, meaning no
                                            // SNMP; community "public"; authentication and
                                            // encryption choices 1. Values found in OTHERS or in
                                            // the configuration block overwrite these defaults.
                                            int enumSnmpProtocol = 0;
                                            string csSnmpUserName = string.Empty;
                                            string sEncryptPassword = string.Empty;
                                            string sAuthPassword = string.Empty;
                                            int nAuthProtocol = 1;
                                            int nEncryptAlgorithm = 1;
                                            string csCommunity = "public";
                                            bool bSupportRFC2233 = false;
                                            bool bNotUseDot1dBaseBridgePort = false;

                                            if (!string.IsNullOrEmpty(sOthers1))
                                            {
                                                // Only the text before the first character 1 is
                                                // parsed; anything after it is dropped.
                                                int n = sOthers1.IndexOf('\x01');
                                                if (n >= 0)
                                                    sOthers1 = sOthers1.Substring(0, n);

                                                string[] asExtra = Array.ConvertAll(sOthers1.Split(new char[] { '\t' }), p => p.Trim()).ToArray();

                                                // Protocol fields are read only when there are at
                                                // least eleven fields. Protocol 3 reads the user at
                                                // 2, the encoded passwords at 3 and 4, and the
                                                // choices at 6 and 7, which become 0 when absent.
                                                // Any other protocol reads the community at 1.
                                                // Fields 13 and 15 give the bridge-port and RFC2233
                                                // flags.
                                                if (asExtra.Length >= 11)
                                                {
                                                    enumSnmpProtocol = asExtra.GetIntValue(0) ?? 0;
                                                    if (enumSnmpProtocol == 3)
                                                    {
                                                        csSnmpUserName = asExtra.GetStringValue(2);
                                                        CoreHelper.DecodePassword(asExtra.GetStringValue(3), ref sEncryptPassword);
                                                        CoreHelper.DecodePassword(asExtra.GetStringValue(4), ref sAuthPassword);
                                                        nAuthProtocol = asExtra.GetIntValue(6) ?? 0;
                                                        nEncryptAlgorithm = asExtra.GetIntValue(7) ?? 0;
                                                    }
                                                    else
                                                        csCommunity = asExtra.GetStringValue(1);

                                                    bNotUseDot1dBaseBridgePort = asExtra.GetIntValue(13) > 0;
                                                    bSupportRFC2233 = asExtra.GetIntValue(15) > 0;
                                                    bDefaultSNMP = enumSnmpProtocol == 0;
                                                }

                                                // Console and backup settings need an IpDeviceTable,
                                                // at least 37 fields and a non-zero field 16. Both
                                                // child rows are created with the entity's uuid when
                                                // missing.
                                                if (entity is IpDeviceTable && asExtra.Length >= 37)
                                                {
                                                    var device = entity as IpDeviceTable;
                                                    if ((asExtra.GetIntValue(16) ?? 0) != 0)
                                                    {
                                                        if (device.ipdeviceconsole == null)
                                                            device.ipdeviceconsole = new IpDeviceConsoleTable() { uuid = entity.uuid };
                                                        if (device.ipdevicebackup == null)
                                                            device.ipdevicebackup = new IpDeviceBackupTable() { uuid = entity.uuid };

                                                        int? nConsoleOption = asExtra.GetIntValue(16);
                                                        // Field 16 equal to 3 reads only the SCP settings at
                                                        // fields 43 to 46 and leaves console settings as
                                                        // stored. Other non-zero values read console
                                                        // settings. Field 16 equal to 2 gives CommOption 1,
                                                        // and any other value gives 0. Field 17 equal to 2
                                                        // then overrides CommOption to 2 and sets
                                                        // LogonOption 0.
                                                        if (nConsoleOption == 3)
                                                        {
                                                            device.ipdevicebackup.SCPSourcePath = asExtra.GetStringValue(43);
                                                            device.ipdevicebackup.SCPDestinationPath = asExtra.GetStringValue(44);
                                                            device.ipdevicebackup.SCPAppendDateTimeSufix = asExtra.GetIntValue(45) > 0;
                                                            device.ipdevicebackup.SCPTestChange = asExtra.GetIntValue(46) > 0;
                                                        }
                                                        else
                                                        {
                                                            device.ipdeviceconsole.CommOption = nConsoleOption == 2 ? 1 : 0;
                                                            switch (asExtra.GetIntValue(17))
                                                            {
                                                                case 1:
                                                                    device.ipdeviceconsole.LogonOption = 1;
                                                                    break;
                                                                case 2:
                                                                    device.ipdeviceconsole.LogonOption = 0;
                                                                    device.ipdeviceconsole.CommOption = 2;
                                                                    break;
                                                                default:
                                                                    device.ipdeviceconsole.LogonOption = 0;
                                                                    break;
                                                            }

                                                            // device and entity are the same object, so the
                                                            // device logon is also the key used for the console
                                                            // and elevate passwords. SSHTimeout defaults to 30
                                                            // when field 21 is absent.
                                                            device.Logon = asExtra.GetStringValue(18);
                                                            if (!string.IsNullOrEmpty(device.Logon))
                                                            {
                                                                string sPassword = string.Empty;
                                                                CoreHelper.DecodePassword(asExtra.GetStringValue(19), ref sPassword);
                                                                entity.Password = PelvatraCommon.Utilities.EncryptOrDecryptPassword(entity.Logon, sPassword, true);
                                                            }

                                                            device.ipdeviceconsole.Port = asExtra.GetIntValue(20);
                                                            device.ipdeviceconsole.SSHTimeout = asExtra.GetIntValue(21) ?? 30;
                                                            device.ipdevicebackup.CommOption = 1;
                                                            device.ipdeviceconsole.TerminalCommand = asExtra.GetStringValue(33);
                                                            device.ipdeviceconsole.PasswordPrompt = asExtra.GetStringValue(34);

                                                            string sElevatePassword = string.Empty;
                                                            CoreHelper.DecodePassword(asExtra.GetStringValue(36), ref sElevatePassword);
                                                            device.ipdeviceconsole.ElevatePassword = PelvatraCommon.Utilities.EncryptOrDecryptPassword(entity.Logon, sElevatePassword, true);
                                                            device.ipdeviceconsole.ElevateCommand = asExtra.GetStringValue(47);
                                                            device.ipdeviceconsole.RequireDismissBanner = asExtra.GetIntValue(48) > 0;
                                                        }

                                                        // These backup fields are read for every non-zero
                                                        // console option, SCP included.
                                                        device.ipdevicebackup.BackupCommand_1 = asExtra.GetStringValue(22);
                                                        device.ipdevicebackup.IgnoreLines_1 = asExtra.GetIntValue(23) ?? 0;
                                                        device.ipdevicebackup.KeepLastVersions = asExtra.GetIntValue(24);
                                                        device.ipdevicebackup.Validator_1 = asExtra.GetStringValue(25);
                                                        device.ipdevicebackup.BackupCommand_2 = asExtra.GetStringValue(26);
                                                        device.ipdevicebackup.IgnoreLines_2 = asExtra.GetIntValue(27) ?? 0;
                                                        device.ipdevicebackup.Validator_2 = asExtra.GetStringValue(28);
                                                        device.ipdevicebackup.BackupCommand_3 = asExtra.GetStringValue(29);
                                                        device.ipdevicebackup.IgnoreLines_3 = asExtra.GetIntValue(30) ?? 0;
                                                        device.ipdevicebackup.Validator_3 = asExtra.GetStringValue(31);
                                                        device.ipdeviceconsole.RequireElevate = asExtra.GetIntValue(32) > 0;

                                                        // Ignore patterns arrive separated by character 2
                                                        // and are stored comma-joined after trimming; for
                                                        // example, "^#\x02 end" becomes "^#,end".
                                                        string sPattern = asExtra.GetStringValue(37);
                                                        if (!string.IsNullOrEmpty(sPattern))
                                                            device.ipdevicebackup.IgnoreLinePattern_1 = string.Join(",", Array.ConvertAll(sPattern.Split(new char[] { '\x02' }), p => p.Trim()));

                                                        sPattern = asExtra.GetStringValue(38);
                                                        if (!string.IsNullOrEmpty(sPattern))
                                                            device.ipdevicebackup.IgnoreLinePattern_2 = string.Join(",", Array.ConvertAll(sPattern.Split(new char[] { '\x02' }), p => p.Trim()));

                                                        sPattern = asExtra.GetStringValue(39);
                                                        if (!string.IsNullOrEmpty(sPattern))
                                                            device.ipdevicebackup.IgnoreLinePattern_3 = string.Join(",", Array.ConvertAll(sPattern.Split(new char[] { '\x02' }), p => p.Trim()));

                                                        device.ipdevicebackup.SkipBeforeValidator_1 = asExtra.GetIntValue(40) > 0;
                                                        device.ipdevicebackup.SkipBeforeValidator_2 = asExtra.GetIntValue(41) > 0;
                                                        device.ipdevicebackup.SkipBeforeValidator_3 = asExtra.GetIntValue(42) > 0;
                                                    }
                                                }
                                            }

                                            // The configuration block is read only when OTHERS
                                            // gave no protocol. Its protocol value is stored
                                            // zero-based, hence the +1: 0 gives version 1, 1 gives
                                            // 2 and 2 gives 3. With XmlResolver set to null,
                                            // loading does not fetch external resources. If
                                            // loading throws before the protocol is read, the
                                            // protocol stays 0 and the block is ignored.
                                            bool bSnmpFromConfig = false;
                                            if (bDefaultSNMP && !string.IsNullOrEmpty(sOtherConfig))
                                            {
                                                try
                                                {
                                                    XmlDocument d = new XmlDocument();
                                                    d.XmlResolver = null;
                                                    d.LoadXml(sOtherConfig);
                                                    var xml = d.SelectSingleNode(string.Concat("/", tagName));

                                                    enumSnmpProtocol = (xml.GetIntValue("protocol") ?? 0) + 1;
                                                    if (enumSnmpProtocol == 3)
                                                    {
                                                        csSnmpUserName = xml.GetStringValue("user");
                                                        CoreHelper.DecodePassword(xml.GetStringValue("encpswd"), ref sEncryptPassword);
                                                        CoreHelper.DecodePassword(xml.GetStringValue("authpswd"), ref sAuthPassword);
                                                        nAuthProtocol = xml.GetIntValue("authproto") ?? 1;
                                                        nEncryptAlgorithm = xml.GetIntValue("encalgor") ?? 1;
                                                    }
                                                    else
                                                        csCommunity = xml.GetStringValue("community");
                                                }
                                                catch
                                                {

                                                }
                                                bSnmpFromConfig = enumSnmpProtocol != 0;
                                            }

                                            // When the block supplies a protocol, no credential is
                                            // looked up or created. The snmp row is kept with
                                            // Hosting cleared, and break leaves the magic switch.
                                            if (bSnmpFromConfig)
                                            {
                                                if (entity.entitysnmp == null)
                                                    entity.entitysnmp = new EntitySnmpTable() { uuid = entity.uuid };

                                                entity.entitysnmp.Hosting = null;
                                                entity.entitysnmp.SysObjectId = (rs.dictCol2Val.GetStringValue("SYSOBJECTID"));
                                                entity.entitysnmp.bSupportRFC2233 = bSupportRFC2233;
                                                entity.entitysnmp.bNotUseDOT1DBASEBRIDGEPORT = bNotUseDot1dBaseBridgePort;
                                                break;
                                            }

                                            // A protocol that is still 0 means no SNMP data was
                                            // found, and the entity's snmp row is left as stored.
                                            if (enumSnmpProtocol == 0)
                                                break;

                                            // Credentials created earlier in this run
                                            // (g_PendingCredentials) are searched before stored
                                            // ones, so nodes that share settings reuse one
                                            // credential. Version 3 matches on user name and other
                                            // versions on community; in both cases the version
                                            // number must also match.
                                            List<string> lstCredNames = dbAtlas.omegacredentials.Select(m => m.name).ToList();
                                            lstCredNames.AddRange(g_PendingCredentials.Select(m => m.name));

                                            var snmpCred = g_PendingCredentials.OfType<OmegaCredentialSnmpTable>().Where(m => m.version == enumSnmpProtocol && (enumSnmpProtocol == 3 && m.SnmpUser == csSnmpUserName || enumSnmpProtocol != 3 && m.Community == csCommunity)).FirstOrDefault();
                                            if (snmpCred == null)
                                                snmpCred = dbAtlas.omegacredentials.OfType<OmegaCredentialSnmpTable>().Where(m => m.version == enumSnmpProtocol && (enumSnmpProtocol == 3 && m.SnmpUser == csSnmpUserName || enumSnmpProtocol != 3 && m.Community == csCommunity)).FirstOrDefault();

                                            string credName;
                                            if (snmpCred != null)
                                                credName = snmpCred.name;
                                            else if (enumSnmpProtocol == 3)
                                            {
                                                // New credential names are built from the settings:
                                                // version 3 with user "monitor" gives
                                                // "&CRED_SNMP_V3_MONITOR". GetUniqueCredName
                                                // receives this name together with every stored and
                                                // pending name. The authentication and encryption
                                                // passwords are each passed with the user to
                                                // EncryptOrDecryptPassword.
                                                credName = string.Concat("&CRED_SNMP_V3_", csSnmpUserName?.ToUpper());
                                                lstCredNames.AddRange(g_PendingCredentials.Select(m => m.name));
                                                credName = PelvatraAtlasExtensions.GetUniqueCredName(credName, lstCredNames);

                                                snmpCred = new OmegaCredentialSnmpTable()
                                                {
                                                    uuid = Guid.NewGuid(),
                                                    name = credName,
                                                    version = enumSnmpProtocol,
                                                    SnmpUser = csSnmpUserName,
                                                    AuthenticationProtocol = nAuthProtocol,
                                                    SnmpAuthPassword = PelvatraCommon.Utilities.EncryptOrDecryptPassword(csSnmpUserName, sAuthPassword, true),
                                                    EncryptionAlgorithm = nEncryptAlgorithm,
                                                    SnmpEncryptPassword = PelvatraCommon.Utilities.EncryptOrDecryptPassword(csSnmpUserName, sEncryptPassword, true)
                                                };
                                                // The header is initialised and the checksum
                                                // computed after all fields are set. The credential
                                                // is added to the context, so it is saved with this
                                                // node, and to g_PendingCredentials for later
                                                // lookups in this run.
                                                snmpCred.record_header.Initialize(true);
                                                snmpCred.record_header.md5_checksum = snmpCred.calculateCheckSum();
                                                dbAtlas.omegacredentials.Add(snmpCred);
                                                log.InfoFormat("*** Created *** Credential: {0}", credName);
                                                g_PendingCredentials.Add(snmpCred);
                                            }
                                            else
                                            {
                                                // Versions other than 3 use "V2C" for version 2 and
                                                // "V1" otherwise, followed by the upper-cased
                                                // community: version 2 with "public" gives
                                                // "&CRED_SNMP_V2C_PUBLIC".
                                                credName = string.Concat("&CRED_SNMP_", enumSnmpProtocol == 2 ? "V2C" : "V1", "_", csCommunity?.ToUpper()) ?? "PUBLIC";
                                                lstCredNames.AddRange(g_PendingCredentials.Select(m => m.name));
                                                credName = PelvatraAtlasExtensions.GetUniqueCredName(credName, lstCredNames);

                                                snmpCred = new OmegaCredentialSnmpTable()
                                                {
                                                    uuid = Guid.NewGuid(),
                                                    name = credName,
                                                    version = enumSnmpProtocol,
                                                    Community = csCommunity
                                                };
                                                snmpCred.record_header.Initialize(true);
                                                snmpCred.record_header.md5_checksum = snmpCred.calculateCheckSum();
                                                dbAtlas.omegacredentials.Add(snmpCred);
                                                log.InfoFormat("*** Created *** Credential: {0}", credName);
                                                g_PendingCredentials.Add(snmpCred);
                                            }

                                            // The entity links to the credential by name through
                                            // Hosting, whether the credential was found or just
                                            // created.
                                            if (entity.entitysnmp == null)
                                                entity.entitysnmp = new EntitySnmpTable() { uuid = entity.uuid };

                                            entity.entitysnmp.Hosting = credName;
                                            entity.entitysnmp.SysObjectId = (rs.dictCol2Val.GetStringValue("SYSOBJECTID"));
                                            entity.entitysnmp.bSupportRFC2233 = bSupportRFC2233;
                                            entity.entitysnmp.bNotUseDOT1DBASEBRIDGEPORT = bNotUseDot1dBaseBridgePort;
                                        }
                                        break;
                                    case -6004: //SQL
                                        {
                                            string sInstance = null;
                                            string sDatabase = null;
                                            string sSqlLogon = null;
                                            string sSqlPassword = null;

                                            // Fields: 0 is the instance and 1 the database. The
                                            // SQL logon and encoded password at 3 and 4 are read
                                            // only when field 2 reads as false; a missing field 2
                                            // counts as true.
                                            if (!string.IsNullOrEmpty(sOthers1))
                                            {
                                                string[] asExtra = Array.ConvertAll(sOthers1.Split(new char[] { '\t' }), p => p.Trim()).ToArray();

                                                sInstance = asExtra.GetStringValue(0);
                                                sDatabase = asExtra.GetStringValue(1);
                                                if ((asExtra.GetBoolValue(2) ?? true) == false)
                                                {
                                                    sSqlLogon = asExtra.GetStringValue(3);
                                                    if (!string.IsNullOrEmpty(sSqlLogon))
                                                    {
                                                        string sPassword = string.Empty;
                                                        CoreHelper.DecodePassword(asExtra.GetStringValue(4), ref sPassword);
                                                        sSqlPassword = PelvatraCommon.Utilities.EncryptOrDecryptPassword(sSqlLogon, sPassword, true);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Without OTHERS, the instance comes from the node
                                                // name after the first backslash, and the database
                                                // is "master". Example: "DBHOST\SALES" gives
                                                // instance "SALES".
                                                int n = name.IndexOf("\\");
                                                if (n >= 0)
                                                    sInstance = name.Substring(n + 1);
                                                sDatabase = "master";
                                            }

                                            // The entitysql row is created or updated only when an
                                            // instance or database is known. Its logon and
                                            // password are overwritten, with null when they were
                                            // not read.
                                            if (!string.IsNullOrEmpty(sInstance) || !string.IsNullOrEmpty(sDatabase))
                                            {
                                                if (entity.entitysql == null)
                                                    entity.entitysql = new EntitySQLTable() { uuid = entity.uuid };

                                                entity.entitysql.instance = sInstance;
                                                entity.entitysql.database = sDatabase;
                                                entity.entitysql.Logon = sSqlLogon;
                                                entity.entitysql.Password = sSqlPassword;
                                            }

                                            // For Windows servers, the part of the name before the
                                            // backslash becomes NETBIOS, for example "DBHOST".
                                            // This runs before the generic NETBIOS step, which
                                            // fills only an empty value, so this value wins over
                                            // NETBIOS_NAME.
                                            int nSlash = name.IndexOf("\\");
                                            if (nSlash >= 0 && entity is WindowServerTable)
                                                (entity as WindowServerTable).NETBIOS = name.Substring(0, nSlash);
                                        }
                                        break;
                                    case -5050: //VMWARE
                                        {
                                            bool bUseNodeSettings = false;
                                            string vCenter = string.Empty;
                                            string logon = null;
                                            string sVimPassword = null;
                                            string sInternalName = null;
                                            string sVMObjectId = null;
                                            int nPort = 443;

                                            if (!string.IsNullOrEmpty(sOthers1))
                                            {
                                                string[] asExtra = Array.ConvertAll(sOthers1.Split(new char[] { '\t' }), p => p.Trim()).ToArray();

                                                // Node settings need at least ten fields: 1 is the
                                                // use-node-settings flag, 2 the host, 3 the logon, 4
                                                // the encoded password, 5 the internal name, 6 the
                                                // object id and 7 the port, which becomes 443 when
                                                // absent.
                                                if (asExtra.Length >= 10)
                                                {
                                                    bUseNodeSettings = asExtra.GetIntValue(1) > 0;
                                                    vCenter = asExtra.GetStringValue(2);
                                                    logon = asExtra.GetStringValue(3);
                                                    if (!string.IsNullOrEmpty(logon))
                                                    {
                                                        string sPassword = string.Empty;
                                                        CoreHelper.DecodePassword(asExtra.GetStringValue(4), ref sPassword);
                                                        sVimPassword = PelvatraCommon.Utilities.EncryptOrDecryptPassword(logon, sPassword, true);
                                                    }
                                                    sInternalName = asExtra.GetStringValue(5);
                                                    sVMObjectId = asExtra.GetStringValue(6);
                                                    nPort = asExtra.GetIntValue(7) ?? 443;
                                                }
                                            }

                                            // The configuration block is read only when field 1
                                            // did not ask for node settings. A non-empty host in
                                            // the block takes over: HostingEnv is set to 1 and
                                            // Hosting is cleared, no credential is created, and
                                            // break leaves the switch.
                                            bool bHostFromConfig = false;
                                            if (!bUseNodeSettings && !string.IsNullOrEmpty(sOtherConfig))
                                            {
                                                try
                                                {
                                                    XmlDocument d = new XmlDocument();
                                                    d.XmlResolver = null;
                                                    d.LoadXml(sOtherConfig);
                                                    var xml = d.SelectSingleNode(string.Concat("/", tagName));

                                                    vCenter = xml.GetStringValue("host");
                                                    logon = xml.GetStringValue("logon");
                                                    if (!string.IsNullOrEmpty(logon))
                                                    {
                                                        string sPassword = string.Empty;
                                                        CoreHelper.DecodePassword(xml.GetStringValue("password"), ref sPassword);
                                                        sVimPassword = PelvatraCommon.Utilities.EncryptOrDecryptPassword(logon, sPassword, true);
                                                    }
                                                    nPort = xml.GetIntValue("port") ?? 443;
                                                    bHostFromConfig = !string.IsNullOrEmpty(vCenter);
                                                }
                                                catch
                                                {

                                                }
                                            }

                                            if (bHostFromConfig)
                                            {
                                                entity.HostingEnv = 1;
                                                entity.Hosting = null;
                                                entity.internal_name = sInternalName;
                                                entity.VMObjectId = sVMObjectId;
                                                break;
                                            }

                                            // Without a host from either source, the entity's
                                            // hosting fields are left as stored.
                                            if (string.IsNullOrEmpty(vCenter))
                                                break;

                                            List<string> lstCredNames = dbAtlas.omegacredentials.Select(m => m.name).ToList();
                                            lstCredNames.AddRange(g_PendingCredentials.Select(m => m.name));

                                            // Credentials are matched on host and logon, with
                                            // pending ones searched first.
                                            var vimCred = g_PendingCredentials.OfType<OmegaCredentialVMwareTable>().Where(m => m.VCenter == vCenter && m.logon == logon).FirstOrDefault();
                                            if (vimCred == null)
                                                vimCred = dbAtlas.omegacredentials.OfType<OmegaCredentialVMwareTable>().Where(m => m.VCenter == vCenter && m.logon == logon).FirstOrDefault();

                                            string credName;
                                            if (vimCred != null)
                                                credName = vimCred.name;
                                            else
                                            {
                                                // Example: host "vc01.corp local" gives
                                                // "&CRED_VIM_VC01~CORP_LOCAL" before
                                                // GetUniqueCredName. A port of 0 or less is stored
                                                // as 443.
                                                credName = string.Concat("&CRED_VIM_", vCenter.ToUpper().Replace(' ', '_').Replace('.', '~'));
                                                lstCredNames.AddRange(g_PendingCredentials.Select(m => m.name));
                                                credName = PelvatraAtlasExtensions.GetUniqueCredName(credName, lstCredNames);

                                                vimCred = new OmegaCredentialVMwareTable()
                                                {
                                                    uuid = Guid.NewGuid(),
                                                    name = credName,
                                                    logon = logon,
                                                    password = sVimPassword,
                                                    port = nPort > 0 ? nPort : 443,
                                                    VCenter = vCenter
                                                };
                                                vimCred.record_header.Initialize(true);
                                                vimCred.record_header.md5_checksum = vimCred.calculateCheckSum();
                                                dbAtlas.omegacredentials.Add(vimCred);
                                                log.InfoFormat("*** Created *** Credential: {0}", credName);
                                                g_PendingCredentials.Add(vimCred);
                                            }

                                            entity.HostingEnv = 1;
                                            entity.Hosting = credName;
                                            entity.internal_name = sInternalName;
                                            entity.VMObjectId = sVMObjectId;
                                        }
                                        break;
                                    case -5040: //EXCHANGE
                                        {
                                            // Fields: 0 is the version (0 when absent), 15 the
                                            // connection URI and 17 the cluster nodes. The row is
                                            // created or updated only when OTHERS is non-empty.
                                            if (!string.IsNullOrEmpty(sOthers1))
                                            {
                                                string[] asExtra = Array.ConvertAll(sOthers1.Split(new char[] { '\t' }), p => p.Trim()).ToArray();

                                                if (entity.entityexchange == null)
                                                    entity.entityexchange = new EntityExchangeTable() { uuid = entity.uuid };

                                                entity.entityexchange.version = asExtra.GetIntValue(0) ?? 0;
                                                entity.entityexchange.connection_uri = asExtra.GetStringValue(15);
                                                entity.entityexchange.exchange_cluster_nodes = asExtra.GetStringValue(17);
                                            }
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }

                            // FQDN and serial number are copied for every node type. The chain
                            // below then fills the fields specific to the entity's class.
                            entity.FQDN = (rs.dictCol2Val.GetStringValue("FQDN"));
                            entity.serial_number = (rs.dictCol2Val.GetStringValue("SERIAL_NUMBER"));

                            if (entity is WindowServerTable)
                            {
                                var svr = entity as WindowServerTable;

                                // NETBIOS_NAME fills only an empty NETBIOS, so a value already
                                // stored, or one set by the -6004 branch, is kept.
                                if (string.IsNullOrEmpty(svr.NETBIOS))
                                    svr.NETBIOS = rs.dictCol2Val.GetStringValue("NETBIOS_NAME");

                                string sModelType = rs.dictCol2Val.GetStringValue("MODEL");
                                // MODEL may hold the OS and an architecture marker separated by
                                // character 1. One part sets OS to the whole value. Two parts set
                                // OS to the first part and b64Bit to whether the second is exactly
                                // "(x64)". Three or more parts, or a missing MODEL, leave both as
                                // stored.
                                string[] asOS = sModelType?.Split(new char[] { '\x01' });

                                if (asOS?.Length == 1)
                                    svr.OS = sModelType;
                                else if (asOS?.Length == 2)
                                {
                                    svr.OS = asOS.GetStringValue(0);
                                    svr.b64Bit = asOS.GetStringValue(1) == "(x64)";
                                }

                                svr.OU = rs.dictCol2Val.GetStringValue("OU");
                            }
                            else if (entity is UnixServerTable) 
                            {
                                var svr = entity as UnixServerTable;

                                try
                                {
                                    // A COMM_OPT entry that is present but not recognised falls to
                                    // the default and sets CommOption 1, while an absent entry
                                    // throws and leaves CommOption as stored. Each later field has
                                    // its own try, so one missing or unparsable entry does not
                                    // stop the rest.
                                    switch (dictMiscLicensed["COMM_OPT"]?.ToUpper())
                                    {
                                        case "TELNET":
                                            svr.CommOption = 0;
                                            break;
                                        case "SHELL AGENT":
                                            svr.CommOption = 2;
                                            break;
                                        case "SECURE AGENT":
                                            svr.CommOption = 3;
                                            break;
                                        case "UNIX RE":
                                            svr.CommOption = 4;
                                            break;
                                        default: //SSH
                                            svr.CommOption = 1;
                                            break;
                                    }
                                }
                                catch { }

                                try { svr.Port = int.Parse(dictMiscLicensed["PORT"]); } catch { }

                                try
                                {
                                    // An unrecognised PLINK_LOGON leaves LogonOption as stored.
                                    // PLINK sets bUsePLink, which no other value clears.
                                    switch (dictMiscLicensed["PLINK_LOGON"]?.ToUpper())
                                    {
                                        case "PASSWORD":
                                            svr.LogonOption = 0;
                                            break;
                                        case "KB":
                                            svr.LogonOption = 1;
                                            break;
                                        case "PPK":
                                            svr.LogonOption = 2;
                                            break;
                                        case "PLINK":
                                            svr.LogonOption = 0;
                                            svr.bUsePLink = true;
                                            break;
                                    }
                                }
                                catch { }

                                try { svr.PPK = dictMiscLicensed["PLINK_PPK"]; } catch { }
                                try { svr.PlinkOtherParameters = dictMiscLicensed["PLINK_OTHER_PARAMS"]; } catch { }
                                try { svr.LogonPrompt = dictMiscLicensed["LOGON_PROMPT"]; } catch { }
                                try { svr.PasswordPrompt = dictMiscLicensed["PSWD_PROMPT"]; } catch { }
                                try { svr.ShellPrompt = dictMiscLicensed["SHELL_PROMPT"]; } catch { }
                                try { svr.TerminalType = dictMiscLicensed["TERM_TYPE"]; } catch { }
                                try { svr.DirCommand = dictMiscLicensed["DIR_COMMAND"]; } catch { }
                                try { svr.DirColumn = int.Parse(dictMiscLicensed["DIR_COLUMN"]); } catch { }
                                try { svr.ExtraAfterPassword = dictMiscLicensed["EXTRA_AFTER_PSWD"]; } catch { }
                                try { svr.InititalScript = dictMiscLicensed["INIT_SCRIPT"]; } catch { }
                                try { svr.SSHTimeout = int.Parse(dictMiscLicensed["SSH_TIMEOUT"]); } catch { }
                                try { svr.RelayHosts = dictMiscLicensed["RELAY_HOSTS"]; } catch { }
                                // Any non-zero RELAY_HOSTS_METHOD sets bUseRelaySequential; a
                                // non-numeric value leaves it as stored.
                                try { svr.bUseRelaySequential = int.Parse(dictMiscLicensed["RELAY_HOSTS_METHOD"]) != 0; } catch { }
                            }
                            else if (entity is IpDeviceTable)
                            {
                                var svr = entity as IpDeviceTable;

                                // Vendor, make and model come from the node table, not the
                                // licensed row. MODEL is stored whole here, unlike the Windows
                                // split.
                                svr.vendor = (rs.dictCol2Val.GetStringValue("VENDOR"));
                                svr.make = (rs.dictCol2Val.GetStringValue("MAKE"));
                                svr.model = (rs.dictCol2Val.GetStringValue("MODEL"));
                            }
                            else if (entity is AS400ServerTable)
                            {
                                var svr = entity as AS400ServerTable;

                                try { svr.Port = int.Parse(dictMiscLicensed["PORT"]); } catch { }
                                // bUseUTC is true only for a positive UTC value.
                                try { svr.bUseUTC = int.Parse(dictMiscLicensed["UTC"]) > 0; } catch { }
                            }
                            else if (entity is WindowClusterTable)
                            {
                                var cls = entity as WindowClusterTable;

                                // Clusters take NODE_DOMAIN, already copied into domain, as their
                                // cluster name.
                                cls.cluster = rs.dictCol2Val.GetStringValue("NODE_DOMAIN");
                            }
                            else if (entity is PrinterQueueTable)
                            {
                            }
                            else if (entity is GenericObjectTable)
                            {
                            }
                            else if (entity is InternetObjectTable)
                            {
                            }
                            else if (entity is VMwareObjectTable)
                            {
                                var entname = entity as VMwareObjectTable;
                                // Only VMwareObjectTable subtype 0 reads SSH settings from the
                                // EXTRA pairs, using the same PLINK_LOGON mapping as Unix servers.
                                if (entname.type == 0)
                                {
                                    try { entname.SSHPort = int.Parse(dictMiscLicensed["PORT"]); } catch { }
                                    try
                                    {
                                        switch (dictMiscLicensed["PLINK_LOGON"]?.ToUpper())
                                        {
                                            case "PASSWORD":
                                                entname.LogonOption = 0;
                                                break;
                                            case "KB":
                                                entname.LogonOption = 1;
                                                break;
                                            case "PPK":
                                                entname.LogonOption = 2;
                                                break;
                                            case "PLINK":
                                                entname.LogonOption = 0;
                                                entname.bUsePLink = true;
                                                break;
                                        }
                                    }
                                    catch { }

                                    try { entname.PPK = dictMiscLicensed["PLINK_PPK"]; } catch { }
                                    try { entname.PlinkOtherParameters = dictMiscLicensed["PLINK_OTHER_PARAMS"]; } catch { }
                                    try { entname.SSHTimeout = int.Parse(dictMiscLicensed["SSH_TIMEOUT"]); } catch {  }
                                }
                            }
                            else if (entity is XenServerTable)
                            {
                            }
                            else
                            {
                                // A class outside this chain is counted as skipped, before
                                // UpdateEntityType and before saving.
                                ++summary.skipped;
                                log.InfoFormat("*** WARNING *** Unexpected node type. SKIPPED - {0}", name);
                                continue;
                            }

                            // UpdateEntityType runs after every class-specific field is set.
                            entity.UpdateEntityType();
                        }

                        //Maintenance.
                        if (lic != null)
                        {
                            // Guid.ToString yields lowercase hex digits, so PUUID is lowercased
                            // before comparing; a row whose PUUID is absent never matches. This
                            // step also runs in maintenance-only mode, where it is the only change
                            // made.
                            var lstMaint = lstMaintenance.Where(m=>m.dictCol2Val.GetStringValue("PUUID")?.ToLower() == lic.uuid.ToString()).ToList();
                            ImportMaintenance(entity, lstMaint, lstAdvSchedCalendars);
                        }

                        // The header and checksum are refreshed for every kept node after all
                        // fields, maintenance included, are set, so the checksum covers the final
                        // values. Only new entities are added to the context; existing ones came
                        // from GetEntityByName on this context.
                        entity.record_header.Initialize(isNewEntity); 
                        entity.record_header.md5_checksum = entity.calculateCheckSum();
                        if (isNewEntity)
                            dbAtlas.entitys.Add(entity);

                        try
                        {
                            // In simulation nothing is saved. Added nodes are counted, but updated
                            // nodes are only logged and not counted in summary.updated. New
                            // entities and credentials stay in the context for the rest of the
                            // run.
                            if (g_option.simulate)
                            {
                                if (isNewEntity)
                                {
                                    ++summary.added;
                                    log.InfoFormat("(Simulation) ADDED - {0}", name);
                                }
                                else
                                {
                                    log.InfoFormat("(Simulation) UPDATED - {0}", name);
                                }
                            }
                            else
                            {
                                // SaveChanges writes every pending change in the context,
                                // including credentials created for this node.
                                dbAtlas.SaveChanges();

                                if (isNewEntity)
                                {
                                    ++summary.added;
                                    log.InfoFormat("ADDED - {0}", name);
                                }
                                else
                                {
                                    ++summary.updated;
                                    log.InfoFormat("UPDATED - {0}", name);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            ++summary.failed;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, e.ExceptionSimpleToString());

                            // The context is reset after a failed save. Without the reset, the
                            // failed changes would remain tracked and be submitted again by the
                            // next node's SaveChanges.
                            PelvatraDataCommon.Helper.Utilities.ResetContext(dbAtlas);
                        }

                        ++nxEntity;
                    }
            }
            catch (Exception ex)
            {
                // An exception outside the per-node save block, such as a missing NAME column,
                // stops the whole import. Nodes saved before it stay saved.
                log.ErrorFormat("*** FAILED *** Importing CMDB-X ({0})", ex.ExceptionSimpleToString());
                return -1;
            }
            finally
            {
                ReportSummary(@"CMDB-X", summary);
            }


            return nxEntity;
        }
    }
}
