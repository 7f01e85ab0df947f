/*
 * Stores one key and value string pair under the parent Guid in mother_uuid; EventInstanceTable
 * lists these rows as escalationenvironments.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_CONSOLE_ESCALATION_ENVIRONMENT")]
    public class EscalationEnvironmentTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string key { get; set; }
        public string value { get; set; }
    }
}
