using System.Data.Entity;
using PelvatraDataCommon;

namespace PelvatraOmegaforSQLServer_DATA
{
    /// <summary>
    /// The SQL Server rule database: the script parameters and counters of its rules. No part
    /// creates the rule table that they belong to, and it is not mapped.
    /// </summary>
    public class PelvatraOmegaforSQLServer_DataContext : PelvatraDataContext
    {
        public PelvatraOmegaforSQLServer_DataContext(string connectionString, bool lazyLoading) : base(connectionString, lazyLoading)
        {
        }

        public DbSet<OmegaSDKRulePSParamTable> omegasdkrulepsparams { get; set; }
        public DbSet<OmegaSDKRuleOneCounterTable> omegasdkruleonecounters { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            modelBuilder.Entity<OmegaSDKRulePSParamTable>().ToTable("VALNEVO_OMEGA_SQLSERVER_RULE_PS_PARAM");
            modelBuilder.Entity<OmegaSDKRuleOneCounterTable>().ToTable("VALNEVO_OMEGA_SQLSERVER_RULE_ONE_COUNTER");
        }
    }
}
