/*
 * One down interval of a performance mother row, deleted with it. up_time_utc is nullable, so an
 * interval can be stored with only its down time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AOF_DATA.Models
{
    [Table("PELVATRA_FORECASTER_PRD_SLA_INTERVAL")]
    public class PerfDataSLAIntervalTable
    {
        /// <summary>
        /// Keyed by its own long id rather than through a DbRow base.
        /// </summary>
        [Key]
        public long id { get; set; }
        public Guid mother_uuid { get; set; }
        public DateTime down_time_utc { get; set; }
        public DateTime? up_time_utc { get; set; }
        public bool long_down_time { get; set; }
    }
}
