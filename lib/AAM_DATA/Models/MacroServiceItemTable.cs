/*
 * One entry of a service macro: a service name, a display name and Rank under the parent Guid. The
 * Column attributes map the PascalCase names onto underscored columns.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_MACRO_SERVICE_ITEM")]
    public class MacroServiceItemTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        [Column("SERVICE_NAME")]
        public string ServiceName { get; set; }
        [Column("DISPLAY_NAME")]
        public string DisplayName { get; set; }
        public int Rank { get; set; }
    }
}
