/*
 * Maps VALNEVO_OMEGA_REPORT_PARAM rows: a parameter's name, display name, type and value, all
 * stored as strings.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_REPORT_PARAM")]
    public class OmegaReportParamTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string name { get; set; }
        public string display_name { get; set; }
        public string type { get; set; }
        public string value { get; set; }
    }
}
