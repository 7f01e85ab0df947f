using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace TormeZa_DATA.Models
{
    /// <summary>
    /// A parameter of a rule's query, with its direction (child of the Oracle rule table).
    /// </summary>
    [Table("VALNEVO_OMEGA_ORACLE_RULE_QUERY_PARAM")]
    public class OmegaSDKRuleQueryParamTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public string value { get; set; }
        public int direction { get; set; }
    }
}
