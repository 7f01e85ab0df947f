/*
 * Two enums whose unlisted values count from zero, so member order fixes each number.
 */
namespace WelmeRio
{
    public enum ScheduleType
    {
        DAILY,
        WEEKLY,
        MONTHLY,
        ADVSCAL
    }

    public enum _tagAGAdvsCal
    {
        AGADVS_CALDEF_OLD,
        AGADVS_CALEVERY,
        AGADVS_CALPERIOD,
        AGADVS_CALHOLIDAY,
        AGADVS_CALDEF
    }
}
