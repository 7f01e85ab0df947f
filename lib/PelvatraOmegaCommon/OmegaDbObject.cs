using System;

namespace PelvatraOmegaCommon
{
    /// <summary>
    /// A stored rule as a plug-in lists it.
    /// </summary>
    [Serializable]
    public class OmegaDbObject
    {
        public Guid uuid { get; set; }
        public DateTime create_time_utc { get; set; }
        public string create_domain { get; set; }
        public string create_user { get; set; }
        public DateTime modify_time_utc { get; set; }
        public string modify_domain { get; set; }
        public string modify_user { get; set; }
        public bool bundled { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string folderPath { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// A rule as a plug-in hands it out: what raising its events takes.
    /// </summary>
    [Serializable]
    public class OmegaRuleBase
    {
        public string application { get; set; }
        public string console_comment { get; set; }
        public bool check_occurrence { get; set; }
        public int? occurrence { get; set; }
        public int? ignore_same_event_lookback { get; set; }
        public int? logeach_after { get; set; }
    }

    /// <summary>
    /// The user on whose behalf a plug-in changes rules.
    /// </summary>
    [Serializable]
    public class OmegaDbAuditUser
    {
        public string user { get; set; }
    }
}
