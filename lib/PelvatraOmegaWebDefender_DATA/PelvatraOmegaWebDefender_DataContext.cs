/*
 * Is the Entity Framework context for Web Defender rules, with one DbSet over the rule base type.
 * OnModelCreating stores the whole hierarchy in VALNEVO_OMEGA_WEBDEFENDER_RULE, one table with a
 * DISCRIMINATOR column naming each row's type.
 */
using System.Data.Common;
using System.Data.Entity;
using PelvatraDataCommon;
using PelvatraOmegaWebDefender_DATA.Models;

namespace PelvatraOmegaWebDefender_DATA
{
    /// <summary>
    /// The Web Defender rule database: web-session rules.
    /// </summary>
    public class PelvatraOmegaWebDefender_DataContext : PelvatraDataContext
    {
        public PelvatraOmegaWebDefender_DataContext(string connectionString, bool lazyLoading) : base(connectionString, lazyLoading)
        {
        }

        public PelvatraOmegaWebDefender_DataContext(DbConnection connection, bool contextOwnsConnection, bool lazyLoading) : base(connection, contextOwnsConnection, lazyLoading)
        {
        }

        public DbSet<OmegaSDKRuleTable> omegasdkrules { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            // The discriminator value comes from nameof, so renaming OmegaSDKRuleWebSessionTable
            // changes the stored value and existing rows stop matching the class.
            modelBuilder.Entity<OmegaSDKRuleTable>().ToTable("VALNEVO_OMEGA_WEBDEFENDER_RULE")
                .Map<OmegaSDKRuleWebSessionTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(OmegaSDKRuleWebSessionTable)));
        }
    }
}
