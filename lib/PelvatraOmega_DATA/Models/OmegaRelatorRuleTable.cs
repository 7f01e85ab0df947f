/*
 * Maps VALNEVO_OMEGA_RELATOR_RULE rows: a rule name, an assembly prefix, parameters, an action
 * string and three behaviour flags. These rows are one of OmegaRelatorTable's child lists.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_RELATOR_RULE")]
    public class OmegaRelatorRuleTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string rule { get; set; }
        public string assembly_prefix { get; set; }
        public string parameters { get; set; }
        public string action { get; set; }
        /// <summary>
        /// The three flags are plain bool, so each saves as false when left unset.
        /// </summary>
        public bool fire_event_always { get; set; }
        public bool action_output_as_rca { get; set; }
        public bool prerequisite { get; set; }
    }
}
