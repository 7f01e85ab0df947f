/*
 * Ties one user string and an int type to the parent Guid in mother_uuid; EventInstanceTable
 * exposes these rows as escalationusers.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_CONSOLE_ESCALATION_USER")]
    public class EscalationUserTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public int type { get; set; }
        public string user { get; set; }
    }
}
