/*
 * Schedule entry owned by an OmegaWorkflowTable through the required, cascade-deleted mother_uuid
 * key. start_time and repeat_until are plain strings. repeat_every may be empty, while its unit is
 * always stored.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_WORKFLOW_SCHEDULE")]
    public class OmegaWorkflowScheduleTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string calendar { get; set; }
        public int rank { get; set; }
        public bool dynamic { get; set; }
        public string start_time { get; set; }
        public int? repeat_every { get; set; }
        public int repeat_every_unit { get; set; }
        public string repeat_until { get; set; }
    }
}
