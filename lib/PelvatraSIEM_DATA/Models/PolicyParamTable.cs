/*
 * Holds one name/value parameter of a policy; mother_uuid names its PolicyTable, and deleting that
 * policy deletes the parameter too.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_SIEM_POLICY_PARAM")]
    public class PolicyParamTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string name { get; set; }
        public string value { get; set; }
    }
}
