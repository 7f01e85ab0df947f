/*
 * One entry of an account macro: a name, an int type and an int rank, stored under the parent Guid
 * in mother_uuid.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_MACRO_ACCOUNT_ITEM")]
    public class MacroAccountItemTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public int rank { get; set; }
    }
}
