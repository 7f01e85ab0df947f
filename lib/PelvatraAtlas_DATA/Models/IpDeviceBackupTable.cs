/*
 * Maps the backup settings reached through IpDeviceTable.ipdevicebackup: a communication option,
 * SCP paths and flags, a KeepLastVersions count and three numbered command slots. Each slot has a
 * command, a nullable timeout, a count of lines to ignore, a validator, a skip flag and a line
 * pattern, and the same Column naming repeats with _1, _2 or _3. Unlike the list rows, it declares
 * no mother_uuid.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_DEVICE_BACKUP")]
    public class IpDeviceBackupTable : DbRow
    {
        [Column("IP_BACKUP_COMM_OPTION")]
        public int CommOption { get; set; }
        [Column("IP_BACKUP_SCP_SOURCE_PATH")]
        public string SCPSourcePath { get; set; }
        [Column("IP_BACKUP_SCP_DESTINATION_PATH")]
        public string SCPDestinationPath { get; set; }
        [Column("IP_BACKUP_SCP_APPEND_DATETIME_SUFIX")]
        public bool SCPAppendDateTimeSufix { get; set; }
        [Column("IP_BACKUP_SCP_TEST_CHANGE")]
        public bool SCPTestChange { get; set; }
        /// <summary>
        /// Nullable, so a row can leave the count unset rather than store 0.
        /// </summary>
        [Column("IP_BACKUP_KEEP_LAST_VERSIONS")]
        public int? KeepLastVersions { get; set; }
        [Column("IP_BACKUP_COMMAND_1")]
        public string BackupCommand_1 { get; set; }
        /// <summary>
        /// The timeouts have no Column attribute and map under their own snake_case names, while
        /// the other slot fields use IP_BACKUP_ names.
        /// </summary>
        public int? ip_backup_command_timeout_1 { get; set; }
        /// <summary>
        /// Non-nullable, so an unused slot still stores 0 lines to ignore and false for its skip
        /// flag.
        /// </summary>
        [Column("IP_BACKUP_IGNORE_LINES_1")]
        public int IgnoreLines_1 { get; set; }
        [Column("IP_BACKUP_VALIDATOR_1")]
        public string Validator_1 { get; set; }
        [Column("IP_BACKUP_SKIP_BEFORE_VALIDATOR_1")]
        public bool SkipBeforeValidator_1 { get; set; }
        [Column("IP_BACKUP_IGNORE_LINE_PATTERN_1")]
        public string IgnoreLinePattern_1 { get; set; }
        [Column("IP_BACKUP_COMMAND_2")]
        public string BackupCommand_2 { get; set; }
        public int? ip_backup_command_timeout_2 { get; set; }
        [Column("IP_BACKUP_IGNORE_LINES_2")]
        public int IgnoreLines_2 { get; set; }
        [Column("IP_BACKUP_VALIDATOR_2")]
        public string Validator_2 { get; set; }
        [Column("IP_BACKUP_SKIP_BEFORE_VALIDATOR_2")]
        public bool SkipBeforeValidator_2 { get; set; }
        [Column("IP_BACKUP_IGNORE_LINE_PATTERN_2")]
        public string IgnoreLinePattern_2 { get; set; }
        [Column("IP_BACKUP_COMMAND_3")]
        public string BackupCommand_3 { get; set; }
        public int? ip_backup_command_timeout_3 { get; set; }
        [Column("IP_BACKUP_IGNORE_LINES_3")]
        public int IgnoreLines_3 { get; set; }
        [Column("IP_BACKUP_VALIDATOR_3")]
        public string Validator_3 { get; set; }
        [Column("IP_BACKUP_SKIP_BEFORE_VALIDATOR_3")]
        public bool SkipBeforeValidator_3 { get; set; }
        [Column("IP_BACKUP_IGNORE_LINE_PATTERN_3")]
        public string IgnoreLinePattern_3 { get; set; }
    }
}
