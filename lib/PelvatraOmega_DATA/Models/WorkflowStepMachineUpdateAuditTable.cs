/*
 * Lowest audit level: an update's title, revision, id, optional result code and status. It is
 * owned by a WorkflowStepMachineAuditTable through mother_uuid and deleted with it.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_WORKFLOW_WUS_AUDIT")]
    public class WorkflowStepMachineUpdateAuditTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string title { get; set; }
        public string revision { get; set; }
        public string id { get; set; }
        public int? result_code { get; set; }
        public string status { get; set; }
    }
}
