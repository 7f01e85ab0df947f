/*
 * A macro that stores a single definition string and no item list. It carries the name, access,
 * bundled, description and folder fields shared with the other macro headers.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_MACRO_USER")]
    public class MacroUserTable : DbLockObject
    {
        public string name { get; set; }
        public string definition { get; set; }
        public int? group_access { get; set; }
        public int? other_access { get; set; }
        public bool bundled { get; set; }
        public string description { get; set; }
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
    }
}
