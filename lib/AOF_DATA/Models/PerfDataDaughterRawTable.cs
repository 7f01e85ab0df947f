/*
 * One raw metric value of a performance mother row at a snapshot time, deleted with that row.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AOF_DATA.Models
{
    [Table("PELVATRA_FORECASTER_PRD_DAUGHTER_RAW")]
    public class PerfDataDaughterRawTable
    {
        /// <summary>
        /// Has no DbRow base; its own long key, which Entity Framework by convention has the
        /// database generate.
        /// </summary>
        [Key]
        public long id { get; set; }
        public Guid mother_uuid { get; set; }
        public double metric { get; set; }
        public DateTime snap_time_utc { get; set; }
    }
}
