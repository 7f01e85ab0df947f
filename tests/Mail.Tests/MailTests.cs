using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AAMCommon;
using AAMWO;
using ArgentMail;
using MimeKit;
using PelvatraCommon;
using Xunit;

namespace Mail.Tests
{
    public class MailTests
    {
        private static string Request(Norlator norlator, string name, MailWOReq req)
        {
            var wo = new AAMWorkOrder { Vendor = "TEST" };
            wo.Collection.Add(req);
            string file = Path.Combine(norlator.Queue, name + ".WO");
            Assert.True(wo.WriteWO(file, true, out string err), err);
            return file;
        }

        private static MailWORes Reply(string file)
        {
            Assert.True(AAMWorkOrder.ReadWO(file, false, AAMWorkOrder.AAMWorkOrderType.MIXED_REQ, out _, out _, out _,
                out List<WOBase> entries, out string err, out _), err);
            return Assert.IsType<MailWORes>(Assert.Single(entries));
        }

        [Fact]
        public void TwoRequestsAreDeliveredWithTheirAttachmentsAndRepliesSaySo()
        {
            using (var smtp = new MailServer(MailServer.Protocol.SMTP).Start())
            using (var norlator = new Norlator(Norlator.Smtp(smtp.Port)))
            {
                string onDisk = Path.Combine(norlator.Folder, "report.csv");
                File.WriteAllText(onDisk, "a,b\n1,2\n");
                var first = new MailWOReq { Uuid = Guid.NewGuid(), reqUuid = Guid.NewGuid(), AlertName = "CPU", Recipients = "ops@localhost; dba@localhost",
                    Subject = "CPU high", Message = "CPU at 99%", arrAttachment = new List<MailWOAttachment> { new MailWOAttachment { Name = "cpu.txt", Content = Encoding.ASCII.GetBytes("99%") } } };
                var second = new MailWOReq { Uuid = Guid.NewGuid(), Recipients = "ops@localhost", Subject = "Disk full", Message = "C: is full",
                    arrAttachment = new List<MailWOAttachment> { new MailWOAttachment { FilePath = onDisk } } };
                string wo1 = Request(norlator, "first", first), wo2 = Request(norlator, "second", second);
                norlator.Start();

                Assert.True(Norlator.WaitFor(() => File.Exists(Path.ChangeExtension(wo1, ".WR")) && File.Exists(Path.ChangeExtension(wo2, ".WR")), 30), norlator.Log);
                MailWORes reply = Reply(Path.ChangeExtension(wo1, ".WR"));
                Assert.True(reply.bSuccess, reply.Comment);
                Assert.Equal((first.Uuid, first.reqUuid, "CPU"), (reply.Uuid, reply.reqUuid, reply.AlertName));
                Assert.StartsWith("Sent email message (SMTP) to ops@localhost; dba@localhost", reply.Comment);
                Assert.True(Reply(Path.ChangeExtension(wo2, ".WR")).bSuccess);
                Assert.False(File.Exists(wo1) || File.Exists(wo2));

                Assert.Equal(2, smtp.Delivered.Count);
                MimeMessage cpu = smtp.Delivered.Single(m => m.Subject == "CPU high"), disk = smtp.Delivered.Single(m => m.Subject == "Disk full");
                Assert.Equal(new[] { "ops@localhost", "dba@localhost" }, cpu.To.Mailboxes.Select(m => m.Address));
                Assert.Equal("norlator@localhost", cpu.From.Mailboxes.Single().Address);
                Assert.Equal("CPU at 99%", cpu.TextBody.Trim());
                MimePart cpuFile = Assert.IsAssignableFrom<MimePart>(Assert.Single(cpu.Attachments));
                Assert.Equal("cpu.txt", cpuFile.FileName);
                Assert.Equal("99%", new StreamReader(cpuFile.Content.Open()).ReadToEnd());
                Assert.Equal("report.csv", Assert.IsAssignableFrom<MimePart>(Assert.Single(disk.Attachments)).FileName);
                Assert.Equal("C: is full", disk.TextBody.Trim());
            }
        }

        [Fact]
        public void RequestsWhileTheServerIsDownWaitInFailedToSendAndGoOutOnceItIsBack()
        {
            int port = MailServer.FreePort();
            using (var norlator = new Norlator(Norlator.Smtp(port)))
            {
                // Its inline image stays until the mail has gone out.
                string image = Path.Combine(norlator.Folder, "chart.png");
                File.WriteAllBytes(image, new byte[] { 0x89, 0x50, 0x4E, 0x47 });
                string wo = Request(norlator, "late", new MailWOReq { Uuid = Guid.NewGuid(), Recipients = "ops@localhost", Subject = "Late", Message = "body",
                    arrImage = new List<string> { image } });
                norlator.Start();

                Assert.True(Norlator.WaitFor(() => File.Exists(Path.Combine(norlator.Failed, "late.WO")), 30), norlator.Log);
                Assert.True(Norlator.WaitFor(() => File.Exists(Path.ChangeExtension(wo, ".WR")), 5));
                MailWORes reply = Reply(Path.ChangeExtension(wo, ".WR"));
                Assert.False(reply.bSuccess);
                Assert.StartsWith("Failed to send email message (SMTP) to ops@localhost. Error:", reply.Comment);

                using (var smtp = new MailServer(MailServer.Protocol.SMTP, port).Start())
                {
                    // FAILED_TO_SEND is tried again once wait_resend_minutes (at least 1) have passed.
                    Assert.True(Norlator.WaitFor(() => !File.Exists(Path.Combine(norlator.Failed, "late.WO")), 100), norlator.Log);
                    Assert.True(Norlator.WaitFor(() => smtp.Delivered.Count > 0, 5));
                    System.Threading.Thread.Sleep(3000);
                    MimeMessage late = Assert.Single(smtp.Delivered);
                    Assert.Equal("Late", late.Subject);
                    Assert.Contains(late.BodyParts, p => p.ContentId == "chart.png");
                    Assert.False(File.Exists(image));
                    Assert.Contains("Sent *** DELAYED *** email message (SMTP) to ops@localhost", norlator.Log);
                }
            }
        }

        [Fact]
        public void RequestWithoutRecipientFailsWithTheReply()
        {
            using (var smtp = new MailServer(MailServer.Protocol.SMTP).Start())
            using (var norlator = new Norlator(Norlator.Smtp(smtp.Port)))
            {
                string wo = Request(norlator, "nobody", new MailWOReq { Uuid = Guid.NewGuid(), Subject = "Nobody", Message = "body" });
                norlator.Start();

                Assert.True(Norlator.WaitFor(() => File.Exists(Path.ChangeExtension(wo, ".WR")), 30), norlator.Log);
                MailWORes reply = Reply(Path.ChangeExtension(wo, ".WR"));
                Assert.False(reply.bSuccess);
                Assert.StartsWith("Failed to send email message (SMTP) to . Error:", reply.Comment);
                Assert.True(File.Exists(Path.Combine(norlator.Failed, "nobody.WO")));
                Assert.Empty(smtp.Delivered);
            }
        }

        [Fact]
        public void ExchangeOutOfReachFallsBackToSmtpAndAnUnreadableRequestTurnsBad()
        {
            using (var smtp = new MailServer(MailServer.Protocol.SMTP).Start())
            {
                MailConfig config = Norlator.Smtp(smtp.Port);
                config.AlternativeProtocols = "ews, smtp";
                config.ews_configuration = new EWSMailConfig { ExchangeLogon = "norlator@localhost", ExchangeUrl = "https://127.0.0.1/EWS/Exchange.asmx" };
                using (var norlator = new Norlator(config))
                {
                    string wo = Request(norlator, "fallback", new MailWOReq { Uuid = Guid.NewGuid(), Recipients = "ops@localhost", Subject = "Fallback", Message = "body" });
                    string bad = Path.Combine(norlator.Queue, "garbage.WO");
                    File.WriteAllText(bad, "not a work order");
                    norlator.Start();

                    Assert.True(Norlator.WaitFor(() => File.Exists(Path.ChangeExtension(wo, ".WR")) && File.Exists(bad + ".BAD"), 30), norlator.Log);
                    MailWORes reply = Reply(Path.ChangeExtension(wo, ".WR"));
                    Assert.True(reply.bSuccess, reply.Comment);
                    Assert.StartsWith("Sent email message (SMTP)", reply.Comment);
                    Assert.Contains("*** EWS Failed. SMTP will be used for next attempt", norlator.Log);
                    Assert.Equal("Fallback", Assert.Single(smtp.Delivered).Subject);
                    Assert.False(File.Exists(Path.ChangeExtension(bad, ".WR")));
                }
            }
        }

        [Theory]
        [InlineData(MailServer.Protocol.POP3)]
        [InlineData(MailServer.Protocol.IMAP4)]
        public void InboxMessagesBecomeWmFilesAndLeaveTheServer(MailServer.Protocol protocol)
        {
            using (var inbox = new MailServer(protocol))
            {
                for (int i = 1; i <= 2; i++)
                {
                    var message = new MimeMessage(new[] { new MailboxAddress("Op", "op" + i + "@localhost") }, new[] { new MailboxAddress("", MailServer.User) },
                        "Answer " + i, new TextPart("plain") { Text = "(ANSW:UID=" + i + ")" });
                    inbox.Mailbox.Add(message);
                }
                inbox.Start();
                MailConfig config = Norlator.Smtp(MailServer.FreePort());
                config.internet_receive_configuration = new InternetReceiveMailConfig
                {
                    Type = protocol == MailServer.Protocol.POP3 ? InternetReceiveMailConfig.InternetReceiveMailType.POP3 : InternetReceiveMailConfig.InternetReceiveMailType.IMAP4,
                    Host = "127.0.0.1", Port = inbox.Port, User = MailServer.User, SSLMode = "None",
                    Password = Utilities.EncryptOrDecryptPassword(MailServer.User, MailServer.Password, true),
                };
                using (var norlator = new Norlator(config).Start())
                {
                Assert.True(Norlator.WaitFor(() => Directory.GetFiles(norlator.Queue, "*.WM").Length > 0, 30), norlator.Log);
                Assert.True(AAMWorkOrder.ReadWO(Directory.GetFiles(norlator.Queue, "*.WM").Single(), false, AAMWorkOrder.AAMWorkOrderType.MIXED_REQ,
                    out _, out _, out _, out List<WOBase> entries, out string err, out _), err);
                List<MailWOMessage> messages = entries.Cast<MailWOMessage>().OrderBy(m => m.Subject).ToList();
                Assert.Equal(new[] { "op1@localhost", "op2@localhost" }, messages.Select(m => m.Sender));
                Assert.Equal(new[] { "Answer 1", "Answer 2" }, messages.Select(m => m.Subject));
                Assert.Equal("(ANSW:UID=2)", messages[1].Message.Trim());
                Assert.True(Norlator.WaitFor(() => { lock (inbox.Mailbox) return inbox.Mailbox.Count == 0; }, 5));
                }
            }
        }

        [Fact]
        public void ChangedMailXmlEndsTheRunForARecycle()
        {
            using (var norlator = new Norlator(Norlator.Smtp(MailServer.FreePort())))
            {
                norlator.Start();
                Assert.True(Norlator.WaitFor(() => norlator.Log.Contains("SMTP Mail"), 30), norlator.Log);
                Utilities.XmlSerializeToFile(norlator.MailXml, Norlator.Smtp(2525));

                // A change is looked for once 30 seconds have passed since the file was read.
                Assert.True(norlator.Exited(60), norlator.Log);
                Assert.Contains("Mail configuration has been changed. Service will be recycled", norlator.Log);
            }
        }

        [Theory]
        [InlineData("run", "Service is stopping...")]
        [InlineData("/ACL", "Ctrl-C detected. Shutting down service")]
        public void CtrlCStopsTheServiceCleanly(string mode, string logged)
        {
            using (var norlator = new Norlator(Norlator.Smtp(MailServer.FreePort())))
            {
                norlator.Start(mode);
                Assert.True(Norlator.WaitFor(() => norlator.Log.Contains("SMTP Mail"), 30), norlator.Log);
                norlator.CtrlC();

                Assert.True(norlator.Exited(20), norlator.Log);
                Assert.Equal(0, norlator.ExitCode);
                Assert.Contains(logged, norlator.Log);
                Assert.DoesNotContain("Unhandled Exception", norlator.Log);
            }
        }
    }
}
