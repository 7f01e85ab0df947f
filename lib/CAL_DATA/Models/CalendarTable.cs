/*
 * Maps a row of VALNEVO_CALENDAR onto a DbLockObject. Properties without a Column attribute use
 * their own names as column names, and the attributed ones map to the upper-case columns given.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace CAL_DATA.Models
{
    [Table("VALNEVO_CALENDAR")]
    public class CalendarTable : DbLockObject
    {
        public string name { get; set; }
        [Column("BASE_OPTION")]
        public int Option { get; set; }
        public int Month { get; set; }
        public int Day { get; set; }
        /// <summary>
        /// Nullable, unlike Month and Day, so a row may hold no year.
        /// </summary>
        public int? Year { get; set; }
        [Column("DAY_INTERVAL")]
        public int DayInterval { get; set; }
        public DateTime? start_date_time { get; set; }
        /// <summary>
        /// Seven separate bool columns, one per weekday, rather than a single mask.
        /// </summary>
        public bool Sunday { get; set; }
        public bool Monday { get; set; }
        public bool Tuesday { get; set; }
        public bool Wednesday { get; set; }
        public bool Thursday { get; set; }
        public bool Friday { get; set; }
        public bool Saturday { get; set; }
        [Column("MONTHLY_OPTION")]
        public int MonthlyOption { get; set; }
        [Column("MONTH_DATE")]
        public int MonthDate { get; set; }
        [Column("MONTH_WEEKDAY")]
        public int MonthWeekDay { get; set; }
        [Column("MONTH_WEEKDAY_NUMBER")]
        public int MonthWeekDayNumber { get; set; }
        /// <summary>
        /// Likewise one bool column per month, twelve in all.
        /// </summary>
        public bool January { get; set; }
        public bool February { get; set; }
        public bool March { get; set; }
        public bool April { get; set; }
        public bool May { get; set; }
        public bool June { get; set; }
        public bool July { get; set; }
        public bool August { get; set; }
        public bool September { get; set; }
        public bool October { get; set; }
        public bool November { get; set; }
        public bool December { get; set; }
        public string ps_script { get; set; }
        /// <summary>
        /// Both are single string columns; this class does not split them into lists.
        /// </summary>
        [Column("OTHER_CALENDARS")]
        public string OtherCalendars { get; set; }
        [Column("EXCLUDE_CALENDARS")]
        public string ExcludeCalendars { get; set; }
        /// <summary>
        /// Property bExclude maps to column EXCLUDE, while ExcludeCalendars maps to
        /// EXCLUDE_CALENDARS.
        /// </summary>
        [Column("EXCLUDE")]
        public bool bExclude { get; set; }
        public int holiday_option { get; set; }
        /// <summary>
        /// Nullable, so a row may leave either access value unset.
        /// </summary>
        public int? group_access { get; set; }
        public int? other_access { get; set; }
        public bool bundled { get; set; }
        public string description { get; set; }
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
    }
}
