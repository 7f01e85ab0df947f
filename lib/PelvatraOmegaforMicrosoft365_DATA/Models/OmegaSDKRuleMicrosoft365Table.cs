/*
 * Lists the columns a Microsoft 365 rule row holds beyond the shared OmegaSDKRuleTable columns,
 * grouped by column prefix, plus its script parameter rows. The class holds no logic of its own.
 * PelvatraOmegaforMicrosoft365_DataContext stores it in the shared rule table under a
 * DISCRIMINATOR value equal to the class name and links omegasdkrulepsparams through mother_uuid.
 * Every scalar is nullable, so each column can be null, and callers must pick their own default
 * before using a value.
 */
using System;
using System.Collections.Generic;
using PelvatraDataCommon;

namespace PelvatraOmegaforMicrosoft365_DATA.Models
{
    /// <summary>
    /// A rule of the Microsoft 365 product: the columns of VALNEVO_OMEGA_MICROSOFT365_RULE beyond
    /// those that every product's rule table shares, and the rule's script parameters.
    /// </summary>
    public class OmegaSDKRuleMicrosoft365Table : OmegaSDKRuleTable
    {
        /// <summary>
        /// The conn_ group opens the recurring five-column set (acceptable_operation,
        /// approaching_limit, at_limit, exceed_limit and major_overload). The set repeats below
        /// under the mbx_size_, mbx_count_, mbx_inactive_days_, rtt_, sp_health_, sp_size_,
        /// sp_url_, one_drive_ and teamstor_ prefixes, and each copy is its own set of columns.
        /// </summary>
        public int? conn_method { get; set; }
        public int? conn_acceptable_operation { get; set; }
        public int? conn_approaching_limit { get; set; }
        public int? conn_at_limit { get; set; }
        public int? conn_exceed_limit { get; set; }
        public int? conn_major_overload { get; set; }
        public bool? save_response_time { get; set; }
        public bool? warning { get; set; }
        public bool? expired { get; set; }
        /// <summary>
        /// The sku, health_service and mc_service strings, and the mailbox, site, user and team
        /// filters further down, each pair a string with an _include flag and a _use_regexp flag.
        /// The string is stored as given, and nothing here checks that it is a valid pattern.
        /// </summary>
        public bool? sku_include { get; set; }
        public string sku { get; set; }
        public bool? sku_use_regexp { get; set; }
        public bool? sku_fina { get; set; }
        public bool? health_service_include { get; set; }
        public string health_service { get; set; }
        public bool? health_service_use_regexp { get; set; }
        public string ignore_status { get; set; }
        public bool? service_fina { get; set; }
        public int? ignore_older_than { get; set; }
        public string classification { get; set; }
        public bool? mc_service_include { get; set; }
        public string mc_service { get; set; }
        public bool? mc_service_use_regexp { get; set; }
        public bool? mc_fina { get; set; }
        public int? mbx_size_acceptable_operation { get; set; }
        public int? mbx_size_approaching_limit { get; set; }
        public int? mbx_size_at_limit { get; set; }
        public int? mbx_size_exceed_limit { get; set; }
        public int? mbx_size_major_overload { get; set; }
        public bool? mbx_size_mailbox_include { get; set; }
        public string mbx_size_mailbox { get; set; }
        public bool? mbx_size_mailbox_use_regexp { get; set; }
        public bool? mbx_size_individual { get; set; }
        public bool? mbx_size_fina { get; set; }
        public int? mbx_count_acceptable_operation { get; set; }
        public int? mbx_count_approaching_limit { get; set; }
        public int? mbx_count_at_limit { get; set; }
        public int? mbx_count_exceed_limit { get; set; }
        public int? mbx_count_major_overload { get; set; }
        public bool? mbx_count_mailbox_include { get; set; }
        public string mbx_count_mailbox { get; set; }
        public bool? mbx_count_mailbox_use_regexp { get; set; }
        public bool? mbx_count_individual { get; set; }
        public bool? mbx_count_fina { get; set; }
        public int? mbx_inactive_days_acceptable_operation { get; set; }
        public int? mbx_inactive_days_approaching_limit { get; set; }
        public int? mbx_inactive_days_at_limit { get; set; }
        public int? mbx_inactive_days_exceed_limit { get; set; }
        public int? mbx_inactive_days_major_overload { get; set; }
        public bool? mbx_inactive_days_mailbox_include { get; set; }
        /// <summary>
        /// Naming in this group is uneven: the include flag keeps the mbx_inactive_days_ prefix,
        /// while the mailbox string and its other flags use mbx_inactive_. A search for one prefix
        /// misses part of the group.
        /// </summary>
        public string mbx_inactive_mailbox { get; set; }
        public bool? mbx_inactive_mailbox_use_regexp { get; set; }
        public bool? mbx_inactive_exclude { get; set; }
        public bool? mbx_inactive_individual { get; set; }
        public bool? mbx_inactive_fina { get; set; }
        /// <summary>
        /// The rtt_ group has its own timeout column, which is separate from the ps_timeout column
        /// further down.
        /// </summary>
        public int? rtt_method { get; set; }
        public string send_to { get; set; }
        public bool? send_message_only { get; set; }
        public int? timeout { get; set; }
        public int? rtt_acceptable_operation { get; set; }
        public int? rtt_approaching_limit { get; set; }
        public int? rtt_at_limit { get; set; }
        public int? rtt_exceed_limit { get; set; }
        public int? rtt_major_overload { get; set; }
        /// <summary>
        /// Each logon and password pair is its own pair of columns. pop3_or_imap is an int whose
        /// values are not defined in this class.
        /// </summary>
        public string mapi_profile { get; set; }
        public string mapi_password { get; set; }
        public string smtp_logon { get; set; }
        public string smtp_password { get; set; }
        public int? pop3_or_imap { get; set; }
        public string pop3_imap_logon { get; set; }
        public string pop3_imap_password { get; set; }
        public int? sp_health_acceptable_operation { get; set; }
        public int? sp_health_approaching_limit { get; set; }
        public int? sp_health_at_limit { get; set; }
        public int? sp_health_exceed_limit { get; set; }
        public int? sp_health_major_overload { get; set; }
        public bool? sp_health_include_personal_sites { get; set; }
        public bool? site_include { get; set; }
        public string web_logon { get; set; }
        public string web_password { get; set; }
        /// <summary>
        /// These are ten fixed site_url_ columns rather than child rows, so a rule holds at most
        /// ten URLs, and an eleventh would need a new property and column.
        /// </summary>
        public string site_url_1 { get; set; }
        public string site_url_2 { get; set; }
        public string site_url_3 { get; set; }
        public string site_url_4 { get; set; }
        public string site_url_5 { get; set; }
        public string site_url_6 { get; set; }
        public string site_url_7 { get; set; }
        public string site_url_8 { get; set; }
        public string site_url_9 { get; set; }
        public string site_url_10 { get; set; }
        public bool? site_url_use_regexp { get; set; }
        public int? sp_size_acceptable_operation { get; set; }
        public int? sp_size_approaching_limit { get; set; }
        public int? sp_size_at_limit { get; set; }
        public int? sp_size_exceed_limit { get; set; }
        public int? sp_size_major_overload { get; set; }
        public string sp_size_site_url { get; set; }
        public string sp_size_root_path { get; set; }
        public int? sp_size_unit { get; set; }
        public bool? sp_size_check_folder { get; set; }
        public bool? sp_size_object_include { get; set; }
        public string sp_size_object_name { get; set; }
        public bool? sp_size_object_use_regexp { get; set; }
        /// <summary>
        /// sp_change_ mirrors the site URL and root path shape of sp_size_ but has no five-column
        /// set. It carries test_exist, test_change and change_in_past_minutes instead.
        /// </summary>
        public string sp_change_site_url { get; set; }
        public string sp_change_root_path { get; set; }
        public bool? recursive { get; set; }
        public bool? sp_change_check_folder { get; set; }
        public bool? sp_change_object_include { get; set; }
        public string sp_change_object_name { get; set; }
        public bool? sp_change_object_use_regexp { get; set; }
        public bool? test_exist { get; set; }
        public bool? test_change { get; set; }
        public int? change_in_past_minutes { get; set; }
        public int? sp_url_acceptable_operation { get; set; }
        public int? sp_url_approaching_limit { get; set; }
        public int? sp_url_at_limit { get; set; }
        public int? sp_url_exceed_limit { get; set; }
        public int? sp_url_major_overload { get; set; }
        public int? sp_url_unit { get; set; }
        public bool? sp_url_include_personal_sites { get; set; }
        /// <summary>
        /// url_include and url_use_regexp lack the sp_url_ prefix of the group they sit in, as do
        /// the user_, team_ and site_include columns elsewhere. The prefix alone therefore does not
        /// find every column of a group.
        /// </summary>
        public bool? url_include { get; set; }
        public string sp_url_site_url { get; set; }
        public bool? url_use_regexp { get; set; }
        public int? one_drive_acceptable_operation { get; set; }
        public int? one_drive_approaching_limit { get; set; }
        public int? one_drive_at_limit { get; set; }
        public int? one_drive_exceed_limit { get; set; }
        public int? one_drive_major_overload { get; set; }
        public int? one_drive_unit { get; set; }
        public bool? user_include { get; set; }
        public string user { get; set; }
        public bool? user_use_regexp { get; set; }
        public int? teamstor_acceptable_operation { get; set; }
        public int? teamstor_approaching_limit { get; set; }
        public int? teamstor_at_limit { get; set; }
        public int? teamstor_exceed_limit { get; set; }
        public int? teamstor_major_overload { get; set; }
        public int? teamstor_unit { get; set; }
        public bool? team_include { get; set; }
        public string team { get; set; }
        public bool? team_use_regexp { get; set; }
        /// <summary>
        /// The ps_ columns match those of OmegaSDKRuleActiveDirectoryTable name for name, ps_titile
        /// included, but each subclass declares its own, so a change here does not reach the other
        /// product.
        /// </summary>
        public int? ps_timeout { get; set; }
        public bool? broken_if_ps_timeout { get; set; }
        public string ps_titile { get; set; }
        public bool? hide_ps_script { get; set; }
        public string ps_script { get; set; }
        public string ps_pre_script { get; set; }

        /// <summary>
        /// The collection is virtual so Entity Framework can lazy-load it when the context allows.
        /// Each parameter row carries the rule's key in mother_uuid and is deleted along with the
        /// rule.
        /// </summary>
        public virtual ICollection<OmegaSDKRulePSParamTable> omegasdkrulepsparams { get; set; }
    }
}
