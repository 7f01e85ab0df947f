using System.Xml.Serialization;

namespace ArgentMail
{
    /// <summary>
    /// The mail settings of MAIL.xml: how mail is sent (SMTP, Exchange, MAPI), how the inbox is read
    /// (POP3/IMAP, Exchange, MAPI), and the order the send protocols are tried in. Passwords, client
    /// secrets and thumbprints are stored encoded (Utilities.EncryptOrDecryptPassword, keyed by the
    /// account they belong to).
    /// </summary>
    [XmlRoot("MAIL")]
    public class MailConfig
    {
        /// <summary>
        /// Comma-separated send protocols in the order to try them: smtp, ews, mapi.
        /// </summary>
        public string AlternativeProtocols { get; set; }

        public InternetSendMailConfig internet_send_configuration { get; set; } = new InternetSendMailConfig();

        public InternetReceiveMailConfig internet_receive_configuration { get; set; } = new InternetReceiveMailConfig();

        public EWSMailConfig ews_configuration { get; set; } = new EWSMailConfig();

        public MAPIMailConfig mapi_configuration { get; set; } = new MAPIMailConfig();

        /// <summary>
        /// Whether any way of sending mail is set up.
        /// </summary>
        [XmlIgnore]
        public bool IsConfigured
        {
            get { return internet_send_configuration?.IsConfigured == true || ews_configuration?.IsConfigured == true || mapi_configuration?.IsConfigured == true; }
        }
    }

    public class InternetSendMailConfig
    {
        public string Host { get; set; }
        public int Port { get; set; }
        /// <summary>
        /// The sending account: the sign-in name and, unless SendAddress says otherwise, the sender address.
        /// </summary>
        public string Profile { get; set; }
        public bool UsePassword { get; set; }
        public string Password { get; set; }
        public string SSLMode { get; set; }
        public string SmtpAuth { get; set; }
        public string SendName { get; set; }
        public string SendAddress { get; set; }
        public string ReplyToName { get; set; }
        public string ReplyAddress { get; set; }
        public string ReturnPath { get; set; }
        public string MessageDomain { get; set; }

        [XmlIgnore]
        public bool IsConfigured { get { return !string.IsNullOrEmpty(Host); } }
    }

    public class InternetReceiveMailConfig
    {
        public enum InternetReceiveMailType
        {
            POP3,
            IMAP4
        }

        public InternetReceiveMailType Type { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string SSLMode { get; set; }
        public string Auth { get; set; }

        [XmlIgnore]
        public bool IsValid { get { return !string.IsNullOrEmpty(Host) && !string.IsNullOrEmpty(User); } }
    }

    public class EWSMailConfig
    {
        public string ExchangeLogon { get; set; }
        public string ExchangePassword { get; set; }
        /// <summary>
        /// The Exchange Web Services address, or "msgraph" for Microsoft Graph.
        /// </summary>
        public string ExchangeUrl { get; set; }
        /// <summary>
        /// The mailbox to read; empty for the logon's inbox, "Not Used" to read none.
        /// </summary>
        public string Mailbox { get; set; }
        public bool UseOAuth { get; set; }
        public string appId { get; set; }
        public string tenantId { get; set; }
        public string certificate_thumbprint { get; set; }
        public string clientSecret { get; set; }
        public int AzureCloudInstance { get; set; }

        [XmlIgnore]
        public bool IsConfigured { get { return !string.IsNullOrEmpty(ExchangeLogon); } }
    }

    public class MAPIMailConfig
    {
        public string Profile { get; set; }
        /// <summary>
        /// The profile to read the inbox with; empty for Profile, "Not Used" to read none.
        /// </summary>
        public string ReadProfile { get; set; }
        public string Password { get; set; }

        [XmlIgnore]
        public bool IsConfigured { get { return !string.IsNullOrEmpty(Profile); } }
    }
}
