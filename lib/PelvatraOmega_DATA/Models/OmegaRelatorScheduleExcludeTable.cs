/*
 * Maps VALNEVO_OMEGA_RELATOR_SCHEDULE_EXCLUDE rows: ranked calendar entries whose start and end
 * times are kept as strings, not DateTime values.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_RELATOR_SCHEDULE_EXCLUDE")]
    public class OmegaRelatorScheduleExcludeTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string calendar { get; set; }
        public int rank { get; set; }
        public string start_time { get; set; }
        public string end_time { get; set; }
    }
}
