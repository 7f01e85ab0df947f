using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace AAMCommon
{
    /// <summary>
    /// One entry of a work order. The XML serializer reads and writes the entries through this
    /// base type, so every entry type is listed here.
    /// </summary>
    [XmlInclude(typeof(FireEventReq))]
    [XmlInclude(typeof(ResolveEventReq))]
    [XmlInclude(typeof(ResetEventOccurReq))]
    [XmlInclude(typeof(AnswerEventReq))]
    [XmlInclude(typeof(MailWOReq))]
    [XmlInclude(typeof(MailWORes))]
    [XmlInclude(typeof(MailWOMessage))]
    public class WOBase
    {
        [XmlElement("UUID")]
        public Guid Uuid { get; set; }

        [XmlElement("NO_RESPONSE_REQUIRED")]
        public bool bNoResponseRequired { get; set; }
    }

    /// <summary>
    /// Asks the alert mechanism to fire an event.
    /// </summary>
    public class FireEventReq : WOBase
    {
        public string Vendor { get; set; }
        public DateTime EventTime { get; set; }
        public string Machine { get; set; }
        public string Relator { get; set; }
        public string Rule { get; set; }
        public string RuleCategory { get; set; }
        public bool SLA { get; set; }
        public string Application { get; set; }
        public string Summary { get; set; }
        public string Message { get; set; }
        public List<string> Keywords { get; set; }
        public string ConsoleComment { get; set; }
        public int AlertAfterOccurTimes { get; set; }
        public int? IgnoreSameEventLookback { get; set; }
        public int? iAlwaysNotifyConsoleAfter { get; set; }
        public bool AlwaysNotifyConsole { get; set; }
        public string Scheduler { get; set; }
        public string Engine { get; set; }
    }

    public class ResolveEventReq : WOBase
    {
    }

    public class ResetEventOccurReq : WOBase
    {
    }

    public class AnswerEventReq : WOBase
    {
    }

    /// <summary>
    /// The JSON forms of a work order that holds one kind of request.
    /// </summary>
    public class JsonWorkOrder<T> where T : WOBase
    {
        public string RequestServer { get; set; }
        public string RequestUser { get; set; }
        public string Vendor { get; set; }
        public DateTime ReqTimeUtc { get; set; }
        public List<T> Collection { get; set; } = new List<T>();
    }

    public class JsonFireEventReqWorkOrder : JsonWorkOrder<FireEventReq> { }

    public class JsonResolveEventReqWorkOrder : JsonWorkOrder<ResolveEventReq> { }

    public class JsonResetEventOccurReqWorkOrder : JsonWorkOrder<ResetEventOccurReq> { }

    public class JsonAnswerEventReqWorkOrder : JsonWorkOrder<AnswerEventReq> { }
}
