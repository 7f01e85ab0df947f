namespace PelvatraOmegaCommon
{
    /// <summary>
    /// The field of an event that a Windows event-log filter tests.
    /// </summary>
    public enum EventSegmentType
    {
        NoEventSegment,
        EventSegmentSource,
        EventSegmentCategory,
        EventSegmentText,
        EventSegmentUser,
        EventSegmentUserData,
    }

    /// <summary>
    /// The field of a VMware event that a filter tests.
    /// </summary>
    public enum VMEventSegmentType
    {
        NoEventSegment,
        EventSegmentDatacenter,
        EventSegmentComputeResource,
        EventSegmentHost,
        EventSegmentVM,
        EventSegmentText,
        EventSegmentUserName,
    }

    /// <summary>
    /// The unit of a rule's ignore-past window (the same values as Constants.PastUnit).
    /// </summary>
    public enum PastTimeUnit
    {
        minute = 0,
        hour = 1,
        day = 2,
    }

    public enum CSVEventFormatType
    {
        WithoutHeader,
        WithHeader,
        AutoCheck,
    }

    public enum WindowsShareCompare
    {
        accessible,
        not_accessible,
        enabled_disk_share,
        not_enabled_disk_share,
    }

    /// <summary>
    /// The bits of the older product's error-level column.
    /// </summary>
    public enum EventLogEntryType
    {
        Error = 1,
        Critical = 2,
    }
}

namespace PelvatraOmegaCommon.Constants
{
    /// <summary>
    /// How a rule's text field is compared with its value; 2 and 3 test containment, 4 and 5
    /// the same with a regular expression.
    /// </summary>
    public enum ATIfConditionOp
    {
        Equals = 0,
        NotEquals = 1,
        Contains = 2,
        NotContains = 3,
        Contains2 = 4,
        NotContains2 = 5,
        StartsWith = 6,
        NotStartsWith = 7,
    }

    /// <summary>
    /// The unit of a rule's ignore-past window (the same values as PastTimeUnit).
    /// </summary>
    public enum PastUnit
    {
        Minutes = 0,
        Hours = 1,
        Days = 2,
    }

    /// <summary>
    /// What an event-log alert reports of an event.
    /// </summary>
    public enum EventFormat
    {
        FormatDetailed,
        FormatNoText,
        FormatOnlyDescription,
    }

    public static class BetterParser
    {
        /// <summary>
        /// How an event-log rule treats the events it reads.
        /// </summary>
        public enum WindowsEventLogMethod
        {
            TranslateArchitectAndReport,
            ArchiveArchitectAndReport,
            NODuplicationArchitectAndReport,
        }
    }
}
