/*
 * Entity for a VALNEVO_OMEGA_SECURITY row linking an object GUID to a folder path and a gso
 * string; it derives from DbRow, not DbObject.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraGSO_DATA.Models
{
    [Table("VALNEVO_OMEGA_SECURITY")]
    public class OmegaSecurityTable : DbRow
    {
        public Guid object_guid { get; set; }
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
        public string gso { get; set; }
    }
}
