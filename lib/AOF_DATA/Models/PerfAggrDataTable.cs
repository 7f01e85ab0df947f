/*
 * Aggregated values for one machine, object, counter and instance within a data store and
 * sharding. They are a count, average, maximum, minimum and last value, with the times of the last
 * data point and of the saved range. Per-interval aggregates are child rows deleted with it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AOF_DATA.Models
{
    [Table("PELVATRA_FORECASTER_PRD_AGGR_DATA")]
    public class PerfAggrDataTable : DbRow
    {
        public string machine { get; set; }
        public string @object { get; set; }
        public string counter { get; set; }
        public string instance { get; set; }
        public string assign_to { get; set; }
        public string datastore { get; set; }
        public int sharding { get; set; }
        public int sharding_unit { get; set; }
        /// <summary>
        /// A plain Guid column; the context sets up no relationship for it, unlike the mother_uuid
        /// of the interval rows, which points here.
        /// </summary>
        public Guid mother_uuid { get; set; }
        public int total { get; set; }
        public double averval { get; set; }
        public double maxval { get; set; }
        public double minval { get; set; }
        public double lastval { get; set; }
        /// <summary>
        /// All four times are non-nullable, so a row always holds a value for each, DateTime's
        /// default if never set.
        /// </summary>
        public DateTime last_data_point_utc { get; set; }
        public DateTime first_saved_data_point_utc { get; set; }
        public DateTime last_saved_data_point_utc { get; set; }
        public DateTime last_update_utc { get; set; }
        public virtual List<PerfAggrDataIntervalTable> perfaggrdataintervals { get; set; }
    }
}
