/*
 * Holds one key/value setting for the configs set; it derives from DbObject, not DbRow, and
 * key_type may be null.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_SIEM_CONFIGURATION")]
    public class ConfigTable : DbObject
    {
        public string key_name { get; set; }
        public string key_value { get; set; }
        public int? key_type { get; set; }
    }
}
