using System.Data.Common;
using System.Data.Entity;
using PelvatraComplianceAutomator_DATA.Models;
using PelvatraDataCommon;

namespace PelvatraComplianceAutomator_DATA
{
    /// <summary>
    /// The Compliance Automator rule database: the script parameters and event-log comments of its
    /// rules (the rule table that they belong to is not mapped yet).
    /// </summary>
    public class PelvatraComplianceAutomator_DataContext : PelvatraDataContext
    {
        public PelvatraComplianceAutomator_DataContext(string connectionString, bool lazyLoading) : base(connectionString, lazyLoading)
        {
        }

        public PelvatraComplianceAutomator_DataContext(DbConnection connection, bool contextOwnsConnection, bool lazyLoading) : base(connection, contextOwnsConnection, lazyLoading)
        {
        }

        public DbSet<OmegaSDKRulePSParamTable> omegasdkrulepsparams { get; set; }
        public DbSet<OmegaSDKRuleWindowsEventLogCommentTable> omegasdkrulewindowseventlogcomments { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            modelBuilder.Entity<OmegaSDKRulePSParamTable>().ToTable("VALNEVO_OMEGA_ARGENTCOMPLIANCEAUTOMATOR_RULE_PS_PARAM");
        }
    }
}
