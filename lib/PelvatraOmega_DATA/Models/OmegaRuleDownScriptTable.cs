/*
 * Maps VALNEVO_OMEGA_BASELINE_RULE_DOWN_SCRIPT rows: ranked script lines, each with send, case,
 * newline and regexp flags around a keywords string.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_BASELINE_RULE_DOWN_SCRIPT")]
    public class OmegaRuleDownScriptTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        /// <summary>
        /// rank orders the entries only if a query sorts by it; the list itself keeps no order.
        /// </summary>
        public int rank { get; set; }
        public bool send { get; set; }
        public string keywords { get; set; }
        public bool match_case { get; set; }
        public bool end_with_newline { get; set; }
        public bool use_regexp { get; set; }
    }
}
