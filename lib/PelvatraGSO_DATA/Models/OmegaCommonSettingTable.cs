/*
 * Entity for one shared setting row, mapped by the Table attribute to
 * VALNEVO_OMEGA_COMMON_SETTING: a key name and its text value.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraGSO_DATA.Models
{
    [Table("VALNEVO_OMEGA_COMMON_SETTING")]
    public class OmegaCommonSettingTable : DbObject
    {
        public string key_name { get; set; }
        public string key_value { get; set; }
    }
}
