/*
 * Baseline rule kind kept in the shared rule table under DISCRIMINATOR OmegaRulePrinterTable. A
 * pair of optional queue limits sits beside one boolean flag per printer condition, and each flag
 * is stored as a non-nullable column.
 */
namespace PelvatraOmega_DATA.Models
{
    public class OmegaRulePrinterTable : OmegaBaselineRuleTable
    {
        public int? queue_minute { get; set; }
        public int? queue_length { get; set; }
        public bool include_paused_jobs { get; set; }
        public bool printer_error { get; set; }
        public bool paper_jam { get; set; }
        public bool out_of_paper { get; set; }
        public bool paper_problem { get; set; }
        public bool output_bin_full { get; set; }
        public bool status_not_available { get; set; }
        public bool no_toner { get; set; }
        public bool out_of_memory { get; set; }
        public bool offline { get; set; }
        public bool door_open { get; set; }
        public bool fina { get; set; }
    }
}
