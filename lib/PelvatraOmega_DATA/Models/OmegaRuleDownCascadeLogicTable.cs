/*
 * Maps VALNEVO_OMEGA_BASELINE_RULE_DOWN_CASCADE_LOGIC rows: ranked steps, each with a required
 * option, parameters and int success and failure values.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_BASELINE_RULE_DOWN_CASCADE_LOGIC")]
    public class OmegaRuleDownCascadeLogicTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        /// <summary>
        /// rank is a required int, so a step added without one saves as 0.
        /// </summary>
        public int rank { get; set; }
        public int option { get; set; }
        public string parameters { get; set; }
        public int success { get; set; }
        public int failure { get; set; }
    }
}
