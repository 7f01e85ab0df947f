/*
 * Two values, TEXT as 0 and STORED_PROCEDURE as 1.
 */
namespace AlriRio
{
    public enum ReportQueryType
    {
        TEXT,
        STORED_PROCEDURE
    }
}
