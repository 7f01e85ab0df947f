/*
 * Builds the Entity Framework model for the Active Directory rule database. The shared rule type
 * and this product's subclass share one table, told apart by a DISCRIMINATOR column, and three
 * child tables hang off each rule with cascading deletes.
 */
using System.Data.Entity;
using PelvatraDataCommon;
using PelvatraOmegaforActiveDirectory_DATA.Models;

namespace PelvatraOmegaforActiveDirectory_DATA
{
    /// <summary>
    /// The Active Directory rule database: rules and their script parameters, counters and
    /// services.
    /// </summary>
    public class PelvatraOmegaforActiveDirectory_DataContext : PelvatraDataContext
    {
        public PelvatraOmegaforActiveDirectory_DataContext(string connectionString, bool lazyLoading) : base(connectionString, lazyLoading)
        {
        }

        /// <summary>
        /// This set is typed as the base class. Rows whose discriminator holds the subclass name
        /// come back as OmegaSDKRuleActiveDirectoryTable, and
        /// OfType&lt;OmegaSDKRuleActiveDirectoryTable&gt;() reaches their columns in queries.
        /// </summary>
        public DbSet<OmegaSDKRuleTable> omegasdkrules { get; set; }
        public DbSet<OmegaSDKRulePSParamTable> omegasdkrulepsparams { get; set; }
        public DbSet<OmegaSDKRuleOneCounterTable> omegasdkruleonecounters { get; set; }
        public DbSet<OmegaSDKRuleOneServiceTable> omegasdkruleoneservices { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            // The discriminator value is nameof the class, so renaming the class changes the value
            // written, and existing rows that hold the old name would no longer map to it.
            modelBuilder.Entity<OmegaSDKRuleTable>().ToTable("VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE")
                .Map<OmegaSDKRuleActiveDirectoryTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(OmegaSDKRuleActiveDirectoryTable)));
            modelBuilder.Entity<OmegaSDKRulePSParamTable>().ToTable("VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE_PS_PARAM");
            modelBuilder.Entity<OmegaSDKRuleOneCounterTable>().ToTable("VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE_ONE_COUNTER");
            modelBuilder.Entity<OmegaSDKRuleOneServiceTable>().ToTable("VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE_ONE_SERVICE");

            var rule = modelBuilder.Entity<OmegaSDKRuleActiveDirectoryTable>();
            // The relationships are configured on the subclass because only it declares the
            // collections. WithRequired means every child row must name its rule in mother_uuid.
            rule.HasMany(r => r.omegasdkrulepsparams).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            rule.HasMany(r => r.omegasdkruleonecounters).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            rule.HasMany(r => r.omegasdkruleoneservices).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
        }
    }
}
