/*
 * A named, access-controlled data store record. It holds the store's SQL Server connection
 * settings and schema, its sharding and retention numbers, and its custom intervals, which are
 * child rows deleted with it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AOF_DATA.Models
{
    [Table("PELVATRA_FORECASTER_DATASTORE")]
    public class DataStoreTable : DbLockObject
    {
        public string name { get; set; }
        public int? group_access { get; set; }
        public int? other_access { get; set; }
        public bool bundled { get; set; }
        public string description { get; set; }
        /// <summary>
        /// The only property here whose column name is set explicitly.
        /// </summary>
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
        public string sql_server { get; set; }
        public string sql_database { get; set; }
        public string sql_logon_user { get; set; }
        public string sql_logon_password { get; set; }
        public bool trustservercertificate { get; set; }
        public bool encrypt { get; set; }
        public string sql_schema { get; set; }
        public int sharding { get; set; }
        public int sharding_unit { get; set; }
        public int save_raw_data { get; set; }
        public int keep_raw_sharding { get; set; }
        public int keep_sla_interval { get; set; }
        public DateTime? last_used_utc { get; set; }
        /// <summary>
        /// Virtual, so the custom intervals can load on first access when lazy loading is on;
        /// otherwise the query must include them.
        /// </summary>
        public virtual List<DataStoreCustomIntervalTable> datastorecustomintervals { get; set; }
    }
}
