/*
 * Maps VALNEVO_OMEGA_REPORT_GROUP. Each row holds a named group with its access and folder, zip
 * and cover-page settings, headers, logo layout, file name, timeout and easy_automator string. Its
 * ranked entries are exposed as a list of OmegaReportGroupItemTable.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_REPORT_GROUP")]
    public class OmegaReportGroupTable : DbObject
    {
        public string name { get; set; }
        public int? group_access { get; set; }
        public int? other_access { get; set; }
        public bool bundled { get; set; }
        public string description { get; set; }
        /// <summary>
        /// The Column attribute maps folderPath to FOLDER_PATH; no other property renames its
        /// column.
        /// </summary>
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
        public bool use_zip { get; set; }
        public bool use_cover_page { get; set; }
        /// <summary>
        /// The cover fields are independent columns; use_cover_page being false does not clear
        /// them.
        /// </summary>
        public string cover_rdl { get; set; }
        public int cover_content_type { get; set; }
        public string cover_title_1 { get; set; }
        public string cover_title_2 { get; set; }
        public string cover_title_3 { get; set; }
        public bool cover_landscape { get; set; }
        public string cover_header { get; set; }
        public string cover_footer { get; set; }
        public bool use_table_content { get; set; }
        public string header { get; set; }
        public string footer { get; set; }
        public string logo_name { get; set; }
        /// <summary>
        /// logo_position, logo_width_per and logo_height_per are int?, while logo_keep_ratio is a
        /// plain bool that saves false when unset.
        /// </summary>
        public int? logo_position { get; set; }
        public bool logo_keep_ratio { get; set; }
        public int? logo_width_per { get; set; }
        public int? logo_height_per { get; set; }
        public string custom_file_name { get; set; }
        public int? timeout { get; set; }
        public string easy_automator { get; set; }
        /// <summary>
        /// This list stays null unless it is loaded, because it has no initializer.
        /// </summary>
        public virtual List<OmegaReportGroupItemTable> omegareportgroupitems { get; set; }
    }
}
