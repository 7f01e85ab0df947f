/*
 * Imports three kinds of alert definitions (service, SNMP and SMS) from XML export files in the
 * work folder into the alerts table, one method per kind, all with the same flow. Each method
 * opens its own database context and can build a list of sample uuids to exclude. It then walks
 * the file's records: it filters each one through TestExplicitObjects and the sample list, finds
 * an existing alert of that type by name or creates one, copies the columns into it, stamps the
 * record header and checksum, passes it to UpdateObjectGSO, and saves it unless simulating.
 * Counters in an ImportBKUSummary track each outcome and are reported in a finally block on every
 * exit path. Each method returns the number of records that reached the save step, or -1 when the
 * import aborted.
 */
using PelvatraCommon;
using PelvatraOmegaCommon;
using PelvatraOmegaCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Models = AAM_DATA.Models;

namespace WelmeRio
{
    partial class Program
    {
        /// <summary>
        /// Returns the count of records that reached the save step, including simulated and failed
        /// saves. Ignored, excluded and skipped records are not counted. An exception outside the
        /// per-record save, such as one thrown while parsing an ACTION line, ends the whole import:
        /// it is logged, -1 is returned, and records already saved stay in the database.
        /// </summary>
        static private int ImportAlertService()
        {
            int cntTotal = 0;
            // The summary is created outside the try so the finally block can report it even when
            // the import fails part way through.
            ImportBKUSummary importBKUSummary = new ImportBKUSummary();
            try
            {
                log.InfoFormat("Reading Service Alert...");

                // One context serves every record of the file, so a failure on one record has to
                // be handled on this shared instance before the loop continues.
                using (var aam_dbcontext = AAM_DAL.AAM_COPIA.GetDbContext(null))
                {
                    string filename = "VALNEVO_AAC_SERVICEALERT.xml";

                    List<Guid> selectedGuids = null;
                    // Sample uuids come from the file with the same name minus the "VALNEVO_"
                    // prefix, in the AAC subfolder of the sample folder. Uuids in
                    // g_UsedAlertOrMacros are removed, so those samples are still imported.
                    if (GlobalVariables.g_option.exclude_samples)
                        selectedGuids = (from a in RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + "\\AAC", filename.Substring("VALNEVO_".Length)), null, null, null) select a.uuid).ToList().Except(GlobalVariables.g_UsedAlertOrMacros).ToList();

                    var rootPathFolderList = new List<string>();
                    // RSCache.ReadXml is given the option suffix, the key column "ALERT" and the
                    // old-to-new name map. The name used below is the ALERT column of each record
                    // as returned.
                    foreach (RSCache rs in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, filename), GlobalVariables.g_option.suffix, "ALERT", GlobalVariables.g_dictOld2NewName))
                    {
                        Guid uuid = rs.uuid;
                        string name = rs.dictCol2Val["ALERT"];

                        bool isExplicit;
                        // isOverWritable has three states. False drops the record outright, true
                        // lets it bypass the sample exclusion below, and null leaves it subject to
                        // that exclusion. isExplicit is used later to decide whether an existing
                        // alert may be replaced.
                        bool? isOverWritable = TestExplicitObjects(name, out isExplicit);
                        if (isOverWritable == false)
                        {
                            importBKUSummary.excluded += 1;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }

                        // When exclude_samples is off, selectedGuids is null, so
                        // selectedGuids?.IndexOf(uuid) is null, and null >= 0 is false; nothing is
                        // excluded here. The uuid tested is the one from the file, not a database
                        // uuid.
                        if (isOverWritable != true && selectedGuids?.IndexOf(uuid) >= 0)
                        {
                            importBKUSummary.excluded += 1;
                            log.InfoFormat("EXCLUDED - {0}", name);
                            continue;
                        }

                        // Existing alerts are matched by name within this concrete alert type
                        // only, so a service alert and an SNMP alert with the same name are
                        // separate rows. If there are several matches, the first one is used.
                        Models.AlertServiceTable a = aam_dbcontext.alerts.OfType<Models.AlertServiceTable>().Where(m => m.name == name).FirstOrDefault();

                        // A new alert gets a fresh uuid rather than the uuid from the file. An
                        // existing alert is skipped only when overwrite is off and the object is
                        // explicit; a non-explicit existing alert is updated even without
                        // overwrite.
                        bool isAdded = a == null;
                        if (isAdded) // Add ?
                        {
                            a = new Models.AlertServiceTable() { uuid = Guid.NewGuid(), name = name };
                            a.alert_type = "SERVICE";
                        }
                        else if (!GlobalVariables.g_option.overwrite && isExplicit)
                        {
                            importBKUSummary.skipped += 1;
                            log.InfoFormat("SKIPPED - {0} (Existing)", name);
                            continue;
                        }

                        // Fields are overwritten on existing alerts as well as set on new ones.
                        a.description = DictEx.GetStringValue(rs.dictCol2Val, "DESCRIPTION");

                        string str_action = DictEx.GetStringValue(rs.dictCol2Val, "ACTION");
                        // startRetryMode carries across tokens: a STOP line sets it, and the next
                        // START line becomes operation 2 and clears it.
                        bool startRetryMode = false;

                        if (!string.IsNullOrEmpty(str_action))
                        {
                            // The action text is split only on '\n', and empty tokens are skipped.
                            // Tokens are processed in order, and each matching line overwrites
                            // Operation, ServiceName and DisplayName, so the last START, STOP or
                            // PAUSE line decides the result. Example: "STOP Spooler\nSTART
                            // Spooler" gives Operation 1 after the first line, then Operation 2
                            // with ServiceName "Spooler" after the second.
                            string[] toks = str_action.Split(new char[] { '\n' });

                            for (int i = 0; i < toks.Count(); i++)
                            {
                                if (string.IsNullOrEmpty(toks[i])) continue;

                                // Lines that begin with none of the three keywords are ignored. If
                                // no line matches, the alert keeps its earlier Operation and
                                // ServiceName, or the defaults of a new object.
                                if (toks[i].StartsWith("START") || toks[i].StartsWith("STOP") || toks[i].StartsWith("PAUSE"))
                                {
                                    if (toks[i].StartsWith("STOP"))
                                    {
                                        startRetryMode = true;
                                    }

                                    if (toks[i].StartsWith("START"))
                                    {
                                        if (startRetryMode)
                                        {
                                            a.Operation = 2;
                                            // Substring("START".Length + 1) is Substring(6), which
                                            // drops the keyword and the one character after it:
                                            // "START Spooler" yields "Spooler". A token of exactly
                                            // "START" makes Substring throw, which ends the whole
                                            // import through the outer catch.
                                            a.ServiceName = toks[i].Substring("START".Length + 1);
                                            a.DisplayName = toks[i].Substring("START".Length + 1);
                                            startRetryMode = false;
                                        }
                                        else
                                        {
                                            // A START with no preceding STOP maps to operation 0.
                                            a.Operation = 0;
                                            a.ServiceName = toks[i].Substring("START".Length + 1);
                                            a.DisplayName = toks[i].Substring("START".Length + 1);

                                        }
                                    }
                                    if (toks[i].StartsWith("STOP"))
                                    {
                                        // Substring(5) drops "STOP" and one separator. STOP and
                                        // PAUSE both set operation 1.
                                        a.Operation = 1;
                                        a.ServiceName = toks[i].Substring("STOP".Length + 1);
                                        a.DisplayName = toks[i].Substring("STOP".Length + 1);
                                    }
                                    if (toks[i].StartsWith("PAUSE"))
                                    {
                                        a.Operation = 1;
                                        a.ServiceName = toks[i].Substring("PAUSE".Length + 1);
                                        a.DisplayName = toks[i].Substring("PAUSE".Length + 1);
                                    }



                                }

                            }
                        }

                        // The header is initialised after all fields are set, and the checksum is
                        // computed last so that it covers the final field values. Assigning a
                        // field after this point would leave the checksum out of date.
                        a.record_header.Initialize(isAdded, null);
                        a.record_header.md5_checksum = a.calculateCheckSum();

                        // Only new alerts are added to the set. An existing alert was loaded
                        // through this same context, so its changed fields are included when
                        // SaveChanges runs.
                        if (isAdded)
                            aam_dbcontext.alerts.Add(a);
                        // ***********************************************************

                        Guid g_UuidAlertServiceSubFolder = new Guid("30771736-d5a4-4535-9a86-071b38c5c583");
                        // The subfolder name is lowercased before use. UpdateObjectGSO receives
                        // both the file's uuid and the alert's database uuid, and
                        // rootPathFolderList is shared by reference across all records of this
                        // file.
                        string BKU_SERVICE_SUB_FOLDER = "Windows Service".ToLower();
                        // This call is outside the per-record try, so an exception from it aborts
                        // the whole import rather than counting as one failed record.
                        UpdateObjectGSO(name, uuid, a.folderPath, BKU_SERVICE_SUB_FOLDER, a.uuid, g_UuidAlertServiceSubFolder, ref rootPathFolderList);
                        // ***********************************************************

                        try
                        {
                            // In simulation, SaveChanges is not called on this context, yet each
                            // record is still counted as added or updated. Pending changes are
                            // discarded when the context is disposed.
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (isAdded)
                                {
                                    importBKUSummary.added += 1;
                                    log.InfoFormat("(Simulation) ADDED - {0}", name);
                                }
                                else
                                {
                                    importBKUSummary.updated += 1;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", name);
                                }
                            }
                            else
                            {
                                // Each record is saved on its own, so earlier records stay saved
                                // if a later one fails.
                                aam_dbcontext.SaveChanges();

                                if (isAdded)
                                {
                                    importBKUSummary.added += 1;
                                    log.InfoFormat("ADDED - {0}", name);
                                }
                                else
                                {
                                    importBKUSummary.updated += 1;
                                    log.InfoFormat("UPDATED - {0}", name);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed save is counted and logged. ResetContext is then called on
                            // the shared context, and the loop moves on to the next record.
                            importBKUSummary.failed += 1;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
                            PelvatraDataCommon.Helper.Utilities.ResetContext(aam_dbcontext);
                        }

                        // cntTotal is incremented whether the save succeeded, was simulated or
                        // failed.
                        cntTotal++;
                    }

                    return cntTotal;

                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("*** FAILED *** Importing Service Alert ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                // Runs after the normal return as well as after the outer catch, so the summary
                // shows the counts reached up to that point.
                GlobalVariables.ReportSummary("Service Alert", importBKUSummary);
            }
            // Reached only after the outer catch has handled an exception.
            return -1;
        }

        /// <summary>
        /// Same flow as the service import, reading the SNMP export file. It fills the SNMP fields,
        /// including two passwords that are decoded from the file and re-encrypted with the SNMP
        /// user.
        /// </summary>
        static private int ImportAlertSnmp()
        {
            int cntTotal = 0;
            ImportBKUSummary importBKUSummary = new ImportBKUSummary();
            try
            {
                log.InfoFormat("Reading SNMP Alert...");

                using (var aam_dbcontext = AAM_DAL.AAM_COPIA.GetDbContext(null))
                {
                    string filename = "VALNEVO_AAC_SNMPALERT.xml";

                    List<Guid> selectedGuids = null;
                    // The sample list is built as in the service import, from the file of the same
                    // name without the prefix in the sample AAC folder.
                    if (GlobalVariables.g_option.exclude_samples)
                        selectedGuids = (from a in RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + "\\AAC", filename.Substring("VALNEVO_".Length)), null, null, null) select a.uuid).ToList().Except(GlobalVariables.g_UsedAlertOrMacros).ToList();

                    var rootPathFolderList = new List<string>();
                    foreach (RSCache rs in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, filename), GlobalVariables.g_option.suffix, "ALERT", GlobalVariables.g_dictOld2NewName))
                    {
                        Guid uuid = rs.uuid;
                        string name = rs.dictCol2Val["ALERT"];

                        bool isExplicit;
                        bool? isOverWritable = TestExplicitObjects(name, out isExplicit);
                        if (isOverWritable == false)
                        {
                            importBKUSummary.excluded += 1;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }

                        // Only a record whose isOverWritable is null can be excluded here as a
                        // sample.
                        if (isOverWritable != true && selectedGuids?.IndexOf(uuid) >= 0)
                        {
                            importBKUSummary.excluded += 1;
                            log.InfoFormat("EXCLUDED - {0}", name);
                            continue;
                        }

                        // The lookup is by name among SNMP alerts only.
                        Models.AlertSnmpTable a = aam_dbcontext.alerts.OfType<Models.AlertSnmpTable>().Where(m => m.name == name).FirstOrDefault();

                        bool isAdded = a == null;

                        if (isAdded) // Add ?
                        {
                            a = new Models.AlertSnmpTable() { uuid = Guid.NewGuid(), name = name };
                            a.alert_type = "SNMP";
                        }
                        else if (!GlobalVariables.g_option.overwrite && isExplicit)
                        {
                            importBKUSummary.skipped += 1;
                            log.InfoFormat("SKIPPED - {0} (Existing)", name);
                            continue;
                        }

                        a.description = DictEx.GetStringValue(rs.dictCol2Val, "DESCRIPTION");

                        // The stored version is the file's protocol value plus one: 0 becomes 1
                        // and 2 becomes 3. A null from GetIntValue counts as 0 and also becomes 1.
                        a.SnmpVersion = (DictEx.GetIntValue(rs.dictCol2Val, "SNMP_PROTOCOL") ?? 0) + 1;
                        a.SnmpManagerIpAddress = DictEx.GetStringValue(rs.dictCol2Val, "SNMP_MANAGER_IP");
                        a.EnterpriseOid = DictEx.GetStringValue(rs.dictCol2Val, "CUSTOM_ENTERPRISE_OID");
                        // EnterpriseSpecific falls back to 0 when GetIntValue returns null.
                        a.EnterpriseSpecific = DictEx.GetIntValue(rs.dictCol2Val, "ENTERPRISE_SPECIFIC") ?? 0;
                        a.Community = DictEx.GetStringValue(rs.dictCol2Val, "COMMUNITY");
                        a.TrapMessage = DictEx.GetStringValue(rs.dictCol2Val, "TRAP_MESSAGE");
                        // SnmpUser must be assigned before the two password blocks, because both
                        // passwords are encrypted with it.
                        a.SnmpUser = DictEx.GetStringValue(rs.dictCol2Val, "SNMP_USER");

                        string auth_password = DictEx.GetStringValue(rs.dictCol2Val, "AUTH_PASSWORD");
                        // When the column is empty, SnmpAuthPassword and AuthenticationProtocol
                        // keep their previous values on an existing alert.
                        if (!string.IsNullOrEmpty(auth_password))
                        {
                            // The value is split on the character with code 1. Token 0 is the
                            // encoded password and token 1 the protocol number; for example
                            // "text", then that character, then "2" gives the password "text" and
                            // protocol 2.
                            string[] tokens = auth_password.Split(Convert.ToChar(1));
                            string pwd = string.Empty;
                            // The decoded text is returned in pwd through the ref parameter and
                            // then encrypted with the user name. Only the re-encrypted value is
                            // stored, not the file's encoding.
                            CoreHelper.DecodePassword(DictEx.GetStringValue(tokens, 0), ref pwd);
                            a.SnmpAuthPassword = PelvatraCommon.Utilities.EncryptOrDecryptPassword(a.SnmpUser, pwd, true);
                            // The ?? 0 sets the protocol to 0 when GetIntValue returns null for
                            // token 1.
                            a.AuthenticationProtocol = DictEx.GetIntValue(tokens, 1) ?? 0;
                        }

                        string encrypt_password = DictEx.GetStringValue(rs.dictCol2Val, "ENCRYPT_PASSWORD");
                        if (!string.IsNullOrEmpty(encrypt_password))
                        {
                            // Same format as the auth password, except that token 1 here is the
                            // encryption algorithm.
                            string[] tokens = encrypt_password.Split(Convert.ToChar(1));
                            string pwd = string.Empty;
                            CoreHelper.DecodePassword(DictEx.GetStringValue(tokens, 0), ref pwd);
                            a.SnmpEncryptPassword = PelvatraCommon.Utilities.EncryptOrDecryptPassword(a.SnmpUser, pwd, true);
                            a.EncryptionAlgorithm = DictEx.GetIntValue(tokens, 1) ?? 0;
                        }
                        // The checksum is computed after all SNMP fields, including both
                        // passwords, have been set.
                        a.record_header.Initialize(isAdded, null);
                        a.record_header.md5_checksum = a.calculateCheckSum();

                        if (isAdded)
                            aam_dbcontext.alerts.Add(a);
                        // ***********************************************************
                        Guid g_UuidAlertSnmpSubFolder = new Guid("aa85e03a-c995-49da-9cc4-9df567f2374f");
                        // The variable name is reused from the service import; here it holds
                        // "snmp".
                        string BKU_SERVICE_SUB_FOLDER = "SNMP".ToLower();
                        UpdateObjectGSO(name, uuid, a.folderPath, BKU_SERVICE_SUB_FOLDER, a.uuid, g_UuidAlertSnmpSubFolder, ref rootPathFolderList);
                        // ***********************************************************

                        try
                        {
                            // As with service alerts, simulation counts the record without calling
                            // SaveChanges.
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (isAdded)
                                {
                                    importBKUSummary.added += 1;
                                    log.InfoFormat("(Simulation) ADDED - {0}", name);
                                }
                                else
                                {
                                    importBKUSummary.updated += 1;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", name);
                                }
                            }
                            else
                            {
                                aam_dbcontext.SaveChanges();

                                if (isAdded)
                                {
                                    importBKUSummary.added += 1;
                                    log.InfoFormat("ADDED - {0}", name);
                                }
                                else
                                {
                                    importBKUSummary.updated += 1;
                                    log.InfoFormat("UPDATED - {0}", name);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failure handling matches the service import: count it, log it, reset
                            // the shared context and continue.
                            importBKUSummary.failed += 1;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
                            PelvatraDataCommon.Helper.Utilities.ResetContext(aam_dbcontext);
                        }

                        // Counted whatever the outcome of the save.
                        cntTotal++;
                    }

                    return cntTotal;

                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("*** FAILED *** Importing SNMP Alert ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                // Reports the summary under "SNMP Alert" on every exit path.
                GlobalVariables.ReportSummary("SNMP Alert", importBKUSummary);
            }
            // Reached only after the outer catch.
            return -1;
        }

        /// <summary>
        /// Same flow for SMS alerts, copying the phone number and message text into each alert.
        /// </summary>
        static private int ImportAlertSMS()
        {
            int cntTotal = 0;
            ImportBKUSummary importBKUSummary = new ImportBKUSummary();
            try
            {
                log.InfoFormat("Reading SMS Alert...");

                using (var aam_dbcontext = AAM_DAL.AAM_COPIA.GetDbContext(null))
                {
                    string filename = "VALNEVO_AAC_SMSALERT.xml";

                    List<Guid> selectedGuids = null;
                    // The sample list is built from the same-named file without the prefix, minus
                    // the uuids in g_UsedAlertOrMacros.
                    if (GlobalVariables.g_option.exclude_samples)
                        selectedGuids = (from a in RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + "\\AAC", filename.Substring("VALNEVO_".Length)), null, null, null) select a.uuid).ToList().Except(GlobalVariables.g_UsedAlertOrMacros).ToList();

                    var rootPathFolderList = new List<string>();
                    foreach (RSCache rs in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, filename), GlobalVariables.g_option.suffix, "ALERT", GlobalVariables.g_dictOld2NewName))
                    {
                        Guid uuid = rs.uuid;
                        string name = rs.dictCol2Val["ALERT"];

                        bool isExplicit;
                        bool? isOverWritable = TestExplicitObjects(name, out isExplicit);
                        if (isOverWritable == false)
                        {
                            importBKUSummary.excluded += 1;
                            log.InfoFormat("IGNORED - {0}", name);
                            continue;
                        }

                        // Only a record whose isOverWritable is null can be excluded here as a
                        // sample.
                        if (isOverWritable != true && selectedGuids?.IndexOf(uuid) >= 0)
                        {
                            importBKUSummary.excluded += 1;
                            log.InfoFormat("EXCLUDED - {0}", name);
                            continue;
                        }

                        // The lookup is by name among SMS alerts only; the variable is named d
                        // here instead of a.
                        Models.AlertSMSTable d = aam_dbcontext.alerts.OfType<Models.AlertSMSTable>().Where(m => m.name == name).FirstOrDefault();

                        bool isAdded = d == null;

                        if (isAdded) // Add ?
                        {
                            d = new Models.AlertSMSTable() { uuid = Guid.NewGuid(), name = name };
                            d.alert_type = "SMS";
                        }
                        else if (!GlobalVariables.g_option.overwrite && isExplicit)
                        {
                            importBKUSummary.skipped += 1;
                            log.InfoFormat("SKIPPED - {0} (Existing)", name);
                            continue;
                        }

                        d.description = DictEx.GetStringValue(rs.dictCol2Val, "DESCRIPTION");
                        d.PhoneNumber = DictEx.GetStringValue(rs.dictCol2Val, "PHONE_NUMBER");
                        d.MessageText = DictEx.GetStringValue(rs.dictCol2Val, "SMS_MESSAGE");
                        // Both flags are set to false on every import, so any other value stored
                        // on an existing alert is reset rather than kept.
                        d.bReplaceEscalationRecipients = false;
                        d.bWhatsApp = false;

                        // The checksum is computed after the flags, so it covers them.
                        d.record_header.Initialize(isAdded, null);
                        d.record_header.md5_checksum = d.calculateCheckSum();

                        if (isAdded)
                            aam_dbcontext.alerts.Add(d);
                        // ***********************************************************
                        Guid g_UuidAlertSmsSubFolder = new Guid("8b2ee235-7dd2-458a-a53d-a40a6b871e66");
                        // Here the subfolder name is "sms".
                        string BKU_SERVICE_SUB_FOLDER = "SMS".ToLower();
                        UpdateObjectGSO(name, uuid, d.folderPath, BKU_SERVICE_SUB_FOLDER, d.uuid, g_UuidAlertSmsSubFolder, ref rootPathFolderList);
                        // ***********************************************************

                        try
                        {
                            // In simulation the record is counted without calling SaveChanges.
                            if (GlobalVariables.g_option.simulate)
                            {
                                if (isAdded)
                                {
                                    importBKUSummary.added += 1;
                                    log.InfoFormat("(Simulation) ADDED - {0}", name);
                                }
                                else
                                {
                                    importBKUSummary.updated += 1;
                                    log.InfoFormat("(Simulation) UPDATED - {0}", name);
                                }
                            }
                            else
                            {
                                // Saved per record, as in the other two imports.
                                aam_dbcontext.SaveChanges();

                                if (isAdded)
                                {
                                    importBKUSummary.added += 1;
                                    log.InfoFormat("ADDED - {0}", name);
                                }
                                else
                                {
                                    importBKUSummary.updated += 1;
                                    log.InfoFormat("UPDATED - {0}", name);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Count it, log it, reset the shared context and continue with the
                            // next record.
                            importBKUSummary.failed += 1;
                            log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
                            PelvatraDataCommon.Helper.Utilities.ResetContext(aam_dbcontext);
                        }

                        // Counted whatever the outcome of the save.
                        cntTotal++;
                    }

                    return cntTotal;

                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("*** FAILED *** Importing SMS Alert ({0})", ex.ExceptionSimpleToString());
            }
            finally
            {
                // Reports the summary under "SMS Alert" on every exit path.
                GlobalVariables.ReportSummary("SMS Alert", importBKUSummary);
            }
            // Reached only after the outer catch.
            return -1;
        }
    }
}
