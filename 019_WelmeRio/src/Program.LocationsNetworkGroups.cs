/*
 * Imports locations and network groups from XML rowsets in the work folder into database contexts.
 * Each row is matched to an existing entity by name and either added or updated. Both imports
 * follow the same loop: filter the name through TestExplicitObjects, map columns onto the entity,
 * stamp its record header and checksum, then save per row unless simulating, tallying outcomes in
 * an ImportBKUSummary that is reported in finally. The network-group import also cuts tagged XML
 * blocks out of the OTHERS column with StripXml. It passes the preferred-engine block to
 * ImportPreferEngines and uses the SNMP and VMware blocks to find or create credential rows,
 * recording each new credential in GlobalVariables.g_PendingCredentials so later generated names
 * do not collide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using System.Xml;
using System.Text.RegularExpressions;
using System.IO;

using PelvatraAtlas_DATA.Models;
using PelvatraGSO_DATA.Models;
using PelvatraOmega_DATA.Models;

using PelvatraCommon;
using PelvatraDataCommon;
using PelvatraAtlasHelper;


using PelvatraOmegaCommon;

using PelvatraOmega_DATA;
using PelvatraOmega_DAL;

using PelvatraOmegaDataCommon;

using PelvatraDbAudit;
using PelvatraGSO_DAL;
using PelvatraAtlas_DAL;
using PelvatraCAL_DAL;
using PelvatraOmegaCore;
using PelvatraGSOHelper;

using nsoftware.IPWorksZip;




namespace WelmeRio
{
    partial class Program
    {
        /// <summary>
        /// Returns the number of rows that reached the save step, counting simulated, saved and
        /// failed saves alike; excluded and skipped rows do not count. It returns -1 when an
        /// exception escapes the per-row save handling, such as a missing work file or a failure
        /// while mapping columns.
        /// </summary>
        static int ImportLocation()
        {
            Int32 complete = 0;

            // Counters for added, updated, skipped, excluded and failed rows; the finally block
            // reports them even when the import stops early.
            ImportBKUSummary mksum = new ImportBKUSummary();
            try
            {
                /// Build list of TimeZones
                List<string> listTimeZone = TimeZoneInfo.GetSystemTimeZones().Select(z => z.DisplayName).ToList();

                log.InfoFormat("Reading Locations...");
                // One context serves every row, so a failed save has to be dealt with before the
                // next row reuses it.
                using (var data = PelvatraGSO_DAL.PelvatraGSO_COPIA.GetDbContext(null))
                {
                    // Each RSCache row exposes its columns through dictCol2Val, keyed by column
                    // name.
                    List<RSCache> this_rowset = RSCache.ReadXml(
                        System.IO.Path.Combine(GlobalVariables.g_WorkFolder, "VALNEVO_AT_LOCATION.xml"));
                    foreach (RSCache rdr in this_rowset)
                    {
                        // NAME is the only key used to match a row to an existing location, and
                        // the comparison is exact.
                        string name = rdr.dictCol2Val["NAME"];

                        bool bExclude;
                        // Only a result of false drops the row outright; true and null both go on.
                        // bExclude is consulted later, and only for rows that already exist.
                        bool? bExisting = TestExplicitObjects(name, out bExclude);
                        if (bExisting == false)
                        {
                            ++mksum.excluded;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }


                        // The first location with the same name is updated in place; the context
                        // tracks it, so it needs no explicit Add.
                        OmegaLocationTable location = data.omegalocations.Where(m => m.name == name).FirstOrDefault();
                        bool bAdd = (location == null);
                        if (bAdd)
                        {
                            // New locations get a fresh Guid; the rowset's own uuid is not used
                            // for them.
                            location = new OmegaLocationTable()
                            {
                                uuid = System.Guid.NewGuid(),
                                name = name
                            };
                        }
                        else if (!GlobalVariables.g_option.overwrite && bExclude)
                        {
                            // An existing location is left untouched only when overwrite is off
                            // and TestExplicitObjects set bExclude; in every other case it is
                            // overwritten.
                            ++mksum.skipped;
                            log.InfoFormat("SKIPPED - {0} (Existing)", name);
                            continue;
                        }

                        location.description = DictEx.GetStringValue(rdr.dictCol2Val, "DESCRIPTION");
                        location.city = DictEx.GetStringValue(rdr.dictCol2Val, "CITY");
                        location.region = DictEx.GetStringValue(rdr.dictCol2Val, "REGION");
                        location.country = DictEx.GetStringValue(rdr.dictCol2Val, "COUNTRY");

                        // Both offsets are nullable ints read from the row; the branches below
                        // turn them into the prefix of a time zone display name.
                        int? iTZ_HOUR_DIFF = DictEx.GetIntValue(rdr.dictCol2Val, "TZ_HOUR_DIFF");
                        int? iTZ_MINUTE_DIFF = DictEx.GetIntValue(rdr.dictCol2Val, "TZ_MINUTE_DIFF");
                        string TZStart;
                        // Example: hour 5 and minute 30 give "(UTC+05:30)"; hour -3 and minute 0
                        // give "(UTC-03:00)", because the hour is negated for printing; 0 and 0
                        // give "(UTC)".
                        if (iTZ_HOUR_DIFF == 0 && iTZ_MINUTE_DIFF==0)
                        {
                            TZStart = "(UTC)";
                        }
                        else if (iTZ_HOUR_DIFF > 0)
                        {
                            TZStart = string.Format("(UTC+{0:D2}:{1:D2})", iTZ_HOUR_DIFF,iTZ_MINUTE_DIFF);
                        }
                        else
                        {
                            TZStart = string.Format("(UTC-{0:D2}:{1:D2})", -iTZ_HOUR_DIFF, iTZ_MINUTE_DIFF);
                        }
                        // Takes the first system display name that starts with the prefix, or null
                        // if none does. Several zones can share an offset, so the list order
                        // decides which one is kept. TZ stores a display name, not a zone Id.
                        location.TZ = listTimeZone.Where(m => m.StartsWith(TZStart)).FirstOrDefault();

                        // The header is initialised as new or updated according to bAdd. The
                        // checksum is taken only after every field is set, so any field assigned
                        // later would not be covered by it.
                        location.record_header.Initialize(bAdd, null, false);
                        location.record_header.md5_checksum = location.calculateCheckSum();

                        if (bAdd) { data.omegalocations.Add(location); }
                        try
                        {
                            // In simulation, SaveChanges is never called, yet the counters and log
                            // read as if the row had been saved.
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (bAdd)
                                {
                                    ++mksum.added;
                                    log.InfoFormat("(Simulation) ADDED - {0}", name);
                                }
                                else
                                {
                                    ++mksum.updated;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", name);
                                }
                            }
                            else
                            {
                                // Saving per row means a failure loses only that row; rows saved
                                // earlier stay committed.
                                data.SaveChanges();

                                if (bAdd)
                                {
                                    ++mksum.added;
                                    log.InfoFormat("ADDED - {0}", name);
                                }
                                else
                                {
                                    ++mksum.updated;
                                    log.InfoFormat("UPDATED - {0}", name);
                                }
                            }
                        }
                        catch (Exception e1)
                        {
                            ++mksum.failed;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name,
                                e1.ExceptionSimpleToString());
                            // Called after a failed save, before the next row, which shares this
                            // same context.
                            PelvatraDataCommon.Helper.Utilities.ResetContext(data);
                        }

                        ++complete;

                    }


                    // Returning from inside the using still runs the finally below, so the summary
                    // is always reported.
                    return complete;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("*** FAILED *** Importing Locations ({0})", e.ExceptionSimpleToString());
            }
            finally
            {
                // Report
                GlobalVariables.ReportSummary("Location", mksum);
            }

            return -1;

        }



        /// <summary>
        /// Returns the lines from a line equal to "&lt;ABBREV&gt;" through the matching
        /// "&lt;/ABBREV&gt;" line, both included, each followed by a newline. Tags are compared
        /// case-insensitively by upper-casing both sides, and each tag must be the whole line.
        /// Lines before the start tag are ignored and only the first block is taken. Example: lines
        /// "x", "&lt;abc&gt;", "&lt;mother&gt;e1&lt;/mother&gt;", "&lt;/ABC&gt;" with abbrev "abc"
        /// return the last three lines.
        /// </summary>
        static string StripXml(string others, string abbrev)
        {
            // Empty input returns before abbrev is used at all.
            if (string.IsNullOrEmpty(others)) return String.Empty;

            string xml = String.Empty;
            string[] lines =others.ParseStringByNewLine(true,false);
            string xmlstart = String.Format("<{0}>", abbrev.ToUpper());
            string xmlend = String.Format("</{0}>", abbrev.ToUpper());
            bool bRecord=false;
            foreach (string line  in lines)
            {
                if(bRecord)
                {
                    xml += line + Environment.NewLine;
                    // The end test runs after the line is appended, so the closing tag is part of
                    // the result.
                    if (line.ToUpper() == xmlend) return xml;
                    continue;
                }

                if (line.ToUpper() == xmlstart)
                {
                    xml += line + Environment.NewLine;
                    bRecord = true;
                    continue;
                }
            }
            // Reached when the start tag never appears or the block is never closed; a partial
            // block is discarded.
            return String.Empty;
        }

        /// <summary>
        /// Merges the comma lists in the node's "mother" and "preferred" values, trims and
        /// de-duplicates them, and swaps two placeholder tokens for this machine's name. It then
        /// sorts the result and appends each engine the group does not already have, with ranks
        /// continuing after the existing entries.
        /// </summary>
        static void ImportPreferEngines(NetworkGroupTable group, XmlNode node)
        {
            // A null node, for example when the root name did not match, leaves the group
            // unchanged.
            if (node == null) return;

            List<string> mothers = ((DictEx.GetStringValue(node, "mother") ?? string.Empty)
                .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                .Select(p => p.Trim()).ToList();

            List<string> prefers = ((DictEx.GetStringValue(node, "preferred")??string.Empty)
                .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                .Select(p => p.Trim()).ToList();

            // Mother engines are merged into the preferred list; their position does not matter
            // because the list is sorted before ranks are assigned.
            prefers.AddRange(mothers);

            // Distinct is case-sensitive, while the presence check against the group's existing
            // engines is not.
            prefers = prefers.Distinct().ToList();
            for (int i = 0; i < prefers.Count; ++i)
            {
                if (prefers[i] == "{Pelvatra Motor}" ||
                    prefers[i] == "{Product Main Engine}")
                {
                    prefers[i] = System.Environment.MachineName;
                }
            }

            // De-duplicates again after the swap. Example: "{Pelvatra Motor}, HOST1" on machine
            // HOST1 becomes HOST1 twice before this step, and once after it.
            prefers = prefers.Distinct().ToList();
            // Because of this sort, ranks follow alphabetical order rather than the order in the
            // source.
            prefers.Sort();
            if (prefers.Count > 0)
            {
                if (group.networkgrouppreferredengines == null)
                {
                    group.networkgrouppreferredengines = new List<NetworkGroupPreferredEngineTable>();
                }

                // Example: a group with 2 engines that gains "B" and "C" ranks them 2 and 3. rank
                // advances only when an engine is actually added.
                int rank = group.networkgrouppreferredengines.Count();

                foreach (string engine in prefers)
                {
                    // The comparison ignores case, so "host1" is not added when "HOST1" is already
                    // listed.
                    if (!group.networkgrouppreferredengines.Any(m => String.Compare(m.engine, engine, true) == 0))
                    {
                        NetworkGroupPreferredEngineTable ref_engine = new NetworkGroupPreferredEngineTable()
                        {
                            uuid = Guid.NewGuid(),
                            mother_uuid = group.uuid,
                            engine = engine,
                            rank = rank++
                        };
                        group.networkgrouppreferredengines.Add(ref_engine);
                    }
                }
            }
        }

        /// <summary>
        /// Same add-or-update loop as ImportLocation, run against the network-group context. For
        /// each row it also reads the OTHERS column for preferred engines and for SNMP and VMware
        /// credentials. Return values follow the same rules: a processed-row count, or -1 on an
        /// escaped exception.
        /// </summary>
        static int ImportNetworkGroup()
        {
            int complete = 0;
            ImportBKUSummary mksum = new ImportBKUSummary();
            try
            {
                log.InfoFormat("Reading Network Groups...");


                string PelvatraAtlas_Prefix, PelvatraCollector_Prefix, PelvatraOmega_Prefix, NGVersion;
                bool bWebDefender;
                // Only the Atlas prefix (the product's abbreviation) is used below; it names the
                // XML block holding the preferred engines.
                GlobalVariables.GetATPrefix(out PelvatraCollector_Prefix, out PelvatraOmega_Prefix, out PelvatraAtlas_Prefix, out NGVersion,
                    out bWebDefender);
                GetATAlerts();
                // Network groups and credentials share this context, so one SaveChanges commits a
                // group together with any credential created for it.
                using (var data = PelvatraAtlas_DAL.PelvatraAtlas_COPIA.GetDbContext(null))
                {
                    List<RSCache> this_rowset = RSCache.ReadXml(
                        System.IO.Path.Combine(GlobalVariables.g_WorkFolder, "VALNEVO_AT_LAN.xml"));
                    foreach (RSCache rdr in this_rowset)
                    {
                        Guid guid = rdr.uuid;
                        string name = rdr.dictCol2Val["NAME"];

                        bool bExclude;
                        bool? bExisting = TestExplicitObjects(name, out bExclude);
                        if (bExisting == false)
                        {
                            ++mksum.excluded;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }

                        // Stores the row's columns under the rowset uuid, before the skip test, so
                        // skipped rows are recorded as well; excluded rows are not.
                        g_dictNetworkGroup[guid] = rdr.dictCol2Val;

                        NetworkGroupTable testobj = data.networkgroups.Where(m => m.name == name).FirstOrDefault();
                        bool bAdd = (testobj == null);
                        if (bAdd)
                        {
                            testobj = new NetworkGroupTable()
                            {
                                uuid = System.Guid.NewGuid(),
                                name = name
                            };
                        }
                        else
                        {
                            // Existing groups are also keyed by their database uuid, so either id
                            // finds the columns; new groups are not stored under their new uuid.
                            g_dictNetworkGroup[testobj.uuid] = rdr.dictCol2Val;
                            if (!GlobalVariables.g_option.overwrite && bExclude)
                            {
                                ++mksum.skipped;
                                log.InfoFormat("SKIPPED - {0} (Existing)", name);
                                continue;
                            }
                        }

                        testobj.description = DictEx.GetStringValue(rdr.dictCol2Val, "DESCRIPTION");

                        string others = rdr.GetStringValue("OTHERS");
                        if (!string.IsNullOrEmpty(others))
                        {
                            // Each block is parsed in its own try, so a bad block is only logged
                            // at Info level and neither the other blocks nor the row's save are
                            // stopped.
                            string others_xml = StripXml(others, PelvatraAtlas_Prefix);
                            if (!string.IsNullOrEmpty(others_xml))
                            {
                                try
                                {
                                    XmlDocument xDoc = new XmlDocument();
                                    // With no resolver, external resources named in the XML are
                                    // not fetched while it loads.
                                    xDoc.XmlResolver = null;
                                    xDoc.LoadXml(others_xml);
                                    // The XPath is case-sensitive. If the document's root differs
                                    // in case from the prefix, the result is null and
                                    // ImportPreferEngines does nothing.
                                    XmlNode XMLRoot = xDoc.SelectSingleNode("/" + PelvatraAtlas_Prefix);
                                    ImportPreferEngines(testobj, XMLRoot);
                                }
                                catch (Exception e3)
                                {
                                    log.InfoFormat("*** Failed to import Preferred Engines for Network Group: {0} ({1})", name, e3.ExceptionSimpleToString());
                                }
                            }

                            others_xml = StripXml(others,"PelvatraForSnmp");
                            if (!string.IsNullOrEmpty(others_xml))
                            {
                                try
                                {
                                    XmlDocument xDoc = new XmlDocument();
                                    xDoc.XmlResolver = null;
                                    xDoc.LoadXml(others_xml);
                                    // The root must be spelled exactly "PelvatraForSNMP" here, even
                                    // though the block was found regardless of case.
                                    XmlNode XMLRoot = xDoc.SelectSingleNode("/PelvatraForSNMP");
                                    // The source protocol is zero-based: 0 becomes version 1, 1
                                    // becomes version 2 (v2c) and 2 becomes version 3. A missing
                                    // value yields version 1.
                                    int enumSnmpProtocol = (DictEx.GetIntValue(XMLRoot, "protocol") ?? 0) + 1;

                                    string csSnmpUserName=string.Empty, csSnmpAuthPassword=string.Empty;
                                    string csSnmpEncryptPassword=string.Empty;
                                    int iSnmpAuthenticationProtocol=0, iSnmpEncryptionAlgorithm=0;
                                    string csCommunity=string.Empty;

                                    // Version 3 uses the user name, both passwords and the two
                                    // algorithm codes, which default to 1. Versions 1 and 2 use
                                    // only the community string.
                                    if (enumSnmpProtocol == 3) //snmpv3
                                    {
                                        csSnmpUserName = DictEx.GetStringValue(XMLRoot, "user");
                                        CoreHelper.DecodePassword(DictEx.GetStringValue(XMLRoot, "encpswd"), ref csSnmpEncryptPassword, false);
                                        CoreHelper.DecodePassword(DictEx.GetStringValue(XMLRoot, "authpswd"), ref csSnmpAuthPassword, false);
                                        iSnmpAuthenticationProtocol = DictEx.GetIntValue(XMLRoot, "authproto") ?? 1;
                                        iSnmpEncryptionAlgorithm = DictEx.GetIntValue(XMLRoot, "encalgor") ?? 1;
                                    }
                                    else
                                    {
                                        csCommunity = DictEx.GetStringValue(XMLRoot, "community");
                                    }

                                    string credname = null;
                                    OmegaCredentialSnmpTable cred;
                                    // Looks for an existing credential of the same version,
                                    // matched by user name for version 3 and by community string
                                    // otherwise. This query reads the database only, not entities
                                    // added earlier and not yet saved.
                                    cred = data.omegacredentials.OfType<OmegaCredentialSnmpTable>()
                                        .Where(m => m.version == enumSnmpProtocol &&
                                            ((enumSnmpProtocol == 3 && m.SnmpUser == csSnmpUserName) ||
                                            (enumSnmpProtocol != 3 && m.Community == csCommunity))).FirstOrDefault();
                                    if (cred != null)
                                    {
                                        credname = cred.name;
                                    }
                                    else if (enumSnmpProtocol == 3)
                                    {
                                        // Example: user "ops" gives "&CRED_SNMP_V3_OPS" before the
                                        // uniqueness step. The taken names include pending
                                        // credentials of every kind created in this run.
                                        credname = "&CRED_SNMP_V3_" + csSnmpUserName?.ToUpper();
                                        List<string> namelist = data.omegacredentials.OfType<OmegaCredentialSnmpTable>().Select(m => m.name).ToList();
                                        namelist.AddRange(GlobalVariables.g_PendingCredentials.Select(m=>m.name));
                                        credname = credname.GetUniqueCredName(namelist);
                                        // Both passwords are stored as returned by
                                        // Utilities.EncryptOrDecryptPassword, called with the user
                                        // name and true.
                                        cred = new OmegaCredentialSnmpTable()
                                        {
                                            uuid = Guid.NewGuid(),
                                            name = credname,

                                            version = enumSnmpProtocol,
                                            SnmpUser = csSnmpUserName,
                                            AuthenticationProtocol = iSnmpAuthenticationProtocol,
                                            SnmpAuthPassword = Utilities.EncryptOrDecryptPassword(csSnmpUserName, csSnmpAuthPassword, true),
                                            EncryptionAlgorithm = iSnmpEncryptionAlgorithm,
                                            SnmpEncryptPassword = Utilities.EncryptOrDecryptPassword(csSnmpUserName, csSnmpEncryptPassword, true)
                                        };
                                        // Header and checksum are set after all fields, matching
                                        // the order used for groups.
                                        cred.record_header.Initialize(true, null, false);
                                        cred.record_header.md5_checksum= cred.calculateCheckSum();

                                        data.omegacredentials.Add(cred);
                                        log.InfoFormat("*** Created *** Credential: {0}", credname);
                                        // Listing the credential here lets later groups see its
                                        // name as taken before it is saved.
                                        GlobalVariables.g_PendingCredentials.Add(cred);

                                    }
                                    else
                                    {
                                        // Example: community "public" at version 2 gives
                                        // "&CRED_SNMP_V2C_PUBLIC"; version 1 gives
                                        // "&CRED_SNMP_V1_PUBLIC".
                                        credname = "&CRED_SNMP_" + ((enumSnmpProtocol == 2) ? "V2C" : "V1") + "_" + csCommunity?.ToUpper();
                                        List<string> namelist = data.omegacredentials.OfType<OmegaCredentialSnmpTable>().Select(m => m.name).ToList();
                                        namelist.AddRange(GlobalVariables.g_PendingCredentials.Select(m=>m.name));
                                        credname = credname.GetUniqueCredName(namelist);
                                        cred = new OmegaCredentialSnmpTable()
                                        {
                                            uuid = Guid.NewGuid(),
                                            name = credname,


                                            version = enumSnmpProtocol,
                                            Community = csCommunity
                                        };
                                        cred.record_header.Initialize(true, null, false);
                                        cred.record_header.md5_checksum = cred.calculateCheckSum();
                                        data.omegacredentials.Add(cred);
                                        log.InfoFormat("*** Created *** Credential: {0}", credname);
                                        GlobalVariables.g_PendingCredentials.Add(cred);

                                    }
                                    // The group refers to the credential by name, so the unique
                                    // name chosen above is what links the two.
                                    testobj.snmp = credname;
                                }
                                catch (Exception e3)
                                {
                                    log.InfoFormat("*** Failed to create SNMP Credential for Network Group: {0} ({1})", name, e3.ExceptionSimpleToString());
                                }
                            }

                            others_xml = StripXml(others,"PelvatraForVMware");
                            if (!string.IsNullOrEmpty(others_xml))
                            {
                                try
                                {
                                    XmlDocument xDoc = new XmlDocument();
                                    xDoc.XmlResolver = null;
                                    xDoc.LoadXml(others_xml);
                                    XmlNode XMLRoot = xDoc.SelectSingleNode("/PelvatraForVMware");
                                    // Reads host, logon, password and port from the block; only
                                    // host and logon take part in matching.
                                    string vCenter = DictEx.GetStringValue(XMLRoot, "host");
                                    string logon = DictEx.GetStringValue(XMLRoot, "logon");

                                    string passwd = String.Empty;
                                    // The password is read only when there is a logon; otherwise
                                    // an empty string is stored.
                                    if (!string.IsNullOrEmpty(logon))
                                    {
                                        string tmppasswd = String.Empty;
                                        CoreHelper.DecodePassword(DictEx.GetStringValue(XMLRoot, "password"), ref tmppasswd, false);
                                        passwd = Utilities.EncryptOrDecryptPassword(logon, tmppasswd, true);
                                    }
                                    // A missing port becomes 443, and a port of zero or less is
                                    // also replaced by 443 when the credential is built.
                                    int port = DictEx.GetIntValue(XMLRoot, "port") ?? 443;

                                    string credname = null;
                                    // Without a host, no credential is looked up or created and
                                    // the group's vmware field keeps its previous value.
                                    if (!string.IsNullOrEmpty(vCenter))
                                    {
                                        OmegaCredentialVMwareTable cred;
                                        cred = data.omegacredentials.OfType<OmegaCredentialVMwareTable>()
                                            .Where(m => m.VCenter == vCenter && m.logon==logon).FirstOrDefault();
                                        if (cred != null)
                                        {
                                            credname = cred.name;
                                        }
                                        else
                                        {
                                            // Example: host "vc.lab local" becomes
                                            // "&CRED_VIM_VC~LAB_LOCAL", with spaces turned into
                                            // underscores and dots into tildes.
                                            credname = "&CRED_VIM_" + vCenter.ToUpper().Replace(' ','_').Replace('.','~');
                                            List<string> namelist = data.omegacredentials.OfType<OmegaCredentialVMwareTable>().Select(m => m.name).ToList();
                                            namelist.AddRange(GlobalVariables.g_PendingCredentials.Select(m=>m.name));
                                            credname = credname.GetUniqueCredName(namelist);
                                            cred = new OmegaCredentialVMwareTable() {
                                                uuid = Guid.NewGuid(),
                                                name= credname,

                                                logon=logon,
                                                password= passwd,
                                                port= (port >0)? port: 443,
                                                VCenter=vCenter};
                                            cred.record_header.Initialize(true, null, false);
                                            cred.record_header.md5_checksum = cred.calculateCheckSum();
                                            data.omegacredentials.Add(cred);
                                            log.InfoFormat("*** Created *** Credential: {0}", credname);
                                            GlobalVariables.g_PendingCredentials.Add(cred);

                                        }
                                        testobj.vmware = credname;
                                    }
                                }
                                catch (Exception e3)
                                {
                                    log.InfoFormat("*** Failed to create VMware Credential for Network Group: {0} ({1})", name, e3.ExceptionSimpleToString());
                                }
                            }
                        }

                        // The checksum is taken after the snmp and vmware fields are set, so it
                        // sees the credential names linked above.
                        testobj.record_header.Initialize(bAdd, null, false);
                        testobj.record_header.md5_checksum = testobj.calculateCheckSum();

                        if (bAdd) { data.networkgroups.Add(testobj); }
                        try
                        {
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (bAdd)
                                {
                                    ++mksum.added;
                                    log.InfoFormat("(Simulation) ADDED - {0}", name);
                                }
                                else
                                {
                                    ++mksum.updated;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", name);
                                }
                            }
                            else
                            {
                                // This save also commits any credentials added to the context for
                                // this group.
                                data.SaveChanges();

                                if (bAdd)
                                {
                                    ++mksum.added;
                                    log.InfoFormat("ADDED - {0}", name);
                                }
                                else
                                {
                                    ++mksum.updated;
                                    log.InfoFormat("UPDATED - {0}", name);
                                }
                            }
                        }
                        catch (Exception e1)
                        {
                            ++mksum.failed;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name,
                                e1.ExceptionSimpleToString());
                            // Credentials added to g_PendingCredentials during this row stay in
                            // that list after the reset, so their names still count as taken.
                            PelvatraDataCommon.Helper.Utilities.ResetContext(data);
                        }

                        ++complete;

                    }
                    return complete;
                }
            }
            catch (Exception e)
            {
                // Reached when reading the work file, creating the context, or mapping a row's
                // columns throws; the import then stops for all remaining rows.
                log.ErrorFormat("*** FAILED *** Importing Network Groups ({0})", e.ExceptionSimpleToString());
            }
            finally
            {
                // Report
                GlobalVariables.ReportSummary("Network Group", mksum);
            }

            return -1;
        }
    }
}
