/*
 * Maps one row of VALNEVO_OMEGA_JOBWATERMARK: last and next run times and a state for the named
 * relator and machine. The related OmegaExecJobTable rows are exposed as a list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_JOBWATERMARK")]
    public class OmegaJobWatermarkTable : DbRow
    {
        public string relator { get; set; }
        public string machine { get; set; }
        public string submitter { get; set; }
        public string te { get; set; }
        public string executor { get; set; }
        public int? taskstatus { get; set; }
        public DateTime? lastruntime { get; set; }
        public DateTime? nextruntime { get; set; }
        public int taskstate { get; set; }
        public string machines_of_workflow { get; set; }
        /// <summary>
        /// virtual lets a lazy-loading proxy fill this list when that feature is on. Otherwise it
        /// stays null unless the query includes it, because the list has no initializer.
        /// </summary>
        public virtual List<OmegaExecJobTable> omegaexecjobs { get; set; }
    }
}
