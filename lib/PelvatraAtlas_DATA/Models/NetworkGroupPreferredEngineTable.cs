/*
 * One ranked engine name for a network group, mirroring EntityPreferredEngineTable but kept in its
 * own table.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_NETWORK_GROUP_PREFERRED_ENGINE")]
    public class NetworkGroupPreferredEngineTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string engine { get; set; }
        public int rank { get; set; }
    }
}
