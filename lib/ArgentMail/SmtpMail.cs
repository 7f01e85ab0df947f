/*
 * Mail sending through System.Net.Mail. A caller sets the public sender, reply and security
 * fields, then calls SendMessage, which builds one MailMessage, attaches files and sends it
 * through an SmtpClient. Any failure is caught and turned into false with errorMessage set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using PelvatraCommon;

namespace ArgentMail
{
    /// <summary>
    /// Sends mail through an SMTP server.
    /// </summary>
    public class SmtpMail
    {
        /// <summary>
        /// Reset at the start of each SendMessage call and set only when it returns false.
        /// </summary>
        public string errorMessage = string.Empty;

        public ArgentMailSSLStartModes SslStartMode = ArgentMailSSLStartModes.UseStartTLS;
        /// <summary>
        /// NONE sends without credentials. Any other value sends profile and SenderPassword, and
        /// the chosen mechanism itself is not passed on.
        /// </summary>
        public ArgentMailAuthMechanisms SmtpAuth = ArgentMailAuthMechanisms.NONE;
        public string SenderName;
        /// <summary>
        /// When set, replaces profile as the From address.
        /// </summary>
        public string SenderAlternativeAddress;
        public string SenderPassword;
        public string ReplyToName;
        public string ReplyToAddress;
        /// <summary>
        /// When set, becomes the message's Sender address.
        /// </summary>
        public string ReturnPath;
        public string MessageDomain;

        private readonly string host;
        private readonly string profile;
        private readonly int port;

        /// <param name="profile">the sending account: sign-in name and sender address</param>
        /// <param name="port">the server's port; 25 when not above 0</param>
        public SmtpMail(string host, string profile, int port)
        {
            this.host = host;
            this.profile = profile;
            // Zero or a negative port falls back to 25.
            this.port = port > 0 ? port : 25;
        }

        /// <summary>
        /// Sends one message. Recipients are separated by commas or semicolons; images go inline (their
        /// file name is the content id), attachments under the name attachmentNames gives their file.
        /// </summary>
        public bool SendMessage(string to, MailPriority importance, string subject, string body, string[] images, string[] attachments,
            string cc, string bcc, Dictionary<string, string> attachmentNames)
        {
            errorMessage = string.Empty;
            try
            {
                // Both are disposed at the end, which also releases the attachment files opened
                // below.
                using (var message = new MailMessage())
                using (var client = new SmtpClient(host, port))
                {
                    // SenderName becomes the From display name; a null name leaves just the
                    // address.
                    message.From = new MailAddress(string.IsNullOrEmpty(SenderAlternativeAddress) ? profile : SenderAlternativeAddress, SenderName);
                    AddAddresses(message.To, to);
                    AddAddresses(message.CC, cc);
                    AddAddresses(message.Bcc, bcc);
                    if (!string.IsNullOrEmpty(ReplyToAddress))
                        message.ReplyToList.Add(new MailAddress(ReplyToAddress, ReplyToName));
                    if (!string.IsNullOrEmpty(ReturnPath))
                        message.Sender = new MailAddress(ReturnPath);
                    if (!string.IsNullOrEmpty(MessageDomain))
                        message.Headers.Add("Message-ID", string.Format("<{0}@{1}>", Guid.NewGuid().ToString("N"), MessageDomain));
                    message.Priority = importance;
                    message.Subject = subject;
                    message.Body = body;
                    // HTML is assumed when the body starts with < after leading whitespace: "
                    // <html>" is HTML and "Hello <b>" is not. A null body is sent as plain text.
                    message.IsBodyHtml = body?.TrimStart().StartsWith("<") == true;

                    foreach (string image in images ?? new string[0])
                    {
                        // Each image is read from its path and its file name becomes the content
                        // id, so an HTML body refers to it as cid: followed by that name. Two
                        // images with the same file name get the same id.
                        var inline = new Attachment(image) { ContentId = Path.GetFileName(image) };
                        inline.ContentDisposition.Inline = true;
                        message.Attachments.Add(inline);
                    }
                    foreach (string file in attachments ?? new string[0])
                    {
                        var attachment = new Attachment(file);
                        // attachmentNames is keyed by the exact path string given in attachments;
                        // a file with no entry keeps its own file name.
                        if (attachmentNames != null && attachmentNames.TryGetValue(file, out string name))
                            attachment.Name = name;
                        message.Attachments.Add(attachment);
                    }

                    // Every mode except None only switches EnableSsl on, so UseSSL, Automatic and
                    // UseStartTLS behave alike here.
                    client.EnableSsl = SslStartMode != ArgentMailSSLStartModes.None;
                    if (SmtpAuth != ArgentMailAuthMechanisms.NONE)
                        client.Credentials = new NetworkCredential(profile, SenderPassword);
                    client.Send(message);
                }
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.ExceptionSimpleToString();
                return false;
            }
        }

        /// <summary>
        /// Splits on commas and semicolons, trims each part and skips blank ones, so a null or
        /// empty list adds nobody. One address therefore cannot contain either separator, and a
        /// malformed entry throws, which fails the whole send.
        /// </summary>
        private static void AddAddresses(MailAddressCollection list, string addresses)
        {
            foreach (string address in (addresses ?? string.Empty).Split(',', ';'))
            {
                if (!string.IsNullOrWhiteSpace(address))
                    list.Add(address.Trim());
            }
        }
    }
}
