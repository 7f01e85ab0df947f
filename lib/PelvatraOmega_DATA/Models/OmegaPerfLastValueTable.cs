/*
 * Maps one row of VALNEVO_OMEGA_PERF_LASTVAL: a single polled metric for a rule and machine, keyed
 * by performance object, counter and instance, together with the poll time.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_PERF_LASTVAL")]
    public class OmegaPerfLastValueTable : DbRow
    {
        public string rule { get; set; }
        public string machine { get; set; }
        public string perf_object { get; set; }
        public string perf_counter { get; set; }
        public string perf_instance { get; set; }
        public DateTime poll_time_utc { get; set; }
        /// <summary>
        /// metric is a non-nullable double, so every row carries a number.
        /// </summary>
        public double metric { get; set; }
    }
}
