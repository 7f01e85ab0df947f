/*
 * Maps a known application's name and description onto VALNEVO_KNOWN_APPLICATION, on top of the
 * DbLockObject base.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_KNOWN_APPLICATION")]
    public class OmegaKnownApplicationTable : DbLockObject
    {
        public string name { get; set; }
        public string description { get; set; }
    }
}
