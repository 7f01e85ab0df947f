// Stand-in for Exchange Web Services, Microsoft Graph and the Azure sign-in that issues their tokens:
// this machine has no Exchange server or Microsoft 365 tenant to reach. Every call reports the service
// as not reachable, so the caller's fallback (the next protocol, FAILED_TO_SEND) runs.
using System.Collections.Generic;
using System.Net.Mail;

namespace ArgentMail
{
    /// <summary>
    /// Callers test the bool result of each call and then read errorMessage for the reason.
    /// Constructing an instance opens nothing, so the failure only shows on the first send or list
    /// call.
    /// </summary>
    public class EWSMail
    {
        private const string NotReachable = "Exchange service is not reachable from this machine";

        /// <summary>
        /// Starts empty and holds the fixed text after any send or list call. The token methods
        /// report through their reason parameter instead and leave this field as it was.
        /// </summary>
        public string errorMessage = string.Empty;

        public string appId;
        public string tenantId;
        public string certificate_thumbprint;
        public string clientSecret;
        public string EWSAccessToken;
        public string ExchangePassword;
        /// <summary>
        /// The default is AzurePublic, which is 1 in the cloud numbering stored in MAIL.xml.
        /// </summary>
        public AzureCloudInstanceType instance = AzureCloudInstanceType.AzureCloudInstance_AzurePublic;
        public bool IgnoreExpiredCertificate;

        public EWSMail(ExchangeServerVersion version, string logon) { }

        public void SetExchangeUrl(string url) { }

        /// <summary>
        /// No argument is checked. The result is false for any input, including null or empty
        /// recipients.
        /// </summary>
        public bool SendMessage(string to, MailPriority importance, string subject, string body, string[] images, string[] attachments,
            string cc, string bcc, Dictionary<string, string> attachmentNames)
        {
            errorMessage = NotReachable;
            return false;
        }

        public bool ListMessage(ProcessMessageCallback callback, object data, out int unreadCount, out int newCount)
        {
            // Passes a null mailbox, so both overloads behave the same.
            return ListMessage(null, callback, data, out unreadCount, out newCount);
        }

        public bool ListMessage(string mailbox, ProcessMessageCallback callback, object data, out int unreadCount, out int newCount)
        {
            // Out parameters must be assigned, so a caller that reads the counts after a false
            // result sees 0 and 0.
            unreadCount = newCount = 0;
            errorMessage = NotReachable;
            return false;
        }

        public static bool GetEWSTokenWithThumbprintPS(string appId, string tenantId, string thumbprint, AzureCloudInstanceType instance, ref string token, ref string reason)
        {
            // The token argument is left exactly as the caller passed it; only reason changes.
            reason = "Azure sign-in is not reachable from this machine";
            return false;
        }

        public static bool GetEWSTokenWithClientSecretPS(string appId, string tenantId, string clientSecret, AzureCloudInstanceType instance, ref string token, ref string reason)
        {
            reason = "Azure sign-in is not reachable from this machine";
            return false;
        }
    }
}
