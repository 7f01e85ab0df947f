/*
 * One step of a program macro: a name, a parameter string and an int rank, stored under the parent
 * Guid in mother_uuid.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_MACRO_PROGRAM_ITEM")]
    public class MacroProgramItemTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string name { get; set; }
        public string parameter { get; set; }
        public int rank { get; set; }
    }
}
