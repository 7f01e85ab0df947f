/*
 * Maps a row of VALNEVO_HOLIDAY onto a DbLockObject. Option comes from column HOLIDAY_OPTION and
 * folderPath from FOLDER_PATH. The other properties, the lower-case month_weekday ones included,
 * use their own names as columns, and Year is nullable.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace CAL_DATA.Models
{
    [Table("VALNEVO_HOLIDAY")]
    public class HolidayTable : DbLockObject
    {
        public string name { get; set; }
        [Column("HOLIDAY_OPTION")]
        public int Option { get; set; }
        public int Month { get; set; }
        public int Day { get; set; }
        public int? Year { get; set; }
        public int month_weekday { get; set; }
        public int month_weekday_number { get; set; }
        public int month_of_weekday { get; set; }
        public string ps_script { get; set; }
        public int? group_access { get; set; }
        public int? other_access { get; set; }
        public bool bundled { get; set; }
        public string description { get; set; }
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
    }
}
