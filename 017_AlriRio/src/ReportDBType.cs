/*
 * Four values numbered 0 to 3; default(ReportDBType) is SPECIFIED.
 */
namespace AlriRio
{
    public enum ReportDBType
    {
        SPECIFIED,
        OMEGA,
        AAM,
        AOF
    }
}
