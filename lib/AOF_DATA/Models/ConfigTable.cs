/*
 * One configuration entry: a key name, its value as text, and a nullable int type stored as given.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AOF_DATA.Models
{
    [Table("PELVATRA_FORECASTER_CONFIGURATION")]
    public class ConfigTable : DbObject
    {
        public string key_name { get; set; }
        public string key_value { get; set; }
        public int? key_type { get; set; }
    }
}
