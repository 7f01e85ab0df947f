using System;
using System.ComponentModel;

namespace ArgentMail
{
    /// <summary>
    /// The protocol a mail request goes out by; UNKNOWN leaves the choice to the mail configuration.
    /// </summary>
    public enum MailType
    {
        [Description("Unknown")]
        ARGENT_MAIL_TYPE_UNKNOWN = 0,
        [Description("SMTP")]
        ARGENT_MAIL_TYPE_SMTP,
        [Description("EWS")]
        ARGENT_MAIL_TYPE_EWS,
        [Description("MAPI")]
        ARGENT_MAIL_TYPE_LOCAL
    }

    public enum ExchangeServerVersion
    {
        [Description("Exchange 2007 SP1")]
        EXCHANGE_SERVER_VERSION_2007_SP1,
        [Description("Exchange 2010")]
        EXCHANGE_SERVER_VERSION_2010,
        [Description("Exchange 2010 SP1")]
        EXCHANGE_SERVER_VERSION_2010_SP1,
        [Description("Exchange 2010 SP2")]
        EXCHANGE_SERVER_VERSION_2010_SP2,
        [Description("Exchange 2013")]
        EXCHANGE_SERVER_VERSION_2013,
        [Description("Exchange 2013 SP1")]
        EXCHANGE_SERVER_VERSION_2013_SP1
    }

    /// <summary>
    /// The Azure cloud that issues the Exchange tokens (the numbers stored in MAIL.xml).
    /// </summary>
    public enum AzureCloudInstanceType
    {
        AzureCloudInstance_None = 0,
        AzureCloudInstance_AzurePublic = 1,
        AzureCloudInstance_AzureChina = 2,
        AzureCloudInstance_AzureGermany = 3,
        AzureCloudInstance_AzureUsGovernment = 4
    }

    /// <summary>
    /// How a connection to the mail server is secured: not at all, by STARTTLS, by TLS from the
    /// first byte, or as the server offers.
    /// </summary>
    public enum ArgentMailSSLStartModes
    {
        None,
        UseStartTLS,
        UseSSL,
        Automatic
    }

    /// <summary>
    /// How the mail client signs in: NONE sends no SASL mechanism (SMTP: no sign-in; POP3 and IMAP:
    /// their plain USER/PASS and LOGIN commands), AUTO the best the server offers, else the named one.
    /// </summary>
    public enum ArgentMailAuthMechanisms
    {
        NONE,
        AUTO,
        LOGIN,
        PLAIN,
        CRAM_MD5,
        NTLM
    }

    public static class ArgentMailExtensions
    {
        /// <summary>
        /// The mode named by the text, in any case; STARTTLS when it names none.
        /// </summary>
        public static ArgentMailSSLStartModes GetArgentMailSSLStartMode(this string mode)
        {
            return Enum.TryParse(mode?.Trim(), true, out ArgentMailSSLStartModes value) ? value : ArgentMailSSLStartModes.UseStartTLS;
        }

        /// <summary>
        /// The mechanism named by the text, in any case ("CRAM-MD5" as CRAM_MD5); NONE when it names none.
        /// </summary>
        public static ArgentMailAuthMechanisms GetArgentMailAuthMechanism(this string auth)
        {
            return Enum.TryParse(auth?.Trim().Replace('-', '_'), true, out ArgentMailAuthMechanisms value) ? value : ArgentMailAuthMechanisms.NONE;
        }
    }

    /// <summary>
    /// Called for each message read from a mailbox. Returns false when the message could not be taken;
    /// the outs say whether to mark it read, delete it from the server, and stop reading.
    /// </summary>
    public delegate bool ProcessMessageCallback(string sender, string subject, string message, string header, object data,
        out bool bSetReadFlag, out bool bShouldDelete, out bool bExitLoop);
}
