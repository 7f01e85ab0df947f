/*
 * Maps a monitoring group, deriving from DbLockObject like EntityTable. It holds node lists kept
 * as single strings, a dynamic flag, a SQL query string, and filter columns on node name, type,
 * location, contact, tag, application, role, tier and monitor level.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_MONITORING_GROUP")]
    public class MonitoringGroupTable : DbLockObject
    {
        public string name { get; set; }
        public int? group_access { get; set; }
        public int? other_access { get; set; }
        public bool bundled { get; set; }
        public string description { get; set; }
        public string sql_query { get; set; }
        /// <summary>
        /// Each node list is one string, in the NODES or EXCLUDE_NODES column, rather than child
        /// rows.
        /// </summary>
        [Column("NODES")]
        public string include_nodes_string { get; set; }
        [Column("EXCLUDE_NODES")]
        public string exclude_nodes_string { get; set; }
        public bool dynamic { get; set; }
        public int node_name_type { get; set; }
        public string node_name { get; set; }
        /// <summary>
        /// Unlike node_name_type, the condition is nullable, while the two match flags are required
        /// bools.
        /// </summary>
        public int? node_name_if_condition { get; set; }
        public bool node_name_match_case { get; set; }
        public bool node_name_match_whole_word { get; set; }
        public string toolset { get; set; }
        public string node_type { get; set; }
        public string location { get; set; }
        public string contact { get; set; }
        public string tag { get; set; }
        public string application { get; set; }
        public string role { get; set; }
        public int? tier { get; set; }
        public int? monitor_level { get; set; }
        public bool exclude_ignored { get; set; }
        public bool critical_only { get; set; }
        public int? installed { get; set; }
        public int? hosting { get; set; }
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
    }
}
