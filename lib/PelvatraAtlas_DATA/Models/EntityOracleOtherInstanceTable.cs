/*
 * Maps a further Oracle instance held in EntityOracleTable.entityoracleotherinstances. Each row
 * has its own nullable port, service name, logon and password, and is tagged with a mother_uuid.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_ORACLE_INSTANCE")]
    public class EntityOracleOtherInstanceTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public int? port { get; set; }
        public string service_name { get; set; }
        public string logon { get; set; }
        public string password { get; set; }
    }
}
