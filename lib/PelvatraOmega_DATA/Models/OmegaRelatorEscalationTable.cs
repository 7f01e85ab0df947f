/*
 * Maps one row of VALNEVO_OMEGA_RELATOR_ESCALATION: a ranked alert with a delay in minutes, an
 * optional repeat interval, a time window and a calendar. These rows are children of
 * OmegaRelatorTable.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_RELATOR_ESCALATION")]
    public class OmegaRelatorEscalationTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string alert { get; set; }
        public int rank { get; set; }
        public string param_1 { get; set; }
        public string param_2 { get; set; }
        /// <summary>
        /// fire_after_minutes is required and saves as 0 when unset, while repeat_every_minutes may
        /// be NULL.
        /// </summary>
        public int fire_after_minutes { get; set; }
        public int? repeat_every_minutes { get; set; }
        public bool? within_time_range { get; set; }
        public DateTime? start_time { get; set; }
        public DateTime? end_time { get; set; }
        public bool fire_later { get; set; }
        public string calendar { get; set; }
        public bool use_utc { get; set; }
    }
}
