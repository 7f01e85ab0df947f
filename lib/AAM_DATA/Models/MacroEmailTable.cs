/*
 * Header of an email macro. Besides the shared name, access, bundled, description and folder
 * fields, it holds an int option and a ps string. It also stores SQL settings: the query, whether
 * it runs as a stored procedure, the server, database, logon and password, and the
 * trustservercertificate and encrypt flags. Its recipients are the macroemailitems rows.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_MACRO_EMAIL")]
    public class MacroEmailTable : DbLockObject
    {
        public string name { get; set; }
        public int option { get; set; }
        public string ps { get; set; }
        public string sql_query { get; set; }
        public bool use_as_stored_procedure { get; set; }
        public string sql_server { get; set; }
        public string sql_database { get; set; }
        public string sql_logon { get; set; }
        public string sql_password { get; set; }
        public bool trustservercertificate { get; set; }
        public bool encrypt { get; set; }
        public int? group_access { get; set; }
        public int? other_access { get; set; }
        public bool bundled { get; set; }
        public string description { get; set; }
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
        public virtual List<MacroEmailItemTable> macroemailitems { get; set; }
    }
}
