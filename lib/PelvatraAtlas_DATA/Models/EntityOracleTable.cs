/*
 * Maps the Oracle connection settings reached through EntityTable.entityoracle, with further
 * instances of the same kind kept as a list. Unlike the list rows, it declares no mother_uuid.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_ORACLE_PARAMS")]
    public class EntityOracleTable : DbRow
    {
        public int? port { get; set; }
        public string service_name { get; set; }
        public string Logon { get; set; }
        public string Password { get; set; }
        public virtual List<EntityOracleOtherInstanceTable> entityoracleotherinstances { get; set; }
    }
}
