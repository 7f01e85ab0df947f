/*
 * Entity for a contact row of VALNEVO_OMEGA_CONTACT; Column attributes tie the Pascal-case
 * properties to the underscored column names of the creation script, while name, description and
 * RDP carry no attribute.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraGSO_DATA.Models
{
    [Table("VALNEVO_OMEGA_CONTACT")]
    public class OmegaContactTable : DbObject
    {
        public string name { get; set; }
        public string description { get; set; }
        [Column("POINT_OF_CONTACT")]
        public string PointOfContact { get; set; }
        [Column("SYSTEM_OWNER")]
        public string SystemOwner { get; set; }
        [Column("SECURITY_OFFICER")]
        public string SecurityOfficer { get; set; }
        [Column("CONTACT_EMAIL")]
        public string ContactEmail { get; set; }
        [Column("CONTACT_PHONE")]
        public string ContactPhone { get; set; }
        public string RDP { get; set; }
        [Column("SUPPORT_URL")]
        public string SupportUrl { get; set; }
    }
}
