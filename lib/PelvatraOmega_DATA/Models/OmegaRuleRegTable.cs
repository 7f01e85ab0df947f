/*
 * Baseline rule kind under DISCRIMINATOR OmegaRuleRegTable holding two parallel sets of reg
 * fields, suffixed _1 and _2, plus a logic_and flag. Every member apart from the strings is
 * non-nullable.
 */
namespace PelvatraOmega_DATA.Models
{
    public class OmegaRuleRegTable : OmegaBaselineRuleTable
    {
        public int reg_loc_1 { get; set; }
        public string reg_path_1 { get; set; }
        public int reg_type_1 { get; set; }
        public int reg_compare_1 { get; set; }
        public int reg_numeric_value_1_1 { get; set; }
        public string reg_string_value_1 { get; set; }
        public bool logic_and { get; set; }
        public int reg_loc_2 { get; set; }
        public string reg_path_2 { get; set; }
        public int reg_type_2 { get; set; }
        public int reg_compare_2 { get; set; }
        public int reg_numeric_value_2_1 { get; set; }
        public string reg_string_value_2 { get; set; }
    }
}
