namespace PelvatraDataCommon
{
    /// <summary>
    /// How an e-mail alert is sent.
    /// </summary>
    public enum EmailTypeEnum
    {
        Immediate,
        Queued,
        User,
        Other
    }

    /// <summary>
    /// The importance of an e-mail, numbered as System.Net.Mail.MailPriority.
    /// </summary>
    public enum MailPriorityEnum
    {
        Normal = 0,
        Low = 1,
        High = 2
    }
}
