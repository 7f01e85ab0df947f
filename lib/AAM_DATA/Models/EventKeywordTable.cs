/*
 * Ties one keyword string and its resolved flag to the parent Guid in mother_uuid;
 * EventConsoleTable lists these rows as eventkeywords.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_CONSOLE_KEYWORD")]
    public class EventKeywordTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string keyword { get; set; }
        public bool resolved { get; set; }
    }
}
