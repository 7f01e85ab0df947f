/*
 * Maps one row of the VALNEVO_OMEGA_EASY_AUTOMATOR table to an object. The row holds a named
 * item's access settings, its schedule, how its report is mailed and its export options. The class
 * has plain properties and no logic.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    /// <summary>
    /// The Table attribute fixes the table name, so renaming the class leaves its rows where they
    /// are.
    /// </summary>
    [Table("VALNEVO_OMEGA_EASY_AUTOMATOR")]
    public class OmegaEasyAutomatorTable : DbObject
    {
        public string name { get; set; }
        public string description { get; set; }
        public int? group_access { get; set; }
        public int? other_access { get; set; }
        public bool bundled { get; set; }
        /// <summary>
        /// Only folderPath sets its own column name; every other property maps under its own name.
        /// </summary>
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
        public string assign_to { get; set; }
        public string execute_time { get; set; }
        /// <summary>
        /// repeat_every is nullable but repeat_every_unit is not, so a row can carry a unit with no
        /// interval; an unset unit saves as 0.
        /// </summary>
        public int? repeat_every { get; set; }
        public int repeat_every_unit { get; set; }
        public string repeat_until { get; set; }
        public string calendar { get; set; }
        public int email_type { get; set; }
        public int importance { get; set; }
        public string email_report_to { get; set; }
        public string email_report_cc { get; set; }
        public string email_report_bcc { get; set; }
        public string subject { get; set; }
        public string message { get; set; }
        public bool include_runtime_messages { get; set; }
        public bool send_as_attachment { get; set; }
        public string unc_path { get; set; }
        public int export_format { get; set; }
        public bool send_single_message { get; set; }
        public bool append_timestamp { get; set; }
        public bool use_plain_text { get; set; }
        public bool disabled { get; set; }
    }
}
