/*
 * Maps one row of VALNEVO_OMEGA_EXECJOBS: a job entry with a mother_uuid, its submitter, executor,
 * pool, run time and status.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_EXECJOBS")]
    public class OmegaExecJobTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string submitter { get; set; }
        public string te { get; set; }
        public string executor { get; set; }
        public int? pool_id { get; set; }
        public DateTime? executetime { get; set; }
        public int? taskstatus { get; set; }
        /// <summary>
        /// adhoc is a plain int, so leaving it unset saves 0 rather than NULL, unlike the nullable
        /// fields around it.
        /// </summary>
        public int adhoc { get; set; }
        public int? job_number { get; set; }
        public bool? waterfall { get; set; }
    }
}
