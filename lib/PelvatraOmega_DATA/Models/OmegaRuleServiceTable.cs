/*
 * Baseline rule kind stored under DISCRIMINATOR OmegaRuleServiceTable. One boolean column per
 * service state sits beside an auto-start pattern and an action code. The services themselves are
 * listed as OmegaRuleOneServiceTable child rows, linked by mother_uuid and deleted with the rule.
 */
using System.Collections.Generic;

namespace PelvatraOmega_DATA.Models
{
    public class OmegaRuleServiceTable : OmegaBaselineRuleTable
    {
        public int check_auto_start { get; set; }
        public string auto_name_pattern { get; set; }
        public bool ignore_delay_start { get; set; }
        public bool stalled { get; set; }
        public bool not_installed { get; set; }
        public bool running { get; set; }
        public bool stopped { get; set; }
        public bool paused { get; set; }
        public bool start_pending { get; set; }
        public bool stop_pending { get; set; }
        public bool continue_pending { get; set; }
        public bool pause_pending { get; set; }
        public int action { get; set; }
        public bool fire_even_corrected { get; set; }
        public bool fire_individual { get; set; }
        public bool fina { get; set; }
        public bool ignore_disabled { get; set; }
        public virtual List<OmegaRuleOneServiceTable> omegaruleoneservices { get; set; }
    }
}
