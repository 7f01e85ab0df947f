/*
 * Baseline rule kind with fields for a container and an object name, plus tests on existence,
 * change, size and timestamp. It has no Table attribute because its rows live in the shared
 * baseline rule table. There the context tags each of them with the DISCRIMINATOR value
 * OmegaRuleFileTable.
 */
namespace PelvatraOmega_DATA.Models
{
    public class OmegaRuleFileTable : OmegaBaselineRuleTable
    {
        public string container { get; set; }
        public string object_name { get; set; }
        public bool object_name_use_regex { get; set; }
        public bool object_is_folder { get; set; }
        public bool dir_traverse { get; set; }
        public bool include_subfolders { get; set; }
        public bool use_yesterday { get; set; }
        public bool fire_individual { get; set; }
        public bool ignore_hidden { get; set; }
        public bool save_sla { get; set; }
        public bool logic_and { get; set; }
        /// <summary>
        /// Nullable, so test_exist has three states: true, false and unset.
        /// </summary>
        public bool? test_exist { get; set; }
        public bool test_object_changed { get; set; }
        public bool or_test_object_changed { get; set; }
        public int changed_minutes { get; set; }
        public bool test_changed_use_content { get; set; }
        public int test_object_size { get; set; }
        public int size_unit { get; set; }
        /// <summary>
        /// Only size_compare and the two size values are nullable here, while test_object_size and
        /// size_unit always carry a number.
        /// </summary>
        public int? size_compare { get; set; }
        public int? size_value_1 { get; set; }
        public int? size_value_2 { get; set; }
        public int test_object_time { get; set; }
        public int object_time_compare { get; set; }
        public int object_time_days { get; set; }
        public int object_time_hours { get; set; }
        public int object_time_minutes { get; set; }
        public int? save_since_create_time { get; set; }
        public bool save_prd_only { get; set; }
    }
}
