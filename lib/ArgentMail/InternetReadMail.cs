/*
 * Mail reading over POP3 and IMAP with MailKit. A caller sets SslStartMode and the subclass's auth
 * field, then calls ListMessage, which runs the subclass's List inside a catch that turns any
 * failure into false plus errorMessage. List connects through the shared Connect and hands each
 * message to the caller's callback through Process. It then marks or deletes messages according to
 * the callback's answers, and each call opens and closes its own connection.
 */
using System;
using System.Linq;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Net.Pop3;
using MailKit.Search;
using MailKit.Security;
using MimeKit;
using PelvatraCommon;

namespace ArgentMail
{
    /// <summary>
    /// Reads an inbox over POP3 or IMAP (MailKit) and hands each message to a callback.
    /// </summary>
    public abstract class InternetReadMail
    {
        /// <summary>
        /// Reset at the start of each ListMessage call and set only when it returns false.
        /// </summary>
        public string errorMessage = string.Empty;

        /// <summary>
        /// Read by Connect on every call; the default asks for STARTTLS.
        /// </summary>
        public ArgentMailSSLStartModes SslStartMode = ArgentMailSSLStartModes.UseStartTLS;

        protected readonly string host;
        protected readonly string user;
        protected readonly string password;
        protected readonly int port;

        protected InternetReadMail(string host, string user, string password, int port)
        {
            this.host = host;
            this.user = user;
            this.password = password;
            this.port = port;
        }

        /// <summary>
        /// Reads the inbox: unreadCount and newCount are the messages found, each handed to callback.
        /// </summary>
        public bool ListMessage(ProcessMessageCallback callback, object data, out int unreadCount, out int newCount)
        {
            // The outs are zeroed first because the catch path returns without List having
            // assigned them. They are passed by reference, so counts List wrote before failing
            // stay with the caller.
            unreadCount = newCount = 0;
            errorMessage = string.Empty;
            try
            {
                return List(callback, data, out unreadCount, out newCount);
            }
            catch (Exception ex)
            {
                errorMessage = ex.ExceptionSimpleToString();
                return false;
            }
        }

        /// <summary>
        /// Must connect, read, set both counts and return true; ListMessage catches whatever it
        /// throws.
        /// </summary>
        protected abstract bool List(ProcessMessageCallback callback, object data, out int unreadCount, out int newCount);

        /// <summary>
        /// A positive port is used as given. Otherwise sslPort is used only for implicit SSL and
        /// defaultPort for every other mode, so for IMAP with port 0, UseSSL connects to 993 and
        /// UseStartTLS to 143.
        /// </summary>
        protected void Connect(MailService client, int defaultPort, int sslPort, ArgentMailAuthMechanisms auth)
        {
            SecureSocketOptions options;
            switch (SslStartMode)
            {
                case ArgentMailSSLStartModes.None: options = SecureSocketOptions.None; break;
                case ArgentMailSSLStartModes.UseSSL: options = SecureSocketOptions.SslOnConnect; break;
                case ArgentMailSSLStartModes.Automatic: options = SecureSocketOptions.Auto; break;
                // Any value not listed, including UseStartTLS, requests STARTTLS.
                default: options = SecureSocketOptions.StartTls; break;
            }
            client.Connect(host, port > 0 ? port : (options == SecureSocketOptions.SslOnConnect ? sslPort : defaultPort), options);

            // Filters the server's advertised mechanisms before signing in. NONE empties the list
            // and AUTO keeps it. Any other value keeps only a mechanism whose name, with hyphens
            // turned into underscores, equals the enum name ignoring case.
            if (auth == ArgentMailAuthMechanisms.NONE)
                client.AuthenticationMechanisms.Clear();
            else if (auth != ArgentMailAuthMechanisms.AUTO)
                client.AuthenticationMechanisms.RemoveWhere(m => string.Compare(m.Replace('-', '_'), auth.ToString(), true) != 0);
            // Authenticate runs in every mode, NONE included.
            client.Authenticate(user, password);
        }

        /// <summary>
        /// Hands one message to the callback; false when the callback could not take it.
        /// </summary>
        protected static bool Process(ProcessMessageCallback callback, MimeMessage message, object data, out bool bSetReadFlag, out bool bShouldDelete, out bool bExitLoop)
        {
            return callback(message.From.Mailboxes.FirstOrDefault()?.Address ?? message.From.ToString(), message.Subject,
                message.TextBody ?? message.HtmlBody ?? string.Empty, message.Headers.ToString(), data,
                out bSetReadFlag, out bShouldDelete, out bExitLoop);
        }
    }

    /// <summary>
    /// Reads the unread messages of an IMAP inbox; what the callback takes is flagged read or deleted
    /// (and expunged).
    /// </summary>
    public class ImapMail : InternetReadMail
    {
        /// <summary>
        /// The default NONE clears the server's mechanisms before Authenticate.
        /// </summary>
        public ArgentMailAuthMechanisms ImapAuth = ArgentMailAuthMechanisms.NONE;

        public ImapMail(string host, string user, string password, int port) : base(host, user, password, port) { }

        protected override bool List(ProcessMessageCallback callback, object data, out int unreadCount, out int newCount)
        {
            using (var client = new ImapClient())
            {
                Connect(client, 143, 993, ImapAuth);
                IMailFolder inbox = client.Inbox;
                // Opened read-write because messages are flagged and expunged below.
                inbox.Open(FolderAccess.ReadWrite);
                // Only unseen messages are fetched, so both counts equal the unseen count and
                // messages already marked seen are never handed over.
                var uids = inbox.Search(SearchQuery.NotSeen);
                unreadCount = newCount = uids.Count;
                bool bDeleted = false;
                foreach (UniqueId uid in uids)
                {
                    bool bResult = Process(callback, inbox.GetMessage(uid), data, out bool bSetReadFlag, out bool bShouldDelete, out bool bExitLoop);
                    // Flags apply only when the callback returned true. Deletion also sets Seen,
                    // and the silent update skips the server's flag echo.
                    if (bResult && bShouldDelete)
                    {
                        inbox.AddFlags(uid, MessageFlags.Deleted | MessageFlags.Seen, true);
                        bDeleted = true;
                    }
                    else if (bResult && bSetReadFlag)
                        inbox.AddFlags(uid, MessageFlags.Seen, true);
                    // Checked after flagging, so the current message is still marked; the
                    // remaining unseen messages are left as they are and come up again on the next
                    // call.
                    if (bExitLoop)
                        break;
                }
                // Runs only if something was flagged deleted here; expunging removes every message
                // in the folder that carries the Deleted flag.
                if (bDeleted)
                    inbox.Expunge();
                // true logs out before the connection closes.
                client.Disconnect(true);
            }
            return true;
        }
    }

    /// <summary>
    /// Reads every message of a POP3 inbox; what the callback takes is deleted on the server.
    /// </summary>
    public class PopMail : InternetReadMail
    {
        /// <summary>
        /// Same default as ImapAuth: the server's mechanisms are cleared before Authenticate.
        /// </summary>
        public ArgentMailAuthMechanisms PopAuth = ArgentMailAuthMechanisms.NONE;

        public PopMail(string host, string user, string password, int port) : base(host, user, password, port) { }

        protected override bool List(ProcessMessageCallback callback, object data, out int unreadCount, out int newCount)
        {
            using (var client = new Pop3Client())
            {
                Connect(client, 110, 995, PopAuth);
                // POP3 has no read state, so every message on the server counts as both unread and
                // new, and each call hands all of them over again.
                unreadCount = newCount = client.Count;
                for (int i = 0; i < newCount; i++)
                {
                    bool bResult = Process(callback, client.GetMessage(i), data, out bool bSetReadFlag, out bool bShouldDelete, out bool bExitLoop);
                    // Only deletion is acted on; bSetReadFlag has no effect over POP3. The
                    // deletion is a mark that the server carries out when the session ends with a
                    // quit.
                    if (bResult && bShouldDelete)
                        client.DeleteMessage(i);
                    if (bExitLoop)
                        break;
                }
                // true sends QUIT, which is what makes the marked deletions take effect.
                client.Disconnect(true);
            }
            return true;
        }
    }
}
