/*
 * Runs a mail work-order service, either under Topshelf or as a console process, with all settings
 * and handles kept in GlobalVariables. Configure or RunACL calls Initialize first, which reads app
 * settings, claims a single-instance named event and prepares the MAIL_WO folder. Start then runs
 * ServiceMainProc on a background thread. Each pass of that loop loads or watches MAIL.xml, polls
 * configured inboxes into .WM files through ProcessMessage, and sends the requests found in .WO
 * files with per-protocol retries and fallback. It writes .WR replies and parks failed requests in
 * FAILED_TO_SEND, while Stop and the worker hand off through g_eventStop and g_eventStopInternal.
 */
using AAMCommon;
using AAMWO;
using PelvatraCommon;
using ArgentMail;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Topshelf;
using Topshelf.Runtime;

namespace NORLATOR
{
    /// <summary>
    /// 
    /// </summary>
    class MyService
    {
        /// <summary>
        /// 
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Main Service Functions

        /// <summary>
        /// 
        /// </summary>
        /// <param name="hc"></param>
        private static void ServiceMainProc(object hc)
        {
            // Memory and handle readings passed by ref to CheckMemoryHandleUsage; they start null
            // and live for the whole loop, so whatever that method stores in them carries over
            // from one check to the next.
            double? dMem = null, dHandle = null;

            // Null when RunACL started the worker with Start(null); the finally block then skips
            // hostControl.Stop, because there is no host to stop in console mode.
            HostControl hostControl = hc as HostControl;

            // Cleared before any work, so Stop's wait on g_eventStopInternal can only succeed once
            // this method's finally block sets the event again.
            GlobalVariables.g_eventStopInternal.Reset();

            try
            {
                // Set only when MAIL.xml is first loaded and never refreshed afterwards, so once
                // 30 seconds have passed the change check below runs on every pass.
                DateTime last_read_time = DateTime.Now;

                // Start of the current poll interval; because it begins at startup, the first
                // inbox poll happens a full g_iPollInterval after the worker starts, not
                // immediately.
                DateTime dtLastPoll = DateTime.Now;

                // Resource usage is checked only when at least one minute has passed since this
                // time.
                DateTime dtLastCheckResource = DateTime.Now;

                Process parentProc = null;
                // In console mode (g_bRunACL) the parent process is watched so the worker ends
                // when it goes away; a null result only logs a warning and leaves the watch off
                // for the whole run.
                if (GlobalVariables.g_bRunACL)
                {
                    parentProc = Utilities.GetParentProcess();
                    if (parentProc == null)
                    {
                        log.Warn("Failed to find Parent Process");
                    }
                    else
                    {
                        log.InfoFormat("Watching Parent Process Id: {0}", parentProc.Id);
                    }
                }

                // Initialized to the start time, so the first visit to FAILED_TO_SEND waits
                // g_BadMailRetryMinutes after startup instead of resending at once.
                DateTime dtLastResend = DateTime.Now;

                // Each pass sleeps g_iLoopInterval seconds on g_eventStop and the loop ends as
                // soon as the event is signaled; with the default of 3, a pass starts about every
                // 3 seconds plus the time the previous pass took.
                while (!GlobalVariables.g_eventStop.WaitOne(GlobalVariables.g_iLoopInterval * 1000))
                {
                    // Once the watched parent has exited, shutdown is requested and the loop is
                    // left immediately, without sending anything further.
                    if (parentProc != null && parentProc.HasExited)
                    {
                        log.Warn("Parent controlling process has terminated. Exiting process");
                        GlobalVariables.SignalShutDown(124);
                        break;
                    }

                    // && binds tighter than ||, so this reads: load when no snapshot of MAIL.xml
                    // exists yet, or, after 30 seconds, when the file differs from the snapshot. A
                    // failed load leaves the snapshot null, so a missing or unreadable file is
                    // tried again on every pass.
                    if (GlobalVariables.g_MailConfigXmlInfo == null ||
                        (DateTime.Now - last_read_time).TotalSeconds > 30 &&
                        MyFileInfo.IsFileChanged(MyFileInfo.GetFileInfo(GlobalVariables.g_MailConfigXml), GlobalVariables.g_MailConfigXmlInfo, false))
                    {
                        // A null snapshot marks the first load; any later change goes to the else
                        // branch and ends the worker instead of reloading the settings in place.
                        if (GlobalVariables.g_MailConfigXmlInfo == null)
                        {
                            // Its return value is not used; whether the load worked is judged from
                            // g_MailConfig just below.
                            ReadMailConfigXml();
                            last_read_time = DateTime.Now;

                            // Comparing with != true also covers a null config, so a missing or
                            // unparsable MAIL.xml logs this warning and skips the summary.
                            if (GlobalVariables.g_MailConfig?.IsConfigured != true)
                            {
                                log.Warn("None of SMTP, EWS and MAPI has been configured. No Email requests will be handled");
                            }
                            else
                            {
                                // Logs a one-line summary per channel, showing the host, logon or
                                // profile of whatever is configured and "Not Used" for the rest.
                                if (GlobalVariables.g_MailConfig?.internet_send_configuration?.IsConfigured == true)
                                {
                                    log.Info(Utilities.PairValues("SMTP Mail", GlobalVariables.g_MailConfig?.internet_send_configuration?.Host));
                                }
                                else
                                {
                                    log.Info(Utilities.PairValues("SMTP Mail", "Not Used"));
                                }


                                // Receiving is tested with IsValid rather than IsConfigured; Type
                                // only picks the log label, and any type other than IMAP4 is
                                // reported as POP3.
                                if (GlobalVariables.g_MailConfig?.internet_receive_configuration?.IsValid == true)
                                {
                                    if (GlobalVariables.g_MailConfig.internet_receive_configuration.Type == InternetReceiveMailConfig.InternetReceiveMailType.IMAP4)
                                    {
                                        log.Info(Utilities.PairValues("IMAP", GlobalVariables.g_MailConfig.internet_receive_configuration.Host));
                                    }
                                    else
                                    {
                                        log.Info(Utilities.PairValues("POP3", GlobalVariables.g_MailConfig.internet_receive_configuration.Host));
                                    }
                                }
                                else
                                {
                                    log.Info(Utilities.PairValues("POP3/IMAP", "Not Used"));
                                }

                                if (GlobalVariables.g_MailConfig?.ews_configuration?.IsConfigured == true)
                                {
                                    log.Info(Utilities.PairValues("EWS Logon", GlobalVariables.g_MailConfig?.ews_configuration?.ExchangeLogon));

                                    // With OAuth a token is fetched once at load time so a failure
                                    // appears in the log early; GetEWSToken caches a good token,
                                    // which later sends and reads reuse.
                                    if (GlobalVariables.g_MailConfig.ews_configuration.IsConfigured && GlobalVariables.g_MailConfig.ews_configuration.UseOAuth)
                                    {
                                        var reason = string.Empty;
                                        if (!GetEWSToken(ref reason))
                                        {
                                            log.InfoFormat("Failed to acquire EWS token. Error: {0}", reason);
                                        }
                                    }
                                }
                                else
                                {
                                    log.Info(Utilities.PairValues("EWS Mail", "Not Used"));
                                }

                                if (GlobalVariables.g_MailConfig?.mapi_configuration?.IsConfigured == true)
                                {
                                    log.Info(Utilities.PairValues("MAPI Profile", GlobalVariables.g_MailConfig?.mapi_configuration?.Profile));
                                }
                                else
                                {
                                    log.Info(Utilities.PairValues("MAPI Mail", "Not Used"));
                                }
                                // A null g_iPollInterval means poll_interval was missing or not
                                // positive, in which case inboxes are never read.
                                if (!GlobalVariables.g_iPollInterval.HasValue)
                                {
                                    log.Info(Utilities.PairValues("Poll Inbox Interval", "Disabled"));
                                }
                                else
                                {
                                    log.Info(Utilities.PairValues("Poll Inbox Interval", string.Format("{0:n0} seconds", GlobalVariables.g_iPollInterval)));
                                }
                            }

                        }
                        else
                        {
                            // A changed MAIL.xml is not reloaded; shutdown is requested and
                            // continue goes straight back to the loop condition, which waits on
                            // g_eventStop.
                            log.Warn("Mail configuration has been changed. Service will be recycled");
                            GlobalVariables.SignalShutDown(227);
                            continue;
                        }
                    }

                    // Limits the resource check to at most once a minute; a true result requests
                    // shutdown, but the rest of this pass still runs.
                    if ((DateTime.Now - dtLastCheckResource).TotalMinutes >= 1)
                    {
                        if (GlobalVariables.g_ResourceLimit.CheckMemoryHandleUsage(ref dMem, ref dHandle))
                        {
                            GlobalVariables.SignalShutDown(241);
                        }

                        dtLastCheckResource = DateTime.Now;
                    }

                    // Without any usable channel no work order is handled; the extra 10-second
                    // wait slows this idle loop, and its result is ignored because the loop
                    // condition tests g_eventStop again.
                    if (GlobalVariables.g_MailConfig?.IsConfigured != true)
                    {
                        GlobalVariables.g_eventStop.WaitOne(10000);
                        continue;
                    }

                    // One timestamp serves both the poll test and the new dtLastPoll, so the
                    // interval is measured from the moment the poll began, not from when it
                    // finished.
                    DateTime dtNow = DateTime.Now;

                    // The test runs only once per pass: with g_iPollInterval 60 and a loop
                    // interval of 3, polls land about every 60 to 63 seconds.
                    if (GlobalVariables.g_iPollInterval != null && (dtNow - dtLastPoll).TotalSeconds >= GlobalVariables.g_iPollInterval.Value)
                    {
                        dtLastPoll = dtNow;

                        if (GlobalVariables.g_MailConfig?.ews_configuration?.IsConfigured == true)
                        {
                            // The literal "Not Used" in Mailbox turns EWS reading off while EWS
                            // sending stays available; ReadProfile plays the same part for MAPI
                            // below.
                            if (GlobalVariables.g_MailConfig?.ews_configuration?.Mailbox != "Not Used")
                            {
                                ReadEWSMail();
                            }
                        }

                        if (GlobalVariables.g_MailConfig?.mapi_configuration?.IsConfigured == true)
                        {
                            if (GlobalVariables.g_MailConfig?.mapi_configuration?.ReadProfile != "Not Used")
                            {
                                ReadMAPIMail();
                            }
                        }

                        // Each reader writes what it downloads to a .WM file, which the *.WO scan
                        // below does not pick up.
                        if (GlobalVariables.g_MailConfig?.internet_receive_configuration?.IsValid == true)
                        {
                            ReadInternetMail();
                        }
                    }

                    // Set when the five-minute budget of one folder queue is used up, so the
                    // remaining folders wait for the next pass.
                    bool bStopProcessingMailEvent = false;

                    bool? bHasFailure = null;

                    // Every subfolder of g_WOInputPath is treated as a queue; if the folder itself
                    // is missing, GetDirectories throws and the outer catch ends the whole worker.
                    List<string> lstWOFolder = Directory.GetDirectories(GlobalVariables.g_WOInputPath).ToList();

                    // Moves FAILED_TO_SEND, matched ignoring case, to the end of the list so new
                    // requests are sent first; for example [A, FAILED_TO_SEND, B] becomes [A, B,
                    // FAILED_TO_SEND].
                    if (lstWOFolder.RemoveAll(m => string.Compare(Path.GetFileName(m), "FAILED_TO_SEND", true) == 0) > 0)
                    {
                        lstWOFolder.Add(Path.Combine(GlobalVariables.g_WOInputPath, "FAILED_TO_SEND"));
                    }

                    foreach (string woFolder in lstWOFolder)
                    {
                        if (bStopProcessingMailEvent)
                        {
                            break;
                        }

                        // A folder removed after the listing is skipped.
                        if (!Directory.Exists(woFolder))
                        {
                            continue;
                        }

                        // Resends from this folder follow their own rules: time gating, a
                        // retention limit, no reply files and no move on failure.
                        bool bIsBadFolder = string.Compare(Path.GetFileName(woFolder), "FAILED_TO_SEND", true) == 0;

                        if (bIsBadFolder)
                        {
                            // With g_BadMailRetryMinutes 5 the folder is visited at most once
                            // every 5 minutes; the timer restarts on every visit, even when
                            // nothing in it gets sent.
                            if ((DateTime.Now - dtLastResend).TotalMinutes < GlobalVariables.g_BadMailRetryMinutes)
                            {
                                // Stop resend until the defined period elapse
                                continue;
                            }

                            dtLastResend = DateTime.Now;
                        }

                        DirectoryInfo di = new DirectoryInfo(woFolder);

                        List<FileSystemInfo> lstFile = new List<FileSystemInfo>();
                        try
                        {
                            // The pattern search is followed by an exact extension test, ignoring
                            // case, so only entries whose extension is exactly .WO are queued.
                            FileSystemInfo[] arrFSInfo = di.GetFileSystemInfos("*.WO");
                            foreach (FileSystemInfo fInfo in arrFSInfo)
                            {
                                if (string.Compare(Path.GetExtension(fInfo.FullName), ".WO", true) == 0)
                                {
                                    lstFile.Add(fInfo);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A listing error skips only this folder for this pass.
                            log.WarnFormat("Could not read files in folder: {0} ({1})", woFolder, ex.Message);
                            continue;
                        }

                        // g_eventLongQueue is a named global event; it is set when a queue exceeds
                        // g_iLongQueueLimit and reset when one drops back, each change logged
                        // once. Example: limit 100, 150 files sets it, a later count of 80 resets
                        // it. Every folder reaching this test updates it, so the last such folder
                        // decides the state.
                        if (lstFile.Count > GlobalVariables.g_iLongQueueLimit)
                        {
                            if (!GlobalVariables.g_eventLongQueue.WaitOne(0))
                            {
                                GlobalVariables.g_eventLongQueue.Set();
                                log.WarnFormat("Too many Email requests in the queue. Queue length = {0} (> {1})", lstFile.Count, GlobalVariables.g_iLongQueueLimit);
                            }
                        }
                        else
                        {
                            if (GlobalVariables.g_eventLongQueue.WaitOne(0))
                            {
                                GlobalVariables.g_eventLongQueue.Reset();
                                log.WarnFormat("Email Queue length is reduced under threashold ({0} < {1})", lstFile.Count, GlobalVariables.g_iLongQueueLimit);
                            }
                        }

                        if (lstFile.Count <= 0)
                        {
                            // Continue to next folder, if any
                            continue;
                        }

                        // Files are taken oldest first by creation time, so requests leave in the
                        // order their files appeared.
                        IOrderedEnumerable<FileSystemInfo> ieFileSystemInfo = from f in lstFile orderby f.CreationTime ascending select f;

                        // Start of this folder's five-minute budget, checked after each file.
                        DateTime dtQueueStart = DateTime.Now;

                        foreach (FileSystemInfo fInfo in ieFileSystemInfo)
                        {
                            string filePath = fInfo.FullName;

                            // Decides at the end whether the .WO file is deleted; a file that was
                            // renamed or moved elsewhere must not be deleted here.
                            bool bNeedToDelete = false;

                            if (bIsBadFolder)
                            {
                                // Files older than g_BadMailRetainHours are dropped unsent: with
                                // 24, a file created 25 hours ago is deleted. Delete errors are
                                // ignored, and continue also skips the five-minute check for that
                                // file.
                                if ((DateTime.Now - fInfo.CreationTime).TotalHours >= GlobalVariables.g_BadMailRetainHours)
                                {
                                    try
                                    {
                                        File.Delete(filePath);
                                        log.WarnFormat("*** DISCARDED BAD MAIL: {0} (Created: {1})", fInfo.Name, fInfo.CreationTime.ToString("yyyy-MM-dd HH:mm:ss"));
                                    }
                                    catch
                                    {
                                    }
                                    continue;
                                }
                            }

                            List<MailWOReq> lstWOReq;
                            // A file that cannot be read gets a .BAD suffix so the *.WO scan no
                            // longer sees it, or is deleted when the rename throws; no reply is
                            // written for it.
                            if (!ReadOneMailReqWO(filePath, out lstWOReq))
                            {
                                // Failed to read the WO file

                                log.ErrorFormat("Failed to read Email WO: {0}", filePath);

                                // Rename because we cannot read the WO
                                try
                                {
                                    File.Move(filePath, filePath + ".BAD");
                                }
                                catch
                                {
                                    try
                                    {
                                        File.Delete(filePath);
                                    }
                                    catch
                                    {
                                    }
                                }
                                bNeedToDelete = false;
                            }
                            else
                            {
                                // One reply collects a result per request and is written as a .WR
                                // beside the source once every request in the file is handled.
                                AAMWorkOrder awoReply = new AAMWorkOrder();
                                awoReply.Vendor = GlobalVariables.ProductName;

                                foreach (MailWOReq reqWO in lstWOReq)
                                {
                                    MailWORes resWO = new MailWORes();
                                    // The response carries the request Uuid so each result can be
                                    // matched to its request.
                                    resWO.Uuid = reqWO.Uuid;

                                    string reason = string.Empty;
                                    bool bResult = false;

                                    // One request can have multiple send protocols:
                                    // "Use SMTP Protocol First" -> Yes ==> (g_ProtocolOrders = [SMTP, EWS]
                                    // "Always use this protocol" ==> g_ProtocolOrders = [MAPI] 

                                    List<MailType> sendProtocols = new List<MailType>();
                                    // ARGENT_MAIL_TYPE_UNKNOWN means the request names no
                                    // protocol, so the list is built from MAIL.xml; any other type
                                    // is used alone, with no fallback.
                                    if (reqWO.Type == MailType.ARGENT_MAIL_TYPE_UNKNOWN)
                                    {
                                        // Held while reading g_ProtocolOrders because
                                        // ReadMailConfigXml replaces that array under the same
                                        // lock.
                                        lock (GlobalVariables.g_lckProtocolOrders)
                                        {
                                            // Each protocol in the configured order is added only
                                            // if configured; continue inside the switch moves to
                                            // the next foreach entry. When none qualifies the list
                                            // stays empty, no send is tried, and the request fails
                                            // with an empty reason.
                                            if (GlobalVariables.g_ProtocolOrders != null && GlobalVariables.g_ProtocolOrders.Length > 0)
                                            {
                                                // WO does not specify any protocol. We will attampt the sending according to g_ProtocolOrders order in the MAIL.XML 
                                                foreach (MailType mt in GlobalVariables.g_ProtocolOrders)
                                                {
                                                    switch (mt)
                                                    {
                                                        case MailType.ARGENT_MAIL_TYPE_SMTP:
                                                            if (GlobalVariables.g_MailConfig?.internet_send_configuration?.IsConfigured != true)
                                                                continue;
                                                            sendProtocols.Add(MailType.ARGENT_MAIL_TYPE_SMTP);
                                                            break;

                                                        case MailType.ARGENT_MAIL_TYPE_EWS:
                                                            if (GlobalVariables.g_MailConfig?.ews_configuration?.IsConfigured != true)
                                                                continue;
                                                            sendProtocols.Add(MailType.ARGENT_MAIL_TYPE_EWS);
                                                            break;

                                                        case MailType.ARGENT_MAIL_TYPE_LOCAL:
                                                            if (GlobalVariables.g_MailConfig?.mapi_configuration?.IsConfigured != true)
                                                                continue;
                                                            sendProtocols.Add(MailType.ARGENT_MAIL_TYPE_LOCAL);
                                                            break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // WO does not specify any protocol. Nor is there a protocol check list in the MAIL.XML file 
                                                // We will use whatever configured. We will use SMTP if it is configured. Next in order is EWS, then MAPI
                                                if (GlobalVariables.g_MailConfig?.internet_send_configuration?.IsConfigured == true)
                                                    sendProtocols.Add(MailType.ARGENT_MAIL_TYPE_SMTP);
                                                else if (GlobalVariables.g_MailConfig?.ews_configuration?.IsConfigured == true)
                                                    sendProtocols.Add(MailType.ARGENT_MAIL_TYPE_EWS);
                                                else if (GlobalVariables.g_MailConfig?.mapi_configuration?.IsConfigured == true)
                                                    sendProtocols.Add(MailType.ARGENT_MAIL_TYPE_LOCAL);
                                                else
                                                    sendProtocols.Add(MailType.ARGENT_MAIL_TYPE_SMTP);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // WO specifies a default protocol
                                        sendProtocols.Add(reqWO.Type);
                                    }

                                    // Keeps the last protocol tried; it labels the result comment,
                                    // so a request that fell back reports its final protocol.
                                    string protocolDescription = string.Empty;
                                    // Protocols are tried in list order, each getting up to
                                    // g_iSendRetry + 1 attempts before the next one is used.
                                    for (int nProtocol = 0; nProtocol < sendProtocols.Count; nProtocol++)
                                    {
                                        // Follow ordering upon CL configuration
                                        MailType mt = sendProtocols[nProtocol];

                                        protocolDescription = Utilities.GetEnumDescription<MailType>(mt);

                                        /*
                                         * Besides the protocol ordering, each protocol may be retried g_iSendRetry more times
                                         * (the send_retry setting) before switching to the next protocol.
                                         */

                                        for (int nTry = 0; nTry <= GlobalVariables.g_iSendRetry; nTry++)
                                        {
                                            // SMTP is also the path for any type value not listed.
                                            switch (mt)
                                            {
                                                case MailType.ARGENT_MAIL_TYPE_EWS:
                                                    bResult = SendEWSMail(reqWO, out reason);
                                                    break;

                                                case MailType.ARGENT_MAIL_TYPE_LOCAL:
                                                    bResult = SendMAPIMail(reqWO, out reason);
                                                    break;

                                                case MailType.ARGENT_MAIL_TYPE_SMTP:
                                                default:
                                                    bResult = SendSmtpMail(reqWO, out reason);
                                                    break;
                                            }

                                            // Success ends the retries for this protocol; resends
                                            // from FAILED_TO_SEND are logged as DELAYED.
                                            if (bResult)
                                            {
                                                if (bIsBadFolder)
                                                {
                                                    log.InfoFormat("Sent *** DELAYED *** email message ({2}) to {0}: {1}", reqWO.Recipients, string.IsNullOrEmpty(reqWO.Subject) ? reqWO.Message : reqWO.Subject, protocolDescription);
                                                }
                                                else
                                                {
                                                    log.InfoFormat("Sent email message ({2}) to {0}: {1}", reqWO.Recipients, string.IsNullOrEmpty(reqWO.Subject) ? reqWO.Message : reqWO.Subject, protocolDescription);
                                                }
                                                break;
                                            }
                                            else
                                            {
                                                // An invalid-recipient reason would not change on
                                                // retry, so it ends the retries here and, further
                                                // down, the fallback to other protocols as well.
                                                if (IsInvalidRecipientError(reason))
                                                {
                                                    log.ErrorFormat("Failed to send email message ({0}). Reason: {1} No retry because no valid recipient.", protocolDescription, reason);
                                                    break;
                                                }

                                                // Example: g_iSendRetry 3 and g_iSendDelay 30 give
                                                // four attempts with three 30-second waits between
                                                // them. The wait is on g_eventStop, so a shutdown
                                                // cuts it short and ends the retries for this
                                                // protocol.
                                                if (nTry < GlobalVariables.g_iSendRetry)
                                                {
                                                    if (GlobalVariables.g_eventStop.WaitOne(GlobalVariables.g_iSendDelay * 1000))
                                                    {
                                                        log.Error("Failed to send email message. No retry because service is shutting down");
                                                        break;
                                                    }
                                                    // Written after the pause, just before the next
                                                    // attempt.
                                                    log.WarnFormat("Failed to send email message ({0}). Reason: {1} Pause and retry...", protocolDescription, reason);
                                                }
                                                else
                                                {
                                                    log.ErrorFormat("Failed to send email message ({0}). Reason: {1} Give up.", protocolDescription, reason);
                                                    break;
                                                }
                                            }
                                        }

                                        // After a success no further protocol is tried.
                                        if (bResult)
                                        {
                                            // No more protocol needs to be attemted
                                            break;
                                        }

                                        // An invalid-recipient reason stops the protocol fallback
                                        // too, since another protocol would be sent to the same
                                        // recipients.
                                        if (IsInvalidRecipientError(reason))
                                        {
                                            break;
                                        }

                                        // Warns only when another protocol remains in the list
                                        // after this one.
                                        if (sendProtocols.Count > 1 && nProtocol < sendProtocols.Count - 1)
                                        {
                                            // Write a log to warn that another procotol is attempted
                                            log.WarnFormat("*** {0} Failed. {1} will be used for next attempt", protocolDescription, Utilities.GetEnumDescription<MailType>(sendProtocols[nProtocol + 1]));
                                        }
                                    }

                                    // The comment names recipients and protocol and, on failure,
                                    // the last reason returned.
                                    resWO.bSuccess = bResult;
                                    if (bResult)
                                    {
                                        resWO.Comment = string.Format("Sent email message ({1}) to {0}", reqWO.Recipients, protocolDescription);
                                        bHasFailure = true;
                                    }
                                    else
                                    {
                                        resWO.Comment = string.Format("Failed to send email message ({2}) to {0}. Error: {1}", reqWO.Recipients, reason, protocolDescription);
                                        if (!bHasFailure.HasValue)
                                        {
                                            bHasFailure = false;
                                        }
                                    }

                                    // Identification fields are copied from the request so the
                                    // result in the .WR can be tied back to its alert, event and
                                    // original work order.
                                    resWO.AlertName = reqWO.AlertName;
                                    resWO.RelatorName = reqWO.RelatorName;
                                    resWO.EventUUID = reqWO.EventUUID;
                                    resWO.InstanceUUID = reqWO.InstanceUUID;
                                    resWO.bEscalation = reqWO.bEscalation;
                                    resWO.Recipients = reqWO.Recipients;
                                    resWO.originWO = reqWO.originWO;
                                    resWO.bOriginXml = reqWO.bOriginXml;
                                    resWO.reqUuid = reqWO.reqUuid;

                                    // Requests flagged bNoResponseRequired are still sent but are
                                    // left out of the reply.
                                    if (!reqWO.bNoResponseRequired)
                                    {
                                        awoReply.Collection.Add(resWO);
                                    }

                                    // bNeedToDelete is reassigned for every request in the file,
                                    // so the outcome of the last request decides the delete below.
                                    if (bResult)
                                    {
                                        // It has successfully sent out the email

                                        bNeedToDelete = true;
                                    }
                                    else
                                    {
                                        // Email is not sent

                                        if (bIsBadFolder)
                                        {
                                            // Since it is simply a resend of FAILED_TO_SEND, do not delete and retain it for future attempts
                                            bNeedToDelete = false;
                                        }
                                        else
                                        {
                                            // Moved it to the FAILED_TO_SEND folder

                                            try
                                            {
                                                // A failed first-time send moves the .WO, under its
                                                // own name, into FAILED_TO_SEND (created if needed)
                                                // for later resends; if the move throws, the file is
                                                // deleted instead so it is not sent again on every
                                                // pass.
                                                string failed2sendFolder = Path.Combine(GlobalVariables.g_WOInputPath, "FAILED_TO_SEND");
                                                if (!Directory.Exists(failed2sendFolder))
                                                {
                                                    Directory.CreateDirectory(failed2sendFolder);
                                                }

                                                string failed2sendEmail = Path.Combine(failed2sendFolder, fInfo.Name);
                                                File.Move(filePath, failed2sendEmail);

                                                // WO has been moved and no need to be deleted
                                                bNeedToDelete = false;
                                            }
                                            catch (Exception)
                                            {
                                                log.ErrorFormat("Failed to move WO to FAILED_TO_SEND folder ({0})", fInfo.Name);
                                                bNeedToDelete = true;
                                            }
                                        }
                                    }
                                }

                                // A failed delete is only logged; the file stays in place and is
                                // picked up again on a later pass.
                                if (bNeedToDelete)
                                {
                                    try
                                    {
                                        File.Delete(filePath);
                                    }
                                    catch (Exception ex)
                                    {
                                        log.ErrorFormat("Failed to delete WO: {0} ({1})", filePath, ex.Message);
                                    }
                                }

                                // Replies are written only for first-time sends; resends from
                                // FAILED_TO_SEND never produce a .WR.
                                if (!bIsBadFolder)
                                {
                                    if (awoReply.Collection.Count > 0)
                                    {
                                        // The reply path swaps only the extension: ...\E\req1.WO
                                        // gives ...\E\req1.WR in the same folder.
                                        string woReply = Path.GetDirectoryName(filePath) + "\\" + Path.GetFileNameWithoutExtension(filePath) + ".WR";
                                        string reason;
                                        if (!awoReply.WriteWO(woReply, true, out reason))
                                        {
                                            log.ErrorFormat("Failed to write out response WO: {0}\r\n{1}", woReply, reason);
                                        }
                                    }
                                }
                            }

                            // Checked after each handled file: once a folder has taken more than
                            // five minutes, its remaining files and all later folders wait for the
                            // next pass, so the loop gets back to its stop, configuration and poll
                            // checks.
                            if ((DateTime.Now - dtQueueStart).TotalMinutes > 5)
                            {
                                bStopProcessingMailEvent = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception escaping a pass ends the worker for good, because this catch sits
                // outside the loop.
                log.FatalFormat("Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex.ExceptionToString());
                log.FatalFormat("Exception Trace: {0}", ex.StackTrace);
            }
            finally
            {
                // Tells Stop that the worker has finished.
                GlobalVariables.g_eventStopInternal.Set();
                // Unless Stop set g_bNormalShutdown, a worker that ends on its own (parent gone,
                // changed configuration, resource limit, exception) asks the host to stop as well,
                // so the service does not keep running without a worker.
                if (!GlobalVariables.g_bNormalShutdown && hostControl != null)
                {
                    hostControl.Stop();
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        private static bool ReadEWSMail()
        {
            // Builds an EWS client from MAIL.xml, lists messages through ProcessMessage into
            // lstMessage and writes any kept ones to a single .WM file; returns the listing
            // result, or false on a token failure or exception.
            try
            {
                EWSMail mail = new EWSMail(GlobalVariables.g_ExchangeVersion, GlobalVariables.g_MailConfig.ews_configuration.ExchangeLogon);
                // An ExchangeUrl of msgraph, matched ignoring case, switches to app credentials:
                // the certificate thumbprint is used when set, otherwise the client secret, each
                // passed through EncryptOrDecryptPassword with the logon as key. Other URLs use an
                // OAuth token or the stored password.
                if (GlobalVariables.g_MailConfig.ews_configuration.ExchangeUrl?.ToLower() == "msgraph")
                {
                    mail.appId = GlobalVariables.g_MailConfig.ews_configuration.appId;
                    mail.tenantId = GlobalVariables.g_MailConfig.ews_configuration.tenantId;
                    if (!string.IsNullOrEmpty(GlobalVariables.g_MailConfig.ews_configuration.certificate_thumbprint))
                    {
                        mail.certificate_thumbprint = Utilities.EncryptOrDecryptPassword(GlobalVariables.g_MailConfig.ews_configuration.ExchangeLogon, GlobalVariables.g_MailConfig.ews_configuration.certificate_thumbprint, false);
                    }
                    else
                    {
                        mail.clientSecret = Utilities.EncryptOrDecryptPassword(GlobalVariables.g_MailConfig.ews_configuration.ExchangeLogon, GlobalVariables.g_MailConfig.ews_configuration.clientSecret, false);
                    }
                }
                else
                {
                    if (GlobalVariables.g_MailConfig.ews_configuration.UseOAuth)
                    {
                        var reason = string.Empty;
                        // Reuses the cached token while it is fresh and requests a new one
                        // otherwise; a failure ends the read with false.
                        if (!GetEWSToken(ref reason))
                        {
                            log.ErrorFormat("Failed to read EWS messages. Error: Could not get EWS access Token {0}", reason);
                            return false;
                        }
                        mail.EWSAccessToken = GlobalVariables.g_EWSAccessToken;
                    }
                    else
                    {
                        mail.ExchangePassword = Utilities.EncryptOrDecryptPassword(GlobalVariables.g_MailConfig.ews_configuration.ExchangeLogon, GlobalVariables.g_MailConfig.ews_configuration.ExchangePassword, false);
                    }
                }
                // The URL is applied after the credentials, for every URL value including msgraph.
                mail.SetExchangeUrl(GlobalVariables.g_MailConfig.ews_configuration.ExchangeUrl);
                // Comes from exchange_accept_expired_certificate, which defaults to true.
                mail.IgnoreExpiredCertificate = GlobalVariables.g_bExchangeAcceptExpiredCertificate;
                List<MailWOMessage> lstMessage = new List<MailWOMessage>();
                bool bResult;
                int unreadCount, newCount;

                // An empty Mailbox reads the logon's own inbox; otherwise the named mailbox is
                // listed.
                if (string.IsNullOrEmpty(GlobalVariables.g_MailConfig.ews_configuration.Mailbox))
                {
                    bResult = mail.ListMessage(new ProcessMessageCallback(ProcessMessage), lstMessage, out unreadCount, out newCount);
                }
                else
                {
                    bResult = mail.ListMessage(GlobalVariables.g_MailConfig.ews_configuration.Mailbox, new ProcessMessageCallback(ProcessMessage), lstMessage, out unreadCount, out newCount);
                }
                if (bResult)
                {
                    // newCount counts new messages seen, while lstMessage holds only those
                    // ProcessMessage kept, so the two can differ, for example in inbox share mode.
                    if (newCount > 0)
                    {
                        if (string.IsNullOrEmpty(GlobalVariables.g_MailConfig.ews_configuration.Mailbox))
                        {
                            log.InfoFormat("Found {0} new EWS message{1} in inbox", newCount, newCount > 1 ? "s" : "");
                        }
                        else
                        {
                            log.InfoFormat("Found {0} new EWS message{1} in mailbox '{2}'", newCount, newCount > 1 ? "s" : "", GlobalVariables.g_MailConfig.ews_configuration.Mailbox);
                        }
                    }
                    else
                    {
                        log.Debug("No new EWS messages found in inbox");
                    }

                    if (lstMessage.Count <= 0)
                    {
                        string string1;
                        if (string.IsNullOrEmpty(GlobalVariables.g_MailConfig.ews_configuration.Mailbox))
                        {
                            string1 = "No matching EWS messages found in inbox";
                        }
                        else
                        {
                            string1 = string.Format("No matching EWS messages found in mailbox '{0}'", GlobalVariables.g_MailConfig.ews_configuration.Mailbox);
                        }

                        // A quiet poll logs at Debug, but new messages that were all filtered out
                        // log at Info.
                        if (newCount > 0)
                        {
                            log.Info(string1);
                        }
                        else
                        {
                            log.Debug(string1);
                        }
                    }
                    else
                    {
                        log.InfoFormat("Downloaded {0} EWS Email messages", lstMessage.Count);

                        // All messages from one poll go into one work order file.
                        AAMWorkOrder awo = new AAMWorkOrder();
                        awo.Vendor = GlobalVariables.ProductName;
                        awo.Collection.AddRange(lstMessage);

                        // The file goes under MAIL_WO\<engine> with a GUID in its name,
                        // EMAIL_MESSAGES_{guid}.WM, so each poll writes a new file rather than
                        // replacing an earlier one.
                        string filePath = GlobalVariables.g_WOInputPath + "\\" + GlobalVariables.EngineName + "\\" + "EMAIL_MESSAGES_{" + Guid.NewGuid() + "}.WM";
                        string reason;
                        if (!awo.WriteWO(filePath, true, out reason))
                        {
                            log.ErrorFormat("Failed to write out email downloaded message WO: {0}\r\n{1}", filePath, reason);
                        }
                    }
                }
                else
                {
                    // errorMessage holds the client's own failure text.
                    log.ErrorFormat("Failed to read EWS messages. Error: {0}", mail.errorMessage);
                }
                return bResult;
            }
            catch (Exception ex)
            {
                log.FatalFormat("Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex.ExceptionToString());
                log.FatalFormat("Exception Trace: {0}", ex.StackTrace);
            }

            // Reached only after an exception has been logged.
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        private static bool ReadMAPIMail()
        {
            try
            {
                // The stored password is passed through EncryptOrDecryptPassword with Profile as
                // key, and that result is used even when ReadProfile names a different profile to
                // open.
                string password = Utilities.EncryptOrDecryptPassword(GlobalVariables.g_MailConfig.mapi_configuration.Profile, GlobalVariables.g_MailConfig.mapi_configuration.Password, false);
                MAPIMail mail = new MAPIMail(string.IsNullOrEmpty(GlobalVariables.g_MailConfig.mapi_configuration.ReadProfile) ?
                    GlobalVariables.g_MailConfig.mapi_configuration.Profile : GlobalVariables.g_MailConfig.mapi_configuration.ReadProfile,
                    password
                );

                List<MailWOMessage> lstMessage = new List<MailWOMessage>();
                int unreadCount, newCount;
                // Same flow as ReadEWSMail: ProcessMessage fills lstMessage, and kept messages are
                // written to one .WM file under this engine's folder.
                bool bResult = mail.ListMessage(new ProcessMessageCallback(ProcessMessage), lstMessage, out unreadCount, out newCount);
                if (bResult)
                {
                    if (newCount > 0)
                    {
                        log.InfoFormat("Found {0} new MAPI message{1} in inbox", newCount, newCount > 1 ? "s" : "");
                    }
                    else
                    {
                        log.Debug("No new MAPI messages found in inbox");
                    }

                    if (lstMessage.Count <= 0)
                    {
                        string string1 = "No matching MAPI messages found in inbox";

                        if (newCount > 0)
                        {
                            log.Info(string1);
                        }
                        else
                        {
                            log.Debug(string1);
                        }
                    }
                    else
                    {
                        log.InfoFormat("Downloaded {0} MAPI Email messages", lstMessage.Count);

                        AAMWorkOrder awo = new AAMWorkOrder();
                        awo.Vendor = GlobalVariables.ProductName;
                        awo.Collection.AddRange(lstMessage);

                        string filePath = GlobalVariables.g_WOInputPath + "\\" + GlobalVariables.EngineName + "\\" + "EMAIL_MESSAGES_{" + Guid.NewGuid() + "}.WM";
                        string reason;
                        if (!awo.WriteWO(filePath, true, out reason))
                        {
                            log.ErrorFormat("Failed to write out email downloaded message WO: {0}\r\n{1}", filePath, reason);
                        }
                    }
                }
                else
                {
                    log.ErrorFormat("Failed to read MAPI messages. Error: {0}", mail.errorMessage);
                }
                return bResult;
            }
            catch (Exception ex)
            {
                log.FatalFormat("Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex.ExceptionToString());
                log.FatalFormat("Exception Trace: {0}", ex.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        private static bool ReadInternetMail()
        {
            try
            {
                // Receive credentials are keyed by User rather than by a profile name.
                string password = Utilities.EncryptOrDecryptPassword(GlobalVariables.g_MailConfig.internet_receive_configuration.User, GlobalVariables.g_MailConfig.internet_receive_configuration.Password, false);
                List<MailWOMessage> lstMessage = new List<MailWOMessage>();
                int unreadCount, newCount;
                bool bResult;
                ArgentMailSSLStartModes sslMode;
                // An empty SSLMode defaults to STARTTLS and an empty Auth to NONE; non-empty
                // strings are converted by their extension methods.
                if (string.IsNullOrEmpty(GlobalVariables.g_MailConfig.internet_receive_configuration.SSLMode))
                {
                    sslMode = ArgentMailSSLStartModes.UseStartTLS;
                }
                else
                {
                    sslMode = GlobalVariables.g_MailConfig.internet_receive_configuration.SSLMode.GetArgentMailSSLStartMode();
                }
                ArgentMailAuthMechanisms auth;
                if (string.IsNullOrEmpty(GlobalVariables.g_MailConfig.internet_receive_configuration.Auth))
                {
                    auth = ArgentMailAuthMechanisms.NONE;
                }
                else
                {
                    auth = GlobalVariables.g_MailConfig.internet_receive_configuration.Auth.GetArgentMailAuthMechanism();
                }

                // Type IMAP4 uses ImapMail and any other type PopMail, both built from the same
                // host, user, password and port and given the same SSL mode and auth.
                if (GlobalVariables.g_MailConfig.internet_receive_configuration.Type == InternetReceiveMailConfig.InternetReceiveMailType.IMAP4)
                {
                    ImapMail mail = new ImapMail(GlobalVariables.g_MailConfig.internet_receive_configuration.Host,
                        GlobalVariables.g_MailConfig.internet_receive_configuration.User,
                        password, GlobalVariables.g_MailConfig.internet_receive_configuration.Port);

                    mail.SslStartMode = sslMode;
                    mail.ImapAuth = auth;

                    bResult = mail.ListMessage(new ProcessMessageCallback(ProcessMessage), lstMessage, out unreadCount, out newCount);
                    if (!bResult)
                    {
                        log.ErrorFormat("Failed to read IMAP messages. Error: {0}", mail.errorMessage);
                    }
                }
                else
                {
                    PopMail mail = new PopMail(GlobalVariables.g_MailConfig.internet_receive_configuration.Host,
                        GlobalVariables.g_MailConfig.internet_receive_configuration.User,
                        password, GlobalVariables.g_MailConfig.internet_receive_configuration.Port);

                    mail.SslStartMode = sslMode;
                    mail.PopAuth = auth;

                    bResult = mail.ListMessage(new ProcessMessageCallback(ProcessMessage), lstMessage, out unreadCount, out newCount);
                    if (!bResult)
                    {
                        log.ErrorFormat("Failed to read POP3 messages. Error: {0}", mail.errorMessage);
                    }
                }

                // On a failed listing the error was already logged above, and nothing is written.
                if (bResult)
                {
                    if (newCount > 0)
                    {
                        log.InfoFormat("Found {0} new message{1} in internet mail inbox", newCount, newCount > 1 ? "s" : "");
                    }
                    else
                    {
                        log.Debug("No new messages found in inbox");
                    }

                    if (lstMessage.Count <= 0)
                    {
                        string string1 = "No matching Internet messages found in inbox";

                        if (newCount > 0)
                        {
                            log.Info(string1);
                        }
                        else
                        {
                            log.Debug(string1);
                        }
                    }
                    else
                    {
                        log.InfoFormat("Downloaded {0} Internet Email messages", lstMessage.Count);

                        AAMWorkOrder awo = new AAMWorkOrder();
                        awo.Vendor = GlobalVariables.ProductName;
                        awo.Collection.AddRange(lstMessage);

                        string filePath = GlobalVariables.g_WOInputPath + "\\" + GlobalVariables.EngineName + "\\" + "EMAIL_MESSAGES_{" + Guid.NewGuid() + "}.WM";
                        string reason;
                        if (!awo.WriteWO(filePath, true, out reason))
                        {
                            log.ErrorFormat("Failed to write out email downloaded message WO: {0}\r\n{1}", filePath, reason);
                        }
                    }
                }
                return bResult;
            }
            catch (Exception ex)
            {
                log.FatalFormat("Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex.ExceptionToString());
                log.FatalFormat("Exception Trace: {0}", ex.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="subject"></param>
        /// <param name="message"></param>
        /// <param name="header"></param>
        /// <param name="data"></param>
        /// <param name="bSetReadFlag"></param>
        /// <param name="bShouldDelete"></param>
        /// <param name="bExitLoop"></param>
        /// <returns></returns>
        private static bool ProcessMessage(string sender, string subject, string message, string header, object data, out bool bSetReadFlag, out bool bShouldDelete, out bool bExitLoop)
        {
            // Defaults set before any work: mark as read, keep on the server, keep listing.
            // bShouldDelete becomes true only once the message has been added to the list.
            bSetReadFlag = true;
            bShouldDelete = false;
            bExitLoop = false;

            try
            {
                // In shared inbox mode only messages whose body contains one of the listed tokens
                // are taken; others return true with delete still false, so they stay on the
                // server, though flagged as read, and are logged only at Debug.
                if (GlobalVariables.g_bInboxShareMode)
                {
                    bool bSkip = false;
                    // The tokens are upper case and searched in the upper-cased body, so matching
                    // ignores case; a body containing "(answ:uid=12" matches.
                    string[] arrTriggers = new string[] { "(ANSW:UID=", "(MANT:UID=", "(NOAN:UID=", "(RESOLVE:UID=", "(SUSPEND:UID=" };
                    string message1 = message.ToUpper();
                    foreach (string trigger in arrTriggers)
                    {
                        if (message1.IndexOf(trigger) >= 0)
                        {
                            bSkip = true;
                            break;
                        }
                    }
                    if (!bSkip)
                    {
                        log.DebugFormat("(IGNORED) Message from {0}: {1}", sender, subject);
                        return true;
                    }
                }

                log.InfoFormat("Message from {0}: {1}", sender, subject);

                // data must be the List<MailWOMessage> handed to ListMessage; anything else leaves
                // lstMessage null, Add throws, and the catch returns false.
                List<MailWOMessage> lstMessage = data as List<MailWOMessage>;
                MailWOMessage emailWOMessage = new MailWOMessage();
                emailWOMessage.Sender = sender;
                emailWOMessage.Subject = subject;
                emailWOMessage.Message = message;

                lstMessage.Add(emailWOMessage);

                // Kept messages are deleted from the mailbox once they are in the list.
                bShouldDelete = true;
                return true;
            }
            catch
            {
                // A false return reports the failure to the lister; the out flags keep the
                // defaults set at the top.
                return false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="reason"></param>
        /// <returns></returns>
        private static bool GetEWSToken(ref string reason)
        {
            // Token cache: while the acquisition time plus g_EWSAccessToken_Keep_Minutes is not
            // yet past, the stored token is returned with no request. Example: with 5 minutes, a
            // token taken 4 minutes ago is reused and one taken 6 minutes ago is replaced.
            if (GlobalVariables.g_EWSAccessToken_Acquired_Time != null)
            {
                if (((DateTime)GlobalVariables.g_EWSAccessToken_Acquired_Time).AddMinutes(GlobalVariables.g_EWSAccessToken_Keep_Minutes) >= DateTime.Now)
                {
                    return true;
                }
            }

            bool bSuccess = false;
            string token = string.Empty;

            // A set thumbprint is tried first; its failure, or an empty thumbprint, falls through
            // to the client secret attempt.
            if (!string.IsNullOrEmpty(GlobalVariables.g_MailConfig.ews_configuration.certificate_thumbprint))
            {
                // Try thumbprint first because using certificate is more secure than client secret
                string password = Utilities.EncryptOrDecryptPassword(GlobalVariables.g_MailConfig.ews_configuration.ExchangeLogon, GlobalVariables.g_MailConfig.ews_configuration.certificate_thumbprint, false);
                // AzureCloudInstance goes through Int2Enum with AzurePublic given as its default
                // argument; reason is filled by the call on failure.
                bSuccess = EWSMail.GetEWSTokenWithThumbprintPS(GlobalVariables.g_MailConfig.ews_configuration.appId,
                    GlobalVariables.g_MailConfig.ews_configuration.tenantId,
                    password,
                    GlobalVariables.g_MailConfig.ews_configuration.AzureCloudInstance.Int2Enum<AzureCloudInstanceType>(AzureCloudInstanceType.AzureCloudInstance_AzurePublic),
                    ref token, ref reason);
                if (!bSuccess)
                {
                    log.ErrorFormat("Failed to acquire EWS token by Certificate Thumbprint ({0})", reason);
                }
            }
            if (!bSuccess)
            {
                string password = Utilities.EncryptOrDecryptPassword(GlobalVariables.g_MailConfig.ews_configuration.ExchangeLogon, GlobalVariables.g_MailConfig.ews_configuration.clientSecret, false);
                // Reached also after a failed thumbprint attempt, in which case reason is
                // overwritten by this attempt's result.
                bSuccess = EWSMail.GetEWSTokenWithClientSecretPS(GlobalVariables.g_MailConfig.ews_configuration.appId,
                    GlobalVariables.g_MailConfig.ews_configuration.tenantId,
                    password,
                    GlobalVariables.g_MailConfig.ews_configuration.AzureCloudInstance.Int2Enum<AzureCloudInstanceType>(AzureCloudInstanceType.AzureCloudInstance_AzurePublic),
                    ref token, ref reason);
                if (!bSuccess)
                {
                    log.ErrorFormat("Failed to acquire EWS token by Client Secret ({0})", reason);
                }
            }

            // Success stores token and time together; failure clears both, so the next call makes
            // a new request instead of reusing an old token.
            if (bSuccess)
            {
                GlobalVariables.g_EWSAccessToken = token;
                GlobalVariables.g_EWSAccessToken_Acquired_Time = DateTime.Now;
            }
            else
            {
                GlobalVariables.g_EWSAccessToken = string.Empty;
                GlobalVariables.g_EWSAccessToken_Acquired_Time = null;
            }
            return bSuccess;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="to"></param>
        /// <param name="cc"></param>
        /// <returns></returns>
        private static List<string> ParseCombinedRecipients(string to, string cc)
        {
            // Merges To and Cc into one list: split on commas and semicolons, trimmed, blanks and
            // case-insensitive duplicates dropped with the first spelling kept. Example: to "a@x;
            // B@x" and cc "b@x, c@x" give [a@x, B@x, c@x]. Bcc is not included.
            var lstRecipients = new List<string>();

            foreach (string s in new string[] { to, cc })
            {
                if (string.IsNullOrEmpty(s))
                {
                    continue;
                }

                string[] arrRcpt = Array.ConvertAll<string, string>(s.Split(new char[] { ',', ';' }), p => { return p.Trim(); });
                for (int i = 0; i < arrRcpt.Length; i++)
                {
                    string recipient = arrRcpt[i];
                    if (string.IsNullOrEmpty(recipient))
                    {
                        continue;
                    }

                    if (lstRecipients.Exists(r => string.Equals(r, recipient, StringComparison.OrdinalIgnoreCase)))
                    {
                        continue;
                    }

                    lstRecipients.Add(recipient);
                }
            }

            return lstRecipients;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="reason"></param>
        /// <returns></returns>
        private static bool IsInvalidRecipientError(string reason)
        {
            string[] signatures = new string[]
            {
                "At least one recipient is not valid",
                "400 Bad Request"
            };

            // A null or empty reason never counts as a recipient error.
            if (string.IsNullOrEmpty(reason))
            {
                return false;
            }

            foreach (string signature in signatures)
            {
                // Substring match ignoring case; the reason SendMailPerRecipient builds on total
                // failure starts with the first signature, so it matches too.
                if (reason.IndexOf(signature, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="req"></param>
        /// <param name="sendOne"></param>
        /// <param name="getError"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        private static bool SendMailPerRecipient(MailWOReq req, Func<string, bool> sendOne, Func<string> getError, ref string reason)
        {
            // Fallback after a whole send was rejected for a recipient: one copy goes to each To
            // and Cc address through sendOne. With one or no recipient there is nothing to split,
            // so false comes back and reason is left as it was.
            var recipients = ParseCombinedRecipients(req.Recipients, req.Cc);
            if (recipients.Count <= 1)
            {
                return false;
            }

            log.WarnFormat("Invalid recipient detected. Retrying one recipient at a time for: {0}", string.Join(", ", recipients.ToArray()));

            var successRecipients = new List<string>();
            var failedRecipients = new List<string>();

            // Each recipient is sent alone; the callers' lambdas pass null for Cc and Bcc, and
            // getError reads the client's last error right after each failure.
            foreach (string recipient in recipients)
            {
                if (sendOne(recipient))
                {
                    successRecipients.Add(recipient);
                    log.InfoFormat("Successfully sent message to {0}", recipient);
                }
                else
                {
                    failedRecipients.Add(recipient);
                    log.ErrorFormat("Failed to send message to {0}. Error: {1}", recipient, getError());
                }
            }

            // Any single success counts as success for the whole request and clears reason, so the
            // caller neither retries nor moves the work order; partial results are only logged.
            // Example: a and c sent, b failed gives true plus a warning naming b.
            if (successRecipients.Count > 0)
            {
                if (failedRecipients.Count > 0)
                {
                    log.WarnFormat("Partial send success. Sent to: {0}. Failed: {1}", string.Join(", ", successRecipients.ToArray()), string.Join(", ", failedRecipients.ToArray()));
                }

                reason = string.Empty;
                return true;
            }

            if (failedRecipients.Count > 0)
            {
                // Every recipient failed here; the new reason starts with the first signature, so
                // IsInvalidRecipientError stops the caller's retries and protocol fallback.
                reason = string.Format("At least one recipient is not valid. Failed to send to all recipients individually. Last error: {0}", getError());
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="req"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        private static bool SendEWSMail(MailWOReq req, out string reason)
        {
            // reason is cleared first so every return path hands back a defined string.
            reason = string.Empty;

            try
            {
                // Reached when a work order names EWS directly while EWS is not configured; false
                // comes back with a reason.
                if (GlobalVariables.g_MailConfig?.ews_configuration?.IsConfigured != true)
                {
                    reason = "Exchange mail (send) is not configured";
                    return false;
                }

                EWSMail mail = new EWSMail(GlobalVariables.g_ExchangeVersion, GlobalVariables.g_MailConfig.ews_configuration.ExchangeLogon);
                // Credentials are chosen as in ReadEWSMail, with the Azure cloud instance set as
                // well for msgraph.
                if (GlobalVariables.g_MailConfig.ews_configuration.ExchangeUrl?.ToLower() == "msgraph")
                {
                    mail.appId = GlobalVariables.g_MailConfig.ews_configuration.appId;
                    mail.tenantId = GlobalVariables.g_MailConfig.ews_configuration.tenantId;
                    if (!string.IsNullOrEmpty(GlobalVariables.g_MailConfig.ews_configuration.certificate_thumbprint))
                    {
                        mail.certificate_thumbprint = Utilities.EncryptOrDecryptPassword(GlobalVariables.g_MailConfig.ews_configuration.ExchangeLogon, GlobalVariables.g_MailConfig.ews_configuration.certificate_thumbprint, false);
                    }
                    else
                    {
                        mail.clientSecret = Utilities.EncryptOrDecryptPassword(GlobalVariables.g_MailConfig.ews_configuration.ExchangeLogon, GlobalVariables.g_MailConfig.ews_configuration.clientSecret, false);
                    }
                    mail.instance = GlobalVariables.g_MailConfig.ews_configuration.AzureCloudInstance.Int2Enum<AzureCloudInstanceType>(AzureCloudInstanceType.AzureCloudInstance_AzurePublic);
                }
                else
                {
                    if (GlobalVariables.g_MailConfig.ews_configuration.UseOAuth)
                    {
                        // A token failure returns with the reason that GetEWSToken filled in.
                        if (!GetEWSToken(ref reason))
                        {
                            return false;
                        }
                        mail.EWSAccessToken = GlobalVariables.g_EWSAccessToken;
                    }
                    else
                    {
                        mail.ExchangePassword = Utilities.EncryptOrDecryptPassword(GlobalVariables.g_MailConfig.ews_configuration.ExchangeLogon, GlobalVariables.g_MailConfig.ews_configuration.ExchangePassword, false);
                    }
                }
                mail.SetExchangeUrl(GlobalVariables.g_MailConfig.ews_configuration.ExchangeUrl);
                mail.IgnoreExpiredCertificate = GlobalVariables.g_bExchangeAcceptExpiredCertificate;
                List<string> lstAttachment;
                Dictionary<string, string> dicAttachmentName;
                List<string> lstTemporaryAttachment;
                // PrepareAttachments yields the paths to attach, their display names, and
                // temporary files that the finally block deletes after the send, whatever its
                // outcome.
                MailReqExtension.PrepareAttachments(req, out lstAttachment, out dicAttachmentName, out lstTemporaryAttachment);
                try
                {
                    bool bResult = mail.SendMessage(req.Recipients,
                        req.Importance, req.Subject,
                        req.Message, req.arrImage?.ToArray(), lstAttachment.ToArray(),
                        req.Cc, req.Bcc,
                        dicAttachmentName
                    );
                    if (bResult)
                    {
                        log.InfoFormat("Successfully sent messages to {0}", req.Recipients);
                        return true;
                    }
                    else
                    {
                        reason = mail.errorMessage;
                        log.ErrorFormat("Failed to send messages to {0}. Error: {1}", req.Recipients, mail.errorMessage);

                        // When the whole send was rejected for a recipient, the same client
                        // retries one address at a time; if that fallback fails, reason holds its
                        // text, or the first error when there were fewer than two recipients.
                        if (IsInvalidRecipientError(reason) &&
                            SendMailPerRecipient(req,
                                recipient => mail.SendMessage(recipient,
                                    req.Importance, req.Subject,
                                    req.Message, req.arrImage?.ToArray(), lstAttachment.ToArray(),
                                    null, null,
                                    dicAttachmentName),
                                () => mail.errorMessage,
                                ref reason))
                        {
                            return true;
                        }

                        // bResult is false on this path.
                        return bResult;
                    }
                }
                finally
                {
                    // Temporary attachments are removed even after a failure or exception; each
                    // failed delete is logged and the loop carries on.
                    foreach (string tmpFile in lstTemporaryAttachment)
                    {
                        try
                        {
                            File.Delete(tmpFile);
                        }
                        catch (Exception ex)
                        {
                            log.WarnFormat("Could not delete temporary attachment file: {0} ({1})", tmpFile, ex.ExceptionSimpleToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including those from PrepareAttachments, are logged and become
                // false; reason keeps whatever was set before the throw.
                log.FatalFormat("Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex.ExceptionToString());
                log.FatalFormat("Exception Trace: {0}", ex.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="req"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        private static bool SendMAPIMail(MailWOReq req, out string reason)
        {
            // Follows SendEWSMail for a MAPI profile: the configured check, password keyed by
            // Profile, shared attachment preparation, whole send then per-recipient fallback, and
            // cleanup of temporary attachments.
            reason = string.Empty;

            try
            {
                if (GlobalVariables.g_MailConfig?.mapi_configuration?.IsConfigured != true)
                {
                    reason = "MAPI mail (send) is not configured";
                    return false;
                }
                string password = Utilities.EncryptOrDecryptPassword(GlobalVariables.g_MailConfig.mapi_configuration.Profile, GlobalVariables.g_MailConfig.mapi_configuration.Password, false);
                // Sending always uses Profile; ReadProfile only affects ReadMAPIMail.
                MAPIMail mail = new MAPIMail(GlobalVariables.g_MailConfig.mapi_configuration.Profile, password);

                List<string> lstAttachment;
                Dictionary<string, string> dicAttachmentName;
                List<string> lstTemporaryAttachment;
                MailReqExtension.PrepareAttachments(req, out lstAttachment, out dicAttachmentName, out lstTemporaryAttachment);
                try
                {
                    // Cc and Bcc go with the whole send; the per-recipient fallback below drops
                    // both.
                    bool bResult = mail.SendMessage(req.Recipients,
                        req.Importance, req.Subject,
                        req.Message, req.arrImage?.ToArray(), lstAttachment.ToArray(),
                        req.Cc, req.Bcc,
                        dicAttachmentName
                    );
                    if (bResult)
                    {
                        log.InfoFormat("Successfully sent messages to {0}", req.Recipients);
                        return true;
                    }
                    else
                    {
                        reason = mail.errorMessage;
                        log.ErrorFormat("Failed to send messages to {0}. Error: {1}", req.Recipients, mail.errorMessage);

                        if (IsInvalidRecipientError(reason) &&
                            SendMailPerRecipient(req,
                                recipient => mail.SendMessage(recipient,
                                    req.Importance, req.Subject,
                                    req.Message, req.arrImage?.ToArray(), lstAttachment.ToArray(),
                                    null, null,
                                    dicAttachmentName),
                                () => mail.errorMessage,
                                ref reason))
                        {
                            return true;
                        }

                        return bResult;
                    }
                }
                finally
                {
                    foreach (string tmpFile in lstTemporaryAttachment)
                    {
                        try
                        {
                            File.Delete(tmpFile);
                        }
                        catch (Exception ex)
                        {
                            log.WarnFormat("Could not delete temporary attachment file: {0} ({1})", tmpFile, ex.ExceptionSimpleToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.FatalFormat("Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex.ExceptionToString());
                log.FatalFormat("Exception Trace: {0}", ex.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="req"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        private static bool SendSmtpMail(MailWOReq req, out string reason)
        {
            reason = string.Empty;

            try
            {
                // Only Host is tested here, unlike the IsConfigured test used when building
                // protocol lists, so a work order naming SMTP is attempted whenever a host is set.
                if (string.IsNullOrEmpty(GlobalVariables.g_MailConfig?.internet_send_configuration?.Host))
                {
                    reason = "SMTP mail (send) is not configured";
                    return false;
                }
                // The constructor takes Host, Profile and Port; Profile also keys the stored
                // password when UsePassword is set.
                SmtpMail mail = new SmtpMail(GlobalVariables.g_MailConfig.internet_send_configuration.Host,
                    GlobalVariables.g_MailConfig.internet_send_configuration.Profile,
                    GlobalVariables.g_MailConfig.internet_send_configuration.Port
                );
                // Same defaults as for receiving: an empty SSLMode means STARTTLS and an empty
                // SmtpAuth means NONE.
                if (string.IsNullOrEmpty(GlobalVariables.g_MailConfig.internet_send_configuration.SSLMode))
                {
                    mail.SslStartMode = ArgentMailSSLStartModes.UseStartTLS;
                }
                else
                {
                    mail.SslStartMode = GlobalVariables.g_MailConfig.internet_send_configuration.SSLMode.GetArgentMailSSLStartMode();
                }
                if (string.IsNullOrEmpty(GlobalVariables.g_MailConfig.internet_send_configuration.SmtpAuth))
                {
                    mail.SmtpAuth = ArgentMailAuthMechanisms.NONE;
                }
                else
                {
                    mail.SmtpAuth = GlobalVariables.g_MailConfig.internet_send_configuration.SmtpAuth.GetArgentMailAuthMechanism();
                }

                // Sender, reply-to, return path and message domain are copied from MAIL.xml as
                // given, empty values included.
                mail.SenderName = GlobalVariables.g_MailConfig.internet_send_configuration.SendName;
                mail.SenderAlternativeAddress = GlobalVariables.g_MailConfig.internet_send_configuration.SendAddress;
                mail.ReplyToName = GlobalVariables.g_MailConfig.internet_send_configuration.ReplyToName;
                mail.ReplyToAddress = GlobalVariables.g_MailConfig.internet_send_configuration.ReplyAddress;
                mail.ReturnPath = GlobalVariables.g_MailConfig.internet_send_configuration.ReturnPath;
                mail.MessageDomain = GlobalVariables.g_MailConfig.internet_send_configuration.MessageDomain;

                // Without UsePassword no sender password is set on the client.
                if (GlobalVariables.g_MailConfig.internet_send_configuration.UsePassword)
                {
                    mail.SenderPassword = Utilities.EncryptOrDecryptPassword(GlobalVariables.g_MailConfig.internet_send_configuration.Profile, GlobalVariables.g_MailConfig.internet_send_configuration.Password, false);
                }
                // bSent is set before each successful return so the finally block can tell success
                // from failure.
                bool bSent = false;
                List<string> lstAttachment;
                Dictionary<string, string> dicAttachmentName;
                List<string> lstTemporaryAttachment;
                MailReqExtension.PrepareAttachments(req, out lstAttachment, out dicAttachmentName, out lstTemporaryAttachment);
                try
                {
                    // Cc and Bcc go with the whole send; the per-recipient fallback below passes
                    // null for both.
                    bool bResult = mail.SendMessage(req.Recipients,
                        req.Importance, req.Subject,
                        req.Message, req.arrImage?.ToArray(), lstAttachment.ToArray(),
                        req.Cc, req.Bcc,
                        dicAttachmentName
                    );
                    if (bResult)
                    {
                        log.InfoFormat("Successfully sent messages to {0}", req.Recipients);
                        bSent = true;
                        return true;
                    }
                    else
                    {
                        reason = mail.errorMessage;
                        log.ErrorFormat("Failed to send messages to {0} ({1})", req.Recipients, mail.errorMessage);

                        if (IsInvalidRecipientError(reason) &&
                            SendMailPerRecipient(req,
                                recipient => mail.SendMessage(recipient,
                                    req.Importance, req.Subject,
                                    req.Message, req.arrImage?.ToArray(), lstAttachment.ToArray(),
                                    null, null,
                                    dicAttachmentName),
                                () => mail.errorMessage,
                                ref reason))
                        {
                            bSent = true;
                            return true;
                        }
                    }
                }
                finally
                {
                    // Inline image files are removed once the send has succeeded.
                    if (bSent && req.arrImage?.Count > 0)
                    {
                        // After a failed send the image files stay in place, so a later resend of
                        // the same request can attach them again.
                        foreach (string tmpFile in req.arrImage)
                        {
                            try
                            {
                                File.Delete(tmpFile);
                            }
                            catch (Exception ex)
                            {
                                log.WarnFormat("Could not delete temporary image file: {0} ({1})", tmpFile, ex.ExceptionSimpleToString());
                            }
                        }
                    }
                    // Temporary attachments, unlike images, are removed whatever the outcome.
                    foreach (string tmpFile in lstTemporaryAttachment)
                    {
                        try
                        {
                            File.Delete(tmpFile);
                        }
                        catch (Exception ex)
                        {
                            log.WarnFormat("Could not delete temporary attachment file: {0} ({1})", tmpFile, ex.ExceptionSimpleToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.FatalFormat("Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex.ExceptionToString());
                log.FatalFormat("Exception Trace: {0}", ex.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="wo"></param>
        /// <param name="reqList"></param>
        /// <returns></returns>
        private static bool ReadOneMailReqWO(string wo, out List<MailWOReq> reqList)
        {
            // reqList is created before the try, so callers always get a list, empty on failure.
            reqList = new List<MailWOReq>();

            try
            {
                string uidType, adapter, origin;
                List<WOBase> lstWO;
                string reason;
                bool bOriginXml;
                // The file is read with type AAM_UNKNOWN; of the outputs, only lstWO and reason
                // are used afterwards.
                if (!AAMWorkOrder.ReadWO(wo,
                    false,
                    AAMWorkOrder.AAMWorkOrderType.AAM_UNKNOWN,
                    out uidType, out adapter, out origin,
                    out lstWO, out reason,
                    out bOriginXml))
                {
                    log.ErrorFormat("Failed to read WO: {0}", wo);
                    log.Error(reason);
                    return false;
                }
                // Only MailWOReq items are kept and the rest are dropped. A readable file with
                // none yields true and an empty list, and the caller then neither deletes nor
                // moves it.
                foreach (WOBase req in lstWO)
                {
                    if (req is MailWOReq)
                    {
                        reqList.Add(req as MailWOReq);
                    }
                }

                log.DebugFormat("De-serialized WO: {0}", wo);

                return true;
            }
            catch (Exception ex)
            {
                log.FatalFormat("Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex.ExceptionToString());
                log.FatalFormat("Exception Trace: {0}", ex.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Console_CancelKeyPress(object sender, ConsoleCancelEventArgs e)
        {
            // Ctrl-C in console mode requests shutdown through SignalShutDown.
            try
            {
                log.Info("Ctrl-C detected. Shutting down service");
                GlobalVariables.SignalShutDown(1854);
                // Setting Cancel keeps the key press from ending the process itself, so shutdown
                // goes through the normal stop path.
                e.Cancel = true;
            }
            catch (Exception ex)
            {
                log.FatalFormat("Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex.Message);
                log.FatalFormat("Exception Trace: {0}", ex.StackTrace);
            }
        }

        #endregion

        #region Service Initialization Functions

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        private static bool ConfigureLogger()
        {
            try
            {
                // DEBUG_LEVEL from app settings is used only when no level was set before; a
                // missing key becomes empty.
                if (string.IsNullOrEmpty(GlobalVariables.g_DebugLevel))
                {
                    GlobalVariables.g_DebugLevel = ConfigurationManager.AppSettings["DEBUG_LEVEL"] ?? string.Empty;
                }
                Log4NetWrapper l4nw = new Log4NetWrapper();
                // Warnings and errors go to the relative path
                // Warning_And_Errors\Email_Warning_And_Errors.txt. Any exception makes this return
                // false, and Initialize ignores the result.
                return l4nw.ConfigureLog4Net(false, "Warning_And_Errors\\Email_Warning_And_Errors.txt", true, false, false);
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        private static bool Initialize()
        {
            try
            {
                // The alias is read once: from the AAM service configuration when
                // GetAAMSvcConfiguration returns one, otherwise from this program's own
                // appSettings.
                if (string.IsNullOrEmpty(GlobalVariables.g_EngineAlias))
                {
                    System.Configuration.Configuration config = GlobalVariables.GetAAMSvcConfiguration(Utilities.GetCurrentAssemblyDirectory());
                    if (config == null)
                    {
                        GlobalVariables.g_EngineAlias = ConfigurationManager.AppSettings["alias"];
                    }
                    else
                    {
                        GlobalVariables.g_EngineAlias = config.AppSettings.Settings["alias"]?.Value;
                    }
                }

                // The logger is set up after the alias is known and before anything is logged.
                ConfigureLogger();

                log.Info(Utilities.PairValues("AppDomain", AppDomain.CurrentDomain.FriendlyName));

                log.Info(Utilities.PairValues("Product Name", GlobalVariables.ProductName));

                log.Info(Utilities.PairValues("Product Version", string.Format("{0} (Build Version: {1})", GlobalVariables.ProductDisplayVersion, GlobalVariables.ProductVersion)));
                // An alias equal to the machine name, ignoring case, or an empty one is stored as
                // empty, so only a distinct alias is logged and kept.
                if (!string.IsNullOrEmpty(GlobalVariables.g_EngineAlias) &&
                    string.Compare(GlobalVariables.g_EngineAlias, Environment.MachineName, true) != 0)
                {
                    log.Info(Utilities.PairValues("Generator Machine Name", Environment.MachineName));
                    log.Info(Utilities.PairValues("Generator Alias", GlobalVariables.g_EngineAlias));
                }
                else
                {
                    GlobalVariables.g_EngineAlias = string.Empty;
                }

                try
                {
                    // The Global\ prefix makes the event visible across sessions. Finding it
                    // already made, or any failure to create it, ends initialization, and the log
                    // reports it as another running instance.
                    GlobalVariables.g_eventStop = new EventWaitHandle(false, EventResetMode.ManualReset, @"Global\" + "AAMMailSharp@" + GlobalVariables.EngineName, out bool createdNew);
                    if (!createdNew)
                        throw new InvalidOperationException();
                }
                catch
                {
                    log.InfoFormat("Single instance of {0} is allowed", Path.GetFileName(Assembly.GetEntryAssembly().Location));
                    return false;
                }

                // A second named event, created unset; the main loop sets it while a queue is too
                // long, and other processes can open it by the same name.
                GlobalVariables.g_eventLongQueue = new EventWaitHandle(false, EventResetMode.ManualReset, @"Global\" + "MailLongQueue@" + GlobalVariables.EngineName);

                // Work orders live in MAIL_WO beside the assembly, one subfolder per engine; only
                // this engine's folder is created here, but the main loop handles every subfolder
                // it finds.
                GlobalVariables.g_WOInputPath = Utilities.GetCurrentAssemblyDirectory() + "\\MAIL_WO";
                string woInPath = GlobalVariables.g_WOInputPath + "\\" + GlobalVariables.EngineName;
                if (!Directory.Exists(woInPath))
                {
                    try
                    {
                        Utilities.MyCreateDirectory(woInPath);
                        log.DebugFormat("CREATED WO directory: {0}", woInPath);
                    }
                    catch (Exception ex)
                    {
                        log.FatalFormat("Could not create WO directory '{0}' ({1})", woInPath, ex.Message);
                        return false;
                    }
                }

                string temp;

                // Each numeric setting is clamped: missing or unparsable gives a default, and
                // out-of-range values are pulled into range. retry_delay defaults to 30, zero or
                // less gives 3, over 300 gives 300; "500" becomes 300 and "x" becomes 30.
                temp = ConfigurationManager.AppSettings["retry_delay"];
                if (!Int32.TryParse(temp, out GlobalVariables.g_iSendDelay))
                {
                    GlobalVariables.g_iSendDelay = 30;
                }
                else if (GlobalVariables.g_iSendDelay <= 0)
                {
                    GlobalVariables.g_iSendDelay = 3;
                }
                else if (GlobalVariables.g_iSendDelay > 300)
                {
                    GlobalVariables.g_iSendDelay = 300;
                }
                log.Info(Utilities.PairValues("Retry Delay", string.Format("{0:n0} seconds", GlobalVariables.g_iSendDelay)));

                // send_retry counts extra attempts per protocol: default 3, zero or less gives 0
                // (a single attempt), capped at 10.
                temp = ConfigurationManager.AppSettings["send_retry"];
                if (!Int32.TryParse(temp, out GlobalVariables.g_iSendRetry))
                {
                    GlobalVariables.g_iSendRetry = 3;
                }
                else if (GlobalVariables.g_iSendRetry <= 0)
                {
                    GlobalVariables.g_iSendRetry = 0;
                }
                else if (GlobalVariables.g_iSendRetry > 10)
                {
                    GlobalVariables.g_iSendRetry = 10;
                }
                log.Info(Utilities.PairValues("Retry Count", GlobalVariables.g_iSendRetry.ToString("n0")));

                // loop_interval in seconds: default 3, zero or less also 3, capped at 60.
                temp = ConfigurationManager.AppSettings["loop_interval"];
                if (!Int32.TryParse(temp, out GlobalVariables.g_iLoopInterval))
                {
                    GlobalVariables.g_iLoopInterval = 3;
                }
                else if (GlobalVariables.g_iLoopInterval <= 0)
                {
                    GlobalVariables.g_iLoopInterval = 3;
                }
                else if (GlobalVariables.g_iLoopInterval > 60)
                {
                    GlobalVariables.g_iLoopInterval = 60;
                }
                log.Info(Utilities.PairValues("Loop Interval", string.Format("{0:n0} seconds", GlobalVariables.g_iLoopInterval)));

                temp = ConfigurationManager.AppSettings["poll_interval"];
                // poll_interval is in seconds. Without a positive value the inbox is not polled.
                if (Int32.TryParse(temp, out int iPollInterval) && iPollInterval > 0)
                {
                    // Only a positive value is stored; other values leave g_iPollInterval
                    // untouched here.
                    GlobalVariables.g_iPollInterval = iPollInterval;
                }

                // max_resend_hours limits how long files may stay in FAILED_TO_SEND: default 24,
                // zero or less gives 1, capped at 24.
                temp = ConfigurationManager.AppSettings["max_resend_hours"];
                if (!Int32.TryParse(temp, out GlobalVariables.g_BadMailRetainHours))
                {
                    GlobalVariables.g_BadMailRetainHours = 24;
                }
                else if (GlobalVariables.g_BadMailRetainHours <= 0)
                {
                    GlobalVariables.g_BadMailRetainHours = 1;
                }
                else if (GlobalVariables.g_BadMailRetainHours > 24)
                {
                    GlobalVariables.g_BadMailRetainHours = 24;
                }
                log.Info(Utilities.PairValues("Bad Mail Retention", string.Format("{0:n0} hours", GlobalVariables.g_BadMailRetainHours)));

                // wait_resend_minutes is the gap between visits to FAILED_TO_SEND: default 5, zero
                // or less gives 1, capped at 60.
                temp = ConfigurationManager.AppSettings["wait_resend_minutes"];
                if (!Int32.TryParse(temp, out GlobalVariables.g_BadMailRetryMinutes))
                {
                    GlobalVariables.g_BadMailRetryMinutes = 5;
                }
                else if (GlobalVariables.g_BadMailRetryMinutes <= 0)
                {
                    GlobalVariables.g_BadMailRetryMinutes = 1;
                }
                else if (GlobalVariables.g_BadMailRetryMinutes > 60)
                {
                    GlobalVariables.g_BadMailRetryMinutes = 60;
                }

                log.Info(Utilities.PairValues("Bad Mail Retry Wait", string.Format("{0:n0} minutes", GlobalVariables.g_BadMailRetryMinutes)));

                // queue_warn_limit is the file count above which g_eventLongQueue is set: default
                // 100, zero or less also 100, capped at 1000.
                temp = ConfigurationManager.AppSettings["queue_warn_limit"];
                if (!Int32.TryParse(temp, out GlobalVariables.g_iLongQueueLimit))
                {
                    GlobalVariables.g_iLongQueueLimit = 100;
                }
                else if (GlobalVariables.g_iLongQueueLimit <= 0)
                {
                    GlobalVariables.g_iLongQueueLimit = 100;
                }
                else if (GlobalVariables.g_iLongQueueLimit > 1000)
                {
                    GlobalVariables.g_iLongQueueLimit = 1000;
                }
                log.Info(Utilities.PairValues("Queue Length Limit", GlobalVariables.g_iLongQueueLimit.ToString("n0")));

                // exchange_version names are matched ignoring case; an empty or unknown name falls
                // back to EXCHANGE_SERVER_VERSION_2007_SP1.
                temp = ConfigurationManager.AppSettings["exchange_version"];
                if (string.IsNullOrEmpty(temp))
                {
                    GlobalVariables.g_ExchangeVersion = ExchangeServerVersion.EXCHANGE_SERVER_VERSION_2007_SP1;
                }
                else if (string.Compare(temp, "Exchange2007_SP1", true) == 0
                    )
                {
                    GlobalVariables.g_ExchangeVersion = ExchangeServerVersion.EXCHANGE_SERVER_VERSION_2007_SP1;
                }
                else if (string.Compare(temp, "Exchange2010", true) == 0
                )
                {
                    GlobalVariables.g_ExchangeVersion = ExchangeServerVersion.EXCHANGE_SERVER_VERSION_2010;
                }
                else if (string.Compare(temp, "Exchange2010_SP1", true) == 0
                    )
                {
                    GlobalVariables.g_ExchangeVersion = ExchangeServerVersion.EXCHANGE_SERVER_VERSION_2010_SP1;
                }
                else if (string.Compare(temp, "Exchange2010_SP2", true) == 0
                    )
                {
                    GlobalVariables.g_ExchangeVersion = ExchangeServerVersion.EXCHANGE_SERVER_VERSION_2010_SP2;
                }
                else if (string.Compare(temp, "Exchange2013", true) == 0
                    )
                {
                    GlobalVariables.g_ExchangeVersion = ExchangeServerVersion.EXCHANGE_SERVER_VERSION_2013;
                }
                else if (string.Compare(temp, "Exchange2013_SP1", true) == 0
                    )
                {
                    GlobalVariables.g_ExchangeVersion = ExchangeServerVersion.EXCHANGE_SERVER_VERSION_2013_SP1;
                }
                else
                {
                    // Default backward compatible version
                    GlobalVariables.g_ExchangeVersion = ExchangeServerVersion.EXCHANGE_SERVER_VERSION_2007_SP1;
                }
                log.Info(Utilities.PairValues("EWS Compatibility", Utilities.GetEnumDescription<ExchangeServerVersion>(GlobalVariables.g_ExchangeVersion)));

                temp = ConfigurationManager.AppSettings["exchange_accept_expired_certificate"];
                // A missing or unparsable value means true; only a parsable "false" turns it off.
                if (!Boolean.TryParse(temp, out GlobalVariables.g_bExchangeAcceptExpiredCertificate))
                {
                    GlobalVariables.g_bExchangeAcceptExpiredCertificate = true;
                }
                log.Info(Utilities.PairValues("Accept Expired Exchange Certificate", GlobalVariables.g_bExchangeAcceptExpiredCertificate ? "Yes" : "No"));

                temp = ConfigurationManager.AppSettings["ews_token_retire_minutes"];
                // ews_token_retire_minutes has no range check, so any integer is kept, and missing
                // or unparsable gives 5. With 0 a cached token is reused only until the clock
                // passes its acquisition time.
                if (string.IsNullOrEmpty(temp) || !Int32.TryParse(temp, out GlobalVariables.g_EWSAccessToken_Keep_Minutes))
                {
                    GlobalVariables.g_EWSAccessToken_Keep_Minutes = 5;
                }
                log.Info(Utilities.PairValues("EWS Token Retire Minutes", GlobalVariables.g_EWSAccessToken_Keep_Minutes.ToString("n0")));

                // "1" or "true" in any case turns shared mode on; anything else, including a
                // missing key, turns it off.
                temp = ConfigurationManager.AppSettings["inbox_shared_mode"];
                if (!string.IsNullOrEmpty(temp))
                {
                    if (temp == "1" || temp.ToUpper() == "TRUE")
                    {
                        GlobalVariables.g_bInboxShareMode = true;
                    }
                    else
                    {
                        GlobalVariables.g_bInboxShareMode = false;
                    }
                }
                else
                {
                    GlobalVariables.g_bInboxShareMode = false;
                }
                log.Info(Utilities.PairValues("Inbox Share Mode", GlobalVariables.g_bInboxShareMode ? "Yes" : "No"));

                GlobalVariables.g_ResourceLimit = new ResourceLimit(true, false);

                // MAIL.xml sits beside the assembly; when absent, a default MailConfig is
                // serialized there, and a write failure is only logged while initialization still
                // succeeds.
                GlobalVariables.g_MailConfigXml = Utilities.GetCurrentAssemblyDirectory() + "\\MAIL.xml";

                if (!File.Exists(GlobalVariables.g_MailConfigXml))
                {
                    MailConfig mailConfig = new MailConfig();
                    try
                    {
                        Utilities.XmlSerializeToFile<MailConfig>(GlobalVariables.g_MailConfigXml, mailConfig);
                    }
                    catch (Exception ex)
                    {
                        log.ErrorFormat("Failed to write out Mail configuration file: {0} ({1})", GlobalVariables.g_MailConfigXml, ex.Message);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                log.FatalFormat("Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex.ExceptionToString());
                log.FatalFormat("Exception Trace: {0}", ex.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        private static bool ReadMailConfigXml()
        {
            try
            {
                // A missing file clears the config and protocol order and returns false without
                // touching g_MailConfigXmlInfo, so the main loop tries again on its next pass.
                if (!File.Exists(GlobalVariables.g_MailConfigXml))
                {
                    GlobalVariables.g_MailConfig = null;
                    lock (GlobalVariables.g_lckProtocolOrders)
                    {
                        GlobalVariables.g_ProtocolOrders = null;
                    }
                    return false;
                }

                // FileShare.ReadWrite lets the file be opened while another process has it open
                // for writing.
                using (FileStream fsIn = new FileStream(GlobalVariables.g_MailConfigXml, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(MailConfig));

                    // DTDs are ignored and no resolver is set, so no external resources are loaded
                    // while parsing.
                    XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                    using (XmlReader reader = XmlReader.Create(fsIn, readerSettings))
                    {
                        GlobalVariables.g_MailConfig = (MailConfig)deserializer.Deserialize(reader);
                    }

                    // Snapshot taken only after a successful parse; the main loop compares later
                    // file info against it to spot changes.
                    GlobalVariables.g_MailConfigXmlInfo = MyFileInfo.GetFileInfo(GlobalVariables.g_MailConfigXml);

                    // AlternativeProtocols is a comma list, trimmed and matched ignoring case;
                    // mapi maps to ARGENT_MAIL_TYPE_LOCAL, unknown names are logged and dropped,
                    // duplicates kept. Example: "SMTP, ews, fax" gives [SMTP, EWS] plus a warning.
                    // An all-unknown list gives an empty array, which the main loop treats like no
                    // list.
                    if (!string.IsNullOrEmpty(GlobalVariables.g_MailConfig.AlternativeProtocols))
                    {
                        var lstType = new List<MailType>();
                        foreach (string protocol in Array.ConvertAll<string, string>(GlobalVariables.g_MailConfig.AlternativeProtocols.Split(new char[] { ',' }), p => { return p.Trim(); }))
                        {
                            switch (protocol.ToLower())
                            {
                                case "smtp":
                                    lstType.Add(MailType.ARGENT_MAIL_TYPE_SMTP);
                                    break;

                                case "ews":
                                    lstType.Add(MailType.ARGENT_MAIL_TYPE_EWS);
                                    break;

                                case "mapi":
                                    lstType.Add(MailType.ARGENT_MAIL_TYPE_LOCAL);
                                    break;

                                default:
                                    log.WarnFormat("Unrecognized Protocol: {0}", protocol);
                                    break;
                            }
                        }
                        lock (GlobalVariables.g_lckProtocolOrders)
                        {
                            GlobalVariables.g_ProtocolOrders = lstType.ToArray();
                        }
                        log.Info(Utilities.PairValues("Alternative Protocol Order", GlobalVariables.g_MailConfig.AlternativeProtocols));
                    }
                    else
                    {
                        // With no list the main loop picks the first configured of SMTP, EWS and
                        // MAPI for requests that name no protocol.
                        lock (GlobalVariables.g_lckProtocolOrders)
                        {
                            GlobalVariables.g_ProtocolOrders = null;
                        }
                        log.Info(Utilities.PairValues("Alternative Protocol Order", "Not Used"));
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                log.FatalFormat("Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex.ExceptionToString());
                log.FatalFormat("Exception Trace: {0}", ex.StackTrace);
            }

            return false;
        }
        #endregion

        /// <summary>
        /// 
        /// </summary>
        /// <param name="hostControl"></param>
        /// <returns></returns>
        public bool Start(HostControl hostControl)
        {
            try
            {
                // The worker runs on a background thread so it does not hold the process open;
                // hostControl travels as the thread argument.
                new Thread(ServiceMainProc) { IsBackground = true }.Start(hostControl);

                // An informational entry with event id 1000 goes to the Windows event log.
                Utilities.WriteOmegaEventLog(GlobalVariables.OmegaServiceDisplayName + " Service starts", EventLogEntryType.Information, 1000, "Argent Mail Generator");
                return true;
            }
            catch (Exception ex)
            {
                log.FatalFormat("Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex.ExceptionSimpleToString());
                log.FatalFormat("Exception Trace: {0}", ex.StackTrace);
                // A failed start stops the host, and false is returned.
                hostControl.Stop();
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="hostControl"></param>
        /// <returns></returns>
        public bool Stop(HostControl hostControl)
        {
            try
            {
                log.Info("Service is stopping...");
                // Set before signaling so the worker's finally block does not call
                // hostControl.Stop while this stop is running.
                GlobalVariables.g_bNormalShutdown = true;
                GlobalVariables.SignalShutDown(2407);

                // Waits up to 30 rounds of 3 seconds (90 seconds) for g_eventStopInternal, each
                // round asking Topshelf for 10 more seconds. bBackWorkerExited stays true only
                // when no signal arrived in time; a signal sets it false and breaks.
                bool bBackWorkerExited = true;
                for (int i = 0; i < 30; i++)
                {
                    hostControl.RequestAdditionalTime(TimeSpan.FromSeconds(10));
                    if (GlobalVariables.g_eventStopInternal.WaitOne(3000))
                    {
                        bBackWorkerExited = false;
                        break;
                    }
                    log.Info("Waiting...");
                }

                // True here leads to the warning entry about an abandoned worker; that background
                // thread may still be running.
                if (bBackWorkerExited)
                {
                    Utilities.WriteOmegaEventLog(GlobalVariables.OmegaServiceDisplayName + " Service is stopped and background worker thread abandoned", EventLogEntryType.Warning, 1000, "Argent Mail Generator");
                }
                else
                {
                    Utilities.WriteOmegaEventLog(GlobalVariables.OmegaServiceDisplayName + " Service is stopped", EventLogEntryType.Information, 1000, "Argent Mail Generator");
                }
                Utilities.FlushLogger(log);
            }
            catch (Exception ex)
            {
                log.FatalFormat("Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex.ExceptionSimpleToString());
                log.FatalFormat("Exception Trace: {0}", ex.StackTrace);
            }

            // Always reports success to Topshelf, even after an exception.
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        public static void Configure()
        {
            // Initialize runs before Topshelf; on failure, such as a second instance, the host is
            // never started.
            if (!Initialize())
            {
                return;
            }
            HostFactory.Run(configure =>
            {
                configure.Service<MyService>(service =>
                {
                    service.ConstructUsing(s => new MyService());
                    service.WhenStarted((s, hostControl) => s.Start(hostControl));
                    service.WhenStopped((s, hostControl) => s.Stop(hostControl));
                });
                // Start gets 60 seconds and stop 120, which covers the 90-second wait in Stop.
                configure.SetStartTimeout(TimeSpan.FromSeconds(60));
                configure.SetStopTimeout(TimeSpan.FromSeconds(60 * 2));
                // RunAsPrompt makes Topshelf ask for the service account credentials at install
                // time.
                configure.RunAsPrompt();

                configure.SetServiceName(GlobalVariables.OmegaServiceName);
                configure.SetDisplayName(GlobalVariables.OmegaServiceDisplayName);
                configure.SetDescription(GlobalVariables.OmegaServiceDescription);
            });
        }

        /// <summary>
        /// 
        /// </summary>
        public static void RunACL()
        {
            // Console mode: the same initialization, a Ctrl-C handler, and Start(null), so the
            // worker's finally block never calls hostControl.Stop.
            if (!Initialize())
            {
                return;
            }
            Console.CancelKeyPress += new ConsoleCancelEventHandler(Console_CancelKeyPress);
            MyService service = new MyService();
            service.Start(null);
            // Blocks this thread until g_eventStop is signaled.
            GlobalVariables.g_eventStop.WaitOne();
        }
    }
}
