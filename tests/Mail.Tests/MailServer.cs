using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MimeKit;

namespace Mail.Tests
{
    /// <summary>
    /// A small mail server on 127.0.0.1 for the tests: SMTP keeps what it is sent; POP3 and IMAP serve
    /// the messages put in Mailbox to one user and take away what the client deletes.
    /// </summary>
    public sealed class MailServer : IDisposable
    {
        public enum Protocol { SMTP, POP3, IMAP4 }

        public const string User = "inbox@localhost", Password = "secret";

        public readonly int Port;
        public readonly List<MimeMessage> Delivered = new List<MimeMessage>();
        public readonly List<MimeMessage> Mailbox = new List<MimeMessage>();
        private readonly Protocol protocol;
        private TcpListener listener;

        public MailServer(Protocol protocol, int port = 0)
        {
            this.protocol = protocol;
            Port = port != 0 ? port : FreePort();
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public MailServer Start()
        {
            listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        ThreadPool.QueueUserWorkItem(_ => Serve(client));
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            return this;
        }

        public void Dispose() { listener?.Stop(); }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                try
                {
                    if (protocol == Protocol.SMTP) Smtp(reader, writer);
                    else if (protocol == Protocol.POP3) Pop3(reader, writer);
                    else Imap(reader, writer);
                }
                catch (IOException) { }
            }
        }

        private void Smtp(StreamReader reader, StreamWriter writer)
        {
            writer.WriteLine("220 localhost ESMTP");
            int recipients = 0;
            for (string line; (line = reader.ReadLine()) != null;)
            {
                string verb = line.Split(' ')[0].ToUpperInvariant();
                if (verb == "QUIT") { writer.WriteLine("221 Bye"); return; }
                recipients += verb == "RCPT" ? 1 : 0;
                if (verb != "DATA") { writer.WriteLine("250 OK"); continue; }
                if (recipients == 0) { writer.WriteLine("503 5.5.1 Error: need RCPT command"); continue; }
                writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                var data = new StringBuilder();
                while ((line = reader.ReadLine()) != ".")
                    data.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                lock (Delivered)
                    Delivered.Add(MimeMessage.Load(new MemoryStream(Encoding.ASCII.GetBytes(data.ToString()))));
                writer.WriteLine("250 OK queued");
            }
        }

        private static string Text(MimeMessage message)
        {
            var stream = new MemoryStream();
            message.WriteTo(stream);
            return Encoding.ASCII.GetString(stream.ToArray());
        }

        private void Pop3(StreamReader reader, StreamWriter writer)
        {
            List<MimeMessage> messages;
            lock (Mailbox) messages = Mailbox.ToList();
            var deleted = new HashSet<int>();
            writer.WriteLine("+OK POP3 ready");
            bool signedIn = false;
            for (string line; (line = reader.ReadLine()) != null;)
            {
                string[] words = line.Split(' ');
                switch (words[0].ToUpperInvariant())
                {
                    case "CAPA": writer.WriteLine("+OK\r\nUSER\r\n."); break;
                    case "USER": writer.WriteLine(words[1] == User ? "+OK" : "-ERR unknown user"); break;
                    case "PASS": signedIn = words[1] == Password; writer.WriteLine(signedIn ? "+OK" : "-ERR wrong password"); break;
                    case "STAT": writer.WriteLine(signedIn ? "+OK " + messages.Count + " " + messages.Sum(m => Text(m).Length) : "-ERR sign in first"); break;
                    case "RETR": writer.WriteLine("+OK\r\n" + Text(messages[int.Parse(words[1]) - 1]).Replace("\r\n.", "\r\n..") + "\r\n."); break;
                    case "DELE": deleted.Add(int.Parse(words[1]) - 1); writer.WriteLine("+OK"); break;
                    case "QUIT":
                        lock (Mailbox) Mailbox.RemoveAll(m => deleted.Contains(messages.IndexOf(m)));
                        writer.WriteLine("+OK Bye");
                        return;
                    default: writer.WriteLine("-ERR not supported"); break;
                }
            }
        }

        private void Imap(StreamReader reader, StreamWriter writer)
        {
            List<MimeMessage> messages;
            lock (Mailbox) messages = Mailbox.ToList();
            var deleted = new HashSet<MimeMessage>();
            writer.WriteLine("* OK [CAPABILITY IMAP4rev1] IMAP ready");
            for (string line; (line = reader.ReadLine()) != null;)
            {
                string[] words = line.Split(' ');
                string tag = words[0], command = (words[1] == "UID" ? words[2] : words[1]).ToUpperInvariant();
                switch (command)
                {
                    case "CAPABILITY": writer.WriteLine("* CAPABILITY IMAP4rev1"); break;
                    case "LOGIN":
                        if (words[2].Trim('"') != User || words[3].Trim('"') != Password) { writer.WriteLine(tag + " NO wrong password"); continue; }
                        break;
                    case "LIST": writer.WriteLine(line.ToUpperInvariant().Contains("INBOX") ? "* LIST (\\HasNoChildren) \"/\" INBOX" : "* LIST (\\Noselect) \"/\" \"\""); break;
                    case "SELECT":
                        writer.WriteLine("* FLAGS (\\Seen \\Deleted)\r\n* " + messages.Count + " EXISTS\r\n* 0 RECENT\r\n* OK [UIDVALIDITY 1] ok\r\n* OK [UIDNEXT " + (messages.Count + 1) + "] ok");
                        writer.WriteLine(tag + " OK [READ-WRITE] SELECT completed");
                        continue;
                    case "SEARCH": writer.WriteLine("* SEARCH " + string.Join(" ", messages.Select((m, i) => i + 1))); break;
                    case "FETCH":
                        int uid = int.Parse(words[3]);
                        byte[] body = Encoding.ASCII.GetBytes(Text(messages[uid - 1]));
                        writer.Write("* " + uid + " FETCH (UID " + uid + " BODY[] {" + body.Length + "}\r\n");
                        writer.BaseStream.Write(body, 0, body.Length);
                        writer.WriteLine(")");
                        break;
                    case "STORE": if (line.Contains("\\Deleted")) deleted.Add(messages[int.Parse(words[3]) - 1]); break;
                    case "EXPUNGE": lock (Mailbox) Mailbox.RemoveAll(deleted.Contains); break;
                    case "LOGOUT": writer.WriteLine("* BYE\r\n" + tag + " OK LOGOUT completed"); return;
                }
                writer.WriteLine(tag + " OK " + command + " completed");
            }
        }
    }
}
