using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using ArgentMail;

namespace AAMCommon
{
    /// <summary>
    /// The alert fields a mail request carries and its reply echoes, so the reply can be matched to
    /// the request and its alert.
    /// </summary>
    public abstract class MailWOEntry : WOBase
    {
        public string AlertName { get; set; }
        public string RelatorName { get; set; }
        public Guid EventUUID { get; set; }
        public Guid InstanceUUID { get; set; }
        public bool bEscalation { get; set; }
        public string Recipients { get; set; }
        /// <summary>
        /// The work order the request came from, and whether it was XML.
        /// </summary>
        public string originWO { get; set; }
        public bool bOriginXml { get; set; }
        public Guid reqUuid { get; set; }
    }

    /// <summary>
    /// A mail to send. Recipients, Cc and Bcc are separated by commas or semicolons; Type UNKNOWN
    /// leaves the protocol to the mail configuration.
    /// </summary>
    public class MailWOReq : MailWOEntry
    {
        public MailType Type { get; set; }
        public string Cc { get; set; }
        public string Bcc { get; set; }
        public MailPriority Importance { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Image files shown inline in the message (removed once sent by SMTP).
        /// </summary>
        public List<string> arrImage { get; set; }
        public List<MailWOAttachment> arrAttachment { get; set; }
    }

    /// <summary>
    /// A file attached to a mail request: a file on disk, or its content carried in the work order.
    /// Name is the name the recipient sees (the file's own name when empty).
    /// </summary>
    public class MailWOAttachment
    {
        public string Name { get; set; }
        public string FilePath { get; set; }
        public byte[] Content { get; set; }
    }

    /// <summary>
    /// The reply to a mail request.
    /// </summary>
    public class MailWORes : MailWOEntry
    {
        public bool bSuccess { get; set; }
        public string Comment { get; set; }
    }

    /// <summary>
    /// A message read from the inbox.
    /// </summary>
    public class MailWOMessage : WOBase
    {
        public string Sender { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
    }

    public static class MailReqExtension
    {
        /// <summary>
        /// The files to attach to the request's mail: a carried content is written to a temporary file
        /// (listed in tempFiles for the caller to delete); names maps a file to the name it goes by.
        /// </summary>
        public static void PrepareAttachments(MailWOReq req, out List<string> files, out Dictionary<string, string> names, out List<string> tempFiles)
        {
            files = new List<string>();
            names = new Dictionary<string, string>();
            tempFiles = new List<string>();
            foreach (MailWOAttachment attachment in req.arrAttachment ?? new List<MailWOAttachment>())
            {
                string file = attachment.FilePath;
                if (attachment.Content != null)
                {
                    file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(attachment.Name ?? string.Empty));
                    File.WriteAllBytes(file, attachment.Content);
                    tempFiles.Add(file);
                }
                files.Add(file);
                names[file] = string.IsNullOrEmpty(attachment.Name) ? Path.GetFileName(file) : attachment.Name;
            }
        }
    }
}
