/*
 * One interval aggregate of a PerfAggrDataTable row, linked by mother_uuid and deleted with it. It
 * holds a count of values with their average, maximum, minimum and last value, plus two times.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AOF_DATA.Models
{
    [Table("PELVATRA_FORECASTER_PRD_AGGR_DATA_INTERVAL")]
    public class PerfAggrDataIntervalTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public int interval { get; set; }
        public int interval_unit { get; set; }
        public int total { get; set; }
        public double averval { get; set; }
        public double maxval { get; set; }
        public double minval { get; set; }
        public double lastval { get; set; }
        /// <summary>
        /// Both times are non-nullable, so a row always holds a value for each, DateTime's default
        /// if never set.
        /// </summary>
        public DateTime first_data_point_utc { get; set; }
        public DateTime update_utc { get; set; }
    }
}
