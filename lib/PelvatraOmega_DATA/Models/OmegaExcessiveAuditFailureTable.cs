/*
 * Maps one row of VALNEVO_OMEGA_EXCESSIVE_AUDIT_FAILURE: one machine's event details, a total, and
 * the first and last event times of the counted group.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_EXCESSIVE_AUDIT_FAILURE")]
    public class OmegaExcessiveAuditFailureTable : DbRow
    {
        public string machine { get; set; }
        public int event_id { get; set; }
        public DateTime event_date_utc { get; set; }
        public string event_source { get; set; }
        public string event_category { get; set; }
        public string message { get; set; }
        public string compare { get; set; }
        public int total { get; set; }
        /// <summary>
        /// Both time bounds are non-nullable DateTime, so every row must have them; the type itself
        /// does not enforce the UTC the names state.
        /// </summary>
        public DateTime first_event_time_utc { get; set; }
        public DateTime last_event_time_utc { get; set; }
    }
}
