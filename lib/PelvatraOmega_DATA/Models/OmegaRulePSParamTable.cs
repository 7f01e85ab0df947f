/*
 * Name, type and value row owned by an OmegaRulePSTable through mother_uuid. The context makes the
 * link required and cascades deletes from the rule.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_BASELINE_RULE_PS_PARAM")]
    public class OmegaRulePSParamTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public string value { get; set; }
    }
}
