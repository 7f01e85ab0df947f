/*
 * Entity for a VALNEVO_OMEGA_GSO row: a name and three account-list strings, denied, read-only and
 * read-write.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraGSO_DATA.Models
{
    [Table("VALNEVO_OMEGA_GSO")]
    public class OmegaGSOTable : DbObject
    {
        public string name { get; set; }
        public string denied { get; set; }
        public string read_only { get; set; }
        public string read_write { get; set; }
    }
}
