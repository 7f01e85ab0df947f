/*
 * Child row of OmegaRuleServiceTable, tied to it by the required mother_uuid key and deleted with
 * its rule. It stores a display name and a service name.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_BASELINE_RULE_ONE_SERVICE")]
    public class OmegaRuleOneServiceTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string display_name { get; set; }
        public string service_name { get; set; }
    }
}
