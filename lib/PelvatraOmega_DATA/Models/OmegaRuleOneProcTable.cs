/*
 * Child row of OmegaRuleProcTable through the required, cascade-deleted mother_uuid key. It
 * carries a name and a parameter and has no DbSet of its own.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_BASELINE_RULE_ONE_PROC")]
    public class OmegaRuleOneProcTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string name { get; set; }
        public string parameter { get; set; }
    }
}
