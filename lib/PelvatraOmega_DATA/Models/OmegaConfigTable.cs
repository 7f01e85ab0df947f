/*
 * Entity for a VALNEVO_OMEGA_CONFIGURATION row: a key name, its text value and an optional integer
 * type code.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_CONFIGURATION")]
    public class OmegaConfigTable : DbObject
    {
        public string key_name { get; set; }
        public string key_value { get; set; }
        public int? key_type { get; set; }
    }
}
