/*
 * Maps VALNEVO_OMEGA_REPORT_NODE rows: a name and a required int type for each node that a report
 * lists.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_REPORT_NODE")]
    public class OmegaReportNodeTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string name { get; set; }
        public int type { get; set; }
    }
}
