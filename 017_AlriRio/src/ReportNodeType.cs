/*
 * Three values numbered 0 to 2; default(ReportNodeType) is NODE.
 */
namespace AlriRio
{
    public enum ReportNodeType
    {
        NODE,
        MONITORING_GROUP,
        WILDCARD
    }
}
