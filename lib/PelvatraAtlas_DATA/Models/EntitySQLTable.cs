/*
 * Maps the SQL Server connection settings reached through EntityTable.entitysql, with extra
 * instances kept as a list. Like the other single-reference settings tables, it has no
 * mother_uuid.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_SQL_SERVER_PARAMS")]
    public class EntitySQLTable : DbRow
    {
        public string instance { get; set; }
        public int? port { get; set; }
        public string database { get; set; }
        public string Logon { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Only the main settings carry sql_impersonation; the listed instances have no such
        /// column.
        /// </summary>
        public string sql_impersonation { get; set; }
        public bool trust_server_certificate { get; set; }
        public bool encrypt { get; set; }
        public virtual List<EntitySQLOtherInstanceTable> entitysqlotherinstances { get; set; }
    }
}
