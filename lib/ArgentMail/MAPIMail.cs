// Stand-in for Outlook MAPI (a mail profile of the local Outlook/Exchange client): this machine has
// no MAPI subsystem. Every call reports it as not reachable, so the caller's fallback runs.
using System.Collections.Generic;
using System.Net.Mail;

namespace ArgentMail
{
    public class MAPIMail
    {
        private const string NotReachable = "MAPI mail is not reachable on this machine";

        public string errorMessage = string.Empty;

        public MAPIMail(string profile, string password) { }

        public bool SendMessage(string to, MailPriority importance, string subject, string body, string[] images, string[] attachments,
            string cc, string bcc, Dictionary<string, string> attachmentNames)
        {
            errorMessage = NotReachable;
            return false;
        }

        public bool ListMessage(ProcessMessageCallback callback, object data, out int unreadCount, out int newCount)
        {
            unreadCount = newCount = 0;
            errorMessage = NotReachable;
            return false;
        }
    }
}
