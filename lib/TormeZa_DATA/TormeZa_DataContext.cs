/*
 * Builds the Entity Framework model of the rule database: rules share one table as the
 * OmegaSDKRuleOracleTable subtype, told apart by a DISCRIMINATOR column, and four child
 * collections hang off that subtype by mother_uuid with cascade delete. Unlike the SIEM context,
 * it can only be opened from a connection string.
 */
using System.Data.Entity;
using PelvatraDataCommon;
using TormeZa_DATA.Models;

namespace TormeZa_DATA
{
    /// <summary>
    /// The Oracle rule database: rules and their script parameters, counters, services and query
    /// parameters.
    /// </summary>
    public class TormeZa_DataContext : PelvatraDataContext
    {
        public TormeZa_DataContext(string connectionString, bool lazyLoading) : base(connectionString, lazyLoading)
        {
        }

        public DbSet<OmegaSDKRuleTable> omegasdkrules { get; set; }
        public DbSet<OmegaSDKRulePSParamTable> omegasdkrulepsparams { get; set; }
        public DbSet<OmegaSDKRuleOneCounterTable> omegasdkruleonecounters { get; set; }
        public DbSet<OmegaSDKRuleOneServiceTable> omegasdkruleoneservices { get; set; }
        public DbSet<OmegaSDKRuleQueryParamTable> omegasdkrulequeryparams { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            // nameof writes the class name OmegaSDKRuleOracleTable into DISCRIMINATOR, so renaming
            // the class changes the value and leaves existing rows unmatched.
            modelBuilder.Entity<OmegaSDKRuleTable>().ToTable("VALNEVO_OMEGA_ORACLE_RULE")
                .Map<OmegaSDKRuleOracleTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(OmegaSDKRuleOracleTable)));
            modelBuilder.Entity<OmegaSDKRulePSParamTable>().ToTable("VALNEVO_OMEGA_ORACLE_RULE_PS_PARAM");
            modelBuilder.Entity<OmegaSDKRuleOneCounterTable>().ToTable("VALNEVO_OMEGA_ORACLE_RULE_ONE_COUNTER");
            modelBuilder.Entity<OmegaSDKRuleOneServiceTable>().ToTable("VALNEVO_OMEGA_ORACLE_RULE_ONE_SERVICE");

            // The links are set on the subtype, not on the base rule class; removing a rule with
            // two script parameters and one counter also deletes those three rows.
            var rule = modelBuilder.Entity<OmegaSDKRuleOracleTable>();
            rule.HasMany(r => r.omegasdkrulepsparams).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            rule.HasMany(r => r.omegasdkruleonecounters).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            rule.HasMany(r => r.omegasdkruleoneservices).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            rule.HasMany(r => r.omegasdkrulequeryparams).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
        }
    }
}
