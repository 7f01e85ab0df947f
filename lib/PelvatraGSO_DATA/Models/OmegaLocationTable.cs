/*
 * Entity for a VALNEVO_OMEGA_LOCATION row: a name, a description, city, region and country, and
 * TZ, the time zone's display name.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraGSO_DATA.Models
{
    [Table("VALNEVO_OMEGA_LOCATION")]
    public class OmegaLocationTable : DbObject
    {
        public string name { get; set; }
        public string description { get; set; }
        public string city { get; set; }
        public string region { get; set; }
        public string country { get; set; }
        public string TZ { get; set; }
    }
}
