/*
 * Five sizes as signed steps around NORMAL, which is zero.
 */
namespace AlriRio
{
    public enum ReportFontSize
    {
        NORMAL = 0,
        SMALL = -1,
        SMALLER = -2,
        LARGE = 1,
        LARGER = 2,
    }
}
