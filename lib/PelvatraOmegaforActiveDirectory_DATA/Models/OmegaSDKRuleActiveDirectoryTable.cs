/*
 * Describes the extra columns an Active Directory rule row carries on top of the shared
 * OmegaSDKRuleTable columns, plus its three kinds of child rows. The class holds no logic of its
 * own. PelvatraOmegaforActiveDirectory_DataContext stores it in the shared rule table, told apart
 * by a DISCRIMINATOR column, and links each child collection through the child's mother_uuid.
 * Every scalar is nullable, so any of these columns can come back as null, and readers must handle
 * that before using a value, for example with GetValueOrDefault().
 */
using System;
using System.Collections.Generic;
using PelvatraDataCommon;

namespace PelvatraOmegaforActiveDirectory_DATA.Models
{
    /// <summary>
    /// A rule of the Active Directory product: the columns of VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE
    /// beyond those that every product's rule table shares, and the rule's child rows.
    /// </summary>
    public class OmegaSDKRuleActiveDirectoryTable : OmegaSDKRuleTable
    {
        /// <summary>
        /// Ten bool? flags, one per state name, each in its own column, so any number of them can
        /// be true at once and none implies another.
        /// </summary>
        public bool? stalled { get; set; }
        public bool? installed { get; set; }
        public bool? not_installed { get; set; }
        public bool? running { get; set; }
        public bool? stopped { get; set; }
        public bool? paused { get; set; }
        public bool? start_pending { get; set; }
        public bool? stop_pending { get; set; }
        public bool? continue_pending { get; set; }
        public bool? pause_pending { get; set; }
        public int? service_method { get; set; }
        public int? action { get; set; }
        public bool? fire_even_corrected { get; set; }
        public bool? service_fire_individual { get; set; }
        public bool? service_fina { get; set; }
        public bool? ignore_disabled { get; set; }
        public int? rule_option { get; set; }
        /// <summary>
        /// The perf_object, perf_counter and perf_instance strings have no length or format check
        /// in this class, so an empty or malformed value is stored exactly as given.
        /// </summary>
        public int? perf_data_method { get; set; }
        public string perf_object { get; set; }
        public string perf_counter { get; set; }
        public bool? perf_instance_include { get; set; }
        public string perf_instance { get; set; }
        public bool? instance_use_regexp { get; set; }
        public int? algorithm { get; set; }
        public int? calculation { get; set; }
        public int? delta_interval { get; set; }
        public int? scale { get; set; }
        public int? compare { get; set; }
        public int? value_1 { get; set; }
        public int? value_2 { get; set; }
        /// <summary>
        /// acceptable_operation through major_overload form a five-column set that recurs with the
        /// ldap_, dns_ and active_directory_ prefixes. Each copy is a separate set of columns, so
        /// values in one never carry over to another.
        /// </summary>
        public int? acceptable_operation { get; set; }
        public int? approaching_limit { get; set; }
        public int? at_limit { get; set; }
        public int? exceed_limit { get; set; }
        public int? major_overload { get; set; }
        public int? continue_check { get; set; }
        public int? subrule_logic { get; set; }
        public bool? perf_data_fire_individual { get; set; }
        public bool? perf_data_fina { get; set; }
        public bool? match_instance { get; set; }
        public bool? save_prd_only { get; set; }
        public int? volume_label_condition { get; set; }
        public string volume_label_value { get; set; }
        public bool? volume_label_match_case { get; set; }
        public bool? volume_label_match_whole_word { get; set; }
        /// <summary>
        /// The ps_ columns, ps_titile included, repeat name for name in
        /// OmegaSDKRuleMicrosoft365Table, but each class declares its own, so a change to one set
        /// does not reach the other.
        /// </summary>
        public int? ps_timeout { get; set; }
        public bool? broken_if_ps_timeout { get; set; }
        public string ps_titile { get; set; }
        public bool? hide_ps_script { get; set; }
        public string ps_script { get; set; }
        public string ps_pre_script { get; set; }
        public string ldap_container { get; set; }
        public string ldap_group_name { get; set; }
        public bool? ldap_include_nested { get; set; }
        public int? ldap_ignore_past { get; set; }
        public int? ldap_past_unit { get; set; }
        public int? ldap_query_type { get; set; }
        public int? ldap_param_value_1 { get; set; }
        public int? ldap_param_value_2 { get; set; }
        public int? ldap_compare { get; set; }
        public int? ldap_acceptable_operation { get; set; }
        public int? ldap_approaching_limit { get; set; }
        public int? ldap_at_limit { get; set; }
        public int? ldap_exceed_limit { get; set; }
        public int? ldap_major_overload { get; set; }
        public int? ldap_ad_type { get; set; }
        public string ldap_ad_path { get; set; }
        public bool? ldap_append_to_ad_path { get; set; }
        public string ldap_class_name_value { get; set; }
        public string ldap_custom_filter { get; set; }
        public bool? ldap_match_all_nodes { get; set; }
        /// <summary>
        /// ldap_attr_name_1 and ldap_attr_name_2 open two groups of the same shape: a name, a
        /// compare code, two int values, a string value and two match flags. They are stored side
        /// by side rather than as child rows, so a third attribute would need new columns.
        /// </summary>
        public string ldap_attr_name_1 { get; set; }
        public int? ldap_compare_1 { get; set; }
        public int? ldap_attr_1_value_1 { get; set; }
        public int? ldap_attr_1_value_2 { get; set; }
        public string ldap_attr_1_value { get; set; }
        public bool? ldap_attr_1_match_case { get; set; }
        public bool? ldap_attr_1_match_whole_word { get; set; }
        public int? ldap_additional_logic { get; set; }
        public string ldap_attr_name_2 { get; set; }
        public int? ldap_compare_2 { get; set; }
        public int? ldap_attr_2_value_1 { get; set; }
        public int? ldap_attr_2_value_2 { get; set; }
        public string ldap_attr_2_value { get; set; }
        public bool? ldap_attr_2_match_case { get; set; }
        public bool? ldap_attr_2_match_whole_word { get; set; }
        public int? ldap_attr_mulval { get; set; }
        public bool? ldap_save_prd_only { get; set; }
        public bool? ldap_fina { get; set; }
        /// <summary>
        /// The dns_ and active_directory_ groups each carry their own save_prd_only flag and their
        /// own five-column set, separate from the perf and ldap_ copies above.
        /// </summary>
        public string dns_object_name { get; set; }
        public int? dns_object_type { get; set; }
        public bool? dns_test_response_time { get; set; }
        public bool? dns_save_prd_only { get; set; }
        public int? dns_acceptable_operation { get; set; }
        public int? dns_approaching_limit { get; set; }
        public int? dns_at_limit { get; set; }
        public int? dns_exceed_limit { get; set; }
        public int? dns_major_overload { get; set; }
        public string active_directory_logon_user { get; set; }
        public string active_directory_password { get; set; }
        public bool? active_directory_test_response_time { get; set; }
        public bool? active_directory_save_prd_only { get; set; }
        public int? active_directory_acceptable_operation { get; set; }
        public int? active_directory_approaching_limit { get; set; }
        public int? active_directory_at_limit { get; set; }
        public int? active_directory_exceed_limit { get; set; }
        public int? active_directory_major_overload { get; set; }

        /// <summary>
        /// Because these collections are virtual, Entity Framework can substitute lazy-loading
        /// proxies when lazy loading is on. Otherwise they stay null unless loaded, for example
        /// with Include, or assigned. Each child row points back to the rule through mother_uuid,
        /// and the context deletes the children when the rule is deleted.
        /// </summary>
        public virtual ICollection<OmegaSDKRulePSParamTable> omegasdkrulepsparams { get; set; }
        public virtual ICollection<OmegaSDKRuleOneCounterTable> omegasdkruleonecounters { get; set; }
        public virtual ICollection<OmegaSDKRuleOneServiceTable> omegasdkruleoneservices { get; set; }
    }
}
