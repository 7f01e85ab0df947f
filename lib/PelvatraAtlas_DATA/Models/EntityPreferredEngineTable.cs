/*
 * One ranked engine name for an entity, held in EntityTable.entitypreferredengines. The rank is a
 * required int, so every row stores one.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_PREFERRED_ENGINE")]
    public class EntityPreferredEngineTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string engine { get; set; }
        public int rank { get; set; }
    }
}
