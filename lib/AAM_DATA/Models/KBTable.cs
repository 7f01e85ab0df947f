/*
 * Stores one content text and its author, scoped by application, machine, machine_type, rule and
 * vendor. Like the macro headers, it derives from DbLockObject.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_KB")]
    public class KBTable : DbLockObject
    {
        public string application { get; set; }
        public string machine { get; set; }
        public string machine_type { get; set; }
        public string rule { get; set; }
        public string vendor { get; set; }
        public string content { get; set; }
        public string author { get; set; }
    }
}
