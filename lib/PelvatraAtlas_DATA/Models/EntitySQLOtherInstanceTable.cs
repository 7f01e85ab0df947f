/*
 * Maps a further SQL Server instance listed in EntitySQLTable.entitysqlotherinstances, carrying
 * its own instance name, port, database, logon and password.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_SQL_SERVER_INSTANCE")]
    public class EntitySQLOtherInstanceTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string instance { get; set; }
        public int? port { get; set; }
        public string database { get; set; }
        public string logon { get; set; }
        public string password { get; set; }
        /// <summary>
        /// Both flags are non-nullable, so a new row writes false for each unless it is set.
        /// </summary>
        public bool trust_server_certificate { get; set; }
        public bool encrypt { get; set; }
    }
}
