/*
 * Builds the Entity Framework model for the Microsoft 365 rule database. It uses the same
 * single-table discriminator layout as the Active Directory context, but with only one child
 * table.
 */
using System.Data.Entity;
using PelvatraDataCommon;
using PelvatraOmegaforMicrosoft365_DATA.Models;

namespace PelvatraOmegaforMicrosoft365_DATA
{
    /// <summary>
    /// The Microsoft 365 rule database: rules and their script parameters.
    /// </summary>
    public class PelvatraOmegaforMicrosoft365_DataContext : PelvatraDataContext
    {
        public PelvatraOmegaforMicrosoft365_DataContext(string connectionString, bool lazyLoading) : base(connectionString, lazyLoading)
        {
        }

        public DbSet<OmegaSDKRuleTable> omegasdkrules { get; set; }
        public DbSet<OmegaSDKRulePSParamTable> omegasdkrulepsparams { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            // The DISCRIMINATOR value is nameof(OmegaSDKRuleMicrosoft365Table), so renaming the
            // class would stop existing rows from mapping to it.
            modelBuilder.Entity<OmegaSDKRuleTable>().ToTable("VALNEVO_OMEGA_MICROSOFT365_RULE")
                .Map<OmegaSDKRuleMicrosoft365Table>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(OmegaSDKRuleMicrosoft365Table)));
            modelBuilder.Entity<OmegaSDKRulePSParamTable>().ToTable("VALNEVO_OMEGA_MICROSOFT365_RULE_PS_PARAM");

            // Deleting a rule deletes its script parameter rows, and every parameter row must name
            // its rule in mother_uuid.
            modelBuilder.Entity<OmegaSDKRuleMicrosoft365Table>()
                .HasMany(r => r.omegasdkrulepsparams).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
        }
    }
}
