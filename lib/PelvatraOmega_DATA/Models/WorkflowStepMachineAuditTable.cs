/*
 * Per-machine audit row owned by a WorkflowStepAuditTable through mother_uuid, and owner of
 * WorkflowStepMachineUpdateAuditTable rows. Deleting it cascades to those rows, and deleting its
 * step audit cascades to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_WORKFLOW_MACHINE_AUDIT")]
    public class WorkflowStepMachineAuditTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string machine { get; set; }
        public string action { get; set; }
        public string status { get; set; }
        public DateTime? start_time_utc { get; set; }
        public DateTime? end_time_utc { get; set; }
        public string summary { get; set; }
        public virtual List<WorkflowStepMachineUpdateAuditTable> workflowstepmachineupdateaudits { get; set; }
    }
}
