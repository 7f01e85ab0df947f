/*
 * Entity for a VALNEVO_OMEGA_MOTOR row: a name plus the NETBIOS name, home path and share of its
 * installation.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraGSO_DATA.Models
{
    [Table("VALNEVO_OMEGA_MOTOR")]
    public class OmegaMotorTable : DbObject
    {
        public string name { get; set; }
        public string NETBIOS { get; set; }
        public string home_path { get; set; }
        public string share { get; set; }
    }
}
