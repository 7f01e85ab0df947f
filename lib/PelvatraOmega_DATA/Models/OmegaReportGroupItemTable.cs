/*
 * Maps VALNEVO_OMEGA_REPORT_GROUP_ITEM rows: a name and a rank for each entry of a report group's
 * item list.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_REPORT_GROUP_ITEM")]
    public class OmegaReportGroupItemTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string name { get; set; }
        public int rank { get; set; }
    }
}
