/*
 * Calendar exclusion owned by an OmegaWorkflowTable through mother_uuid and removed with it. The
 * start and end times are stored as strings, not as DateTime values.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_WORKFLOW_SCHEDULE_EXCLUDE")]
    public class OmegaWorkflowScheduleExcludeTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string calendar { get; set; }
        public int rank { get; set; }
        public string start_time { get; set; }
        public string end_time { get; set; }
    }
}
