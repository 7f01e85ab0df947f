/*
 * Maps VALNEVO_OMEGA_REPORT_PERF_OBJECT rows: an object, counter and instance selector with regex
 * and exclude flags, plus optional scale, threshold and filter.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_REPORT_PERF_OBJECT")]
    public class OmegaReportPerfTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string perf_object { get; set; }
        public string perf_counter { get; set; }
        public string perf_instance { get; set; }
        public bool use_regex { get; set; }
        public bool excluded { get; set; }
        public int? scale { get; set; }
        public int? threshold { get; set; }
        /// <summary>
        /// filter_upper is bool? and filter_value is int?, so a filter can be left wholly unset.
        /// </summary>
        public bool? filter_upper { get; set; }
        public int? filter_value { get; set; }
    }
}
