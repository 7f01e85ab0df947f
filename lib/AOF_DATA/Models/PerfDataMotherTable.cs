/*
 * One tracked performance series. It records its source (machine, port, object, counter, instance,
 * data store, vendor), its snapshot time range and summary values. Its two sets of child rows, raw
 * values and SLA intervals, are both deleted with it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AOF_DATA.Models
{
    [Table("PELVATRA_FORECASTER_PRD_MOTHER")]
    public class PerfDataMotherTable : DbRow
    {
        public string machine { get; set; }
        public string port { get; set; }
        public string @object { get; set; }
        public string counter { get; set; }
        public string instance { get; set; }
        public string datastore { get; set; }
        public string vendor { get; set; }
        public DateTime? start_snap_time_utc { get; set; }
        public DateTime? end_snap_time_utc { get; set; }
        /// <summary>
        /// The summary values are nullable stored columns; the database does not compute them from
        /// the raw rows.
        /// </summary>
        public int? total { get; set; }
        public double? averval { get; set; }
        public double? maxval { get; set; }
        public double? minval { get; set; }
        public double? lastval { get; set; }
        /// <summary>
        /// Both collections are virtual, so they can load on first access when lazy loading is on.
        /// </summary>
        public virtual List<PerfDataDaughterRawTable> perfdatadaughterraws { get; set; }
        public virtual List<PerfDataSLAIntervalTable> perfdataslaintervals { get; set; }
    }
}
