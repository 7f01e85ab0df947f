/*
 * Holds the columns that a Windows network share rule adds to the shared rule row. These are a
 * test type, a share name and comparison, change and permission test settings, and share status.
 */
using PelvatraDataCommon;

namespace PelvatraComplianceAutomator_DATA.Models
{
    /// <summary>
    /// A Windows network share rule: the shares, groups of shares or share states that it tests.
    /// </summary>
    public class OmegaSDKRuleWindowsNetworkShareTable : OmegaSDKRuleTable
    {
        /// <summary>
        /// share_test_type and share_compare are nullable int codes, so an unset code is stored as
        /// NULL.
        /// </summary>
        public int? share_test_type { get; set; }
        public string share_name { get; set; }
        public int? share_compare { get; set; }
        public bool test_new_share { get; set; }
        public bool test_delete_share { get; set; }
        public bool test_share_perm_changes { get; set; }
        public bool test_share_other_changes { get; set; }
        public bool ignore_admin_shares { get; set; }
        public bool fire_individual { get; set; }
        public int? check_perm_objects { get; set; }
        public string test_read_perm { get; set; }
        public string test_write_perm { get; set; }
        public string test_execute_perm { get; set; }
        public string test_share_status { get; set; }
        public bool fina { get; set; }
    }
}
