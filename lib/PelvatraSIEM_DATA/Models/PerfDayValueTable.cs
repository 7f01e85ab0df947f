/*
 * Holds one day's performance summary for a counter, linked to its PerfValueTable parent by
 * mother_uuid, with overall, work-hours and off-hours totals, averages, maxima, minima and last
 * values.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_SIEM_PERF_DAY_VALUE")]
    public class PerfDayValueTable : DbRow
    {
        /// <summary>
        /// Every column is non-nullable, so a row must carry all statistics; mother_uuid must name
        /// an existing parent because the link is required.
        /// </summary>
        public Guid mother_uuid { get; set; }
        public DateTime date_utc { get; set; }
        public int total { get; set; }
        public double averval { get; set; }
        public double maxval { get; set; }
        public double minval { get; set; }
        public double lastval { get; set; }
        public int workhours_total { get; set; }
        public double workhours_averval { get; set; }
        public double workhours_maxval { get; set; }
        public double workhours_minval { get; set; }
        public double workhours_lastval { get; set; }
        public int offhours_total { get; set; }
        public double offhours_averval { get; set; }
        public double offhours_maxval { get; set; }
        public double offhours_minval { get; set; }
        public double offhours_lastval { get; set; }
        public DateTime last_data_point_utc { get; set; }
    }
}
