/*
 * Maps one row of VALNEVO_SIEM_ARCHIVE_REPOSITORY to an object, with no logic beyond what
 * DbLockObject brings.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_SIEM_ARCHIVE_REPOSITORY")]
    public class ArchiveRepositoryTable : DbLockObject
    {
        public string name { get; set; }
        public int? group_access { get; set; }
        public int? other_access { get; set; }
        public bool bundled { get; set; }
        public string description { get; set; }
        /// <summary>
        /// This is the only property with an explicit column name. The rest take their column names
        /// from the property names under the context's conventions.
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
        public string sql_table_prefix { get; set; }
        /// <summary>
        /// These ints and the bools above are not nullable, so a NULL in any of their columns makes
        /// Entity Framework fail when it reads the row.
        /// </summary>
        public int sharding { get; set; }
        public int sharding_unit { get; set; }
        public int retain_days { get; set; }
        public string long_term_archive { get; set; }
        public int lta_retain_days { get; set; }
        public DateTime? last_used_utc { get; set; }
    }
}
