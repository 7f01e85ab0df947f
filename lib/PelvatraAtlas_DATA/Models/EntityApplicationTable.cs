/*
 * Maps a row of VALNEVO_CMDBX_ENTITY_APPLICATION carrying mother_uuid; GetEntity reads only its
 * name into applications.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_APPLICATION")]
    public class EntityApplicationTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string name { get; set; }
    }
}
