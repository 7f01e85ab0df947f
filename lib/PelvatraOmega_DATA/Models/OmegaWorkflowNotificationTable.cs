/*
 * Notification row owned by an OmegaWorkflowTable through the required mother_uuid key, so
 * deleting the workflow deletes it too.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_WORKFLOW_RESOLUTE_NOTIFICATION")]
    public class OmegaWorkflowNotificationTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string alert { get; set; }
        public int rank { get; set; }
        public string param_1 { get; set; }
        public string param_2 { get; set; }
    }
}
