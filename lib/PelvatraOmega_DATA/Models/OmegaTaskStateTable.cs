/*
 * Rule and machine pair with an optional last run time and a task_state_json string, mapped to its
 * own table.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_TASK_STATE")]
    public class OmegaTaskStateTable : DbRow
    {
        public string rule { get; set; }
        public string machine { get; set; }
        public DateTime? lastruntime { get; set; }
        public string task_state_json { get; set; }
    }
}
