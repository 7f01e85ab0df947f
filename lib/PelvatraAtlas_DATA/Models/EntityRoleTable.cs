/*
 * One role name for an entity, stored as a row of EntityTable.entityroles and tagged with its
 * mother_uuid.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_ROLE")]
    public class EntityRoleTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string name { get; set; }
    }
}
