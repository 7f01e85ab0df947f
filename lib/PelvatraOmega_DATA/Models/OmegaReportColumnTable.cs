/*
 * Maps VALNEVO_OMEGA_REPORT_COLUMN rows: one ranked column of a report, with its hide and
 * HTML-strip flags, font settings, header text, width, display format and threshold.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_REPORT_COLUMN")]
    public class OmegaReportColumnTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string name { get; set; }
        public int rank { get; set; }
        public bool hide { get; set; }
        public bool remove_html_tag { get; set; }
        public bool column_font_underline { get; set; }
        public bool column_font_italic { get; set; }
        public string column_font_color { get; set; }
        public string column_header_text { get; set; }
        public double? width { get; set; }
        public string column_display_format { get; set; }
        /// <summary>
        /// threshold_less_than is nullable but threshold_value is not, so a row always stores a
        /// value, 0 when unset, even with no direction chosen.
        /// </summary>
        public bool? threshold_less_than { get; set; }
        public double threshold_value { get; set; }
    }
}
