/*
 * Row for one update title on a machine in its own table, with severity, type, and optional query
 * and deploy-change times. The optional column itself is a non-nullable bool.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_PENDING_UPDATE")]
    public class PendingUpdateTable : DbRow
    {
        public string machine { get; set; }
        public DateTime? query_time_utc { get; set; }
        public string title { get; set; }
        public string severity { get; set; }
        public string type { get; set; }
        public DateTime? last_deploy_change_time_utc { get; set; }
        public bool optional { get; set; }
    }
}
