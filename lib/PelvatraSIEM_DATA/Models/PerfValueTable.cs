/*
 * Holds one machine, object, counter and instance combination whose daily rows load through
 * perfdayvalues.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_SIEM_PERF_VALUE_MOTHER")]
    public class PerfValueTable : DbRow
    {
        public string machine { get; set; }
        /// <summary>
        /// The @ lets the keyword object be used as the property name object.
        /// </summary>
        public string @object { get; set; }
        public string counter { get; set; }
        public string instance { get; set; }
        public virtual List<PerfDayValueTable> perfdayvalues { get; set; }
    }
}
