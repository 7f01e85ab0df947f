/*
 * Eight values implicitly numbered 0 to 7 in declaration order; default(ReportXrefType) is
 * XREF_MGROUP_NODE.
 */
namespace AlriRio
{
    public enum ReportXrefType
    {
            XREF_MGROUP_NODE,
            XREF_RELATOR_ALERT,
            XREF_RELATOR_NODE,
            XREF_RELATOR_RULE,
            XREF_RELATOR_SCHEDULE,
            XREF_RELATOR_SCHEDULE_EXCLUDE,
            XREF_NODE_RULE,
            XREF_RELATOR_FULL
    }
}
