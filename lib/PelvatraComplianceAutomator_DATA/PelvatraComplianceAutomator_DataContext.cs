/*
 * Builds the Entity Framework model of the compliance rule database. All eleven rule kinds map
 * into one table through DISCRIMINATOR. Script parameters live in a separate table. Script
 * parameters and event-log comments are bound to their rule through mother_uuid and cascade on
 * delete. GetRuleByName looks a rule up across all kinds.
 */
using System.Data.Common;
using System.Data.Entity;
using System.Linq;
using PelvatraComplianceAutomator_DATA.Models;
using PelvatraDataCommon;

namespace PelvatraComplianceAutomator_DATA
{
    /// <summary>
    /// The Compliance Automator rule database: its rules of every kind, their script parameters
    /// and event-log comments.
    /// </summary>
    public class PelvatraComplianceAutomator_DataContext : PelvatraDataContext
    {
        public PelvatraComplianceAutomator_DataContext(string connectionString, bool lazyLoading) : base(connectionString, lazyLoading)
        {
        }

        public PelvatraComplianceAutomator_DataContext(DbConnection connection, bool contextOwnsConnection, bool lazyLoading) : base(connection, contextOwnsConnection, lazyLoading)
        {
        }

        /// <summary>
        /// A query on omegasdkrules returns each row as the subclass its DISCRIMINATOR names.
        /// </summary>
        public DbSet<OmegaSDKRuleTable> omegasdkrules { get; set; }
        public DbSet<OmegaSDKRulePSParamTable> omegasdkrulepsparams { get; set; }
        public DbSet<OmegaSDKRuleWindowsEventLogCommentTable> omegasdkrulewindowseventlogcomments { get; set; }

        /// <summary>
        /// The rule of that name, of any kind; null when there is none.
        /// </summary>
        public OmegaSDKRuleTable GetRuleByName(string name)
        {
            // Runs as a query on the rule table. The unique NAME index allows at most one match.
            // It returns null when nothing matches, and a null name matches nothing because NAME
            // is NOT NULL.
            return omegasdkrules.FirstOrDefault(r => r.name == name);
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            // All eleven kinds go into the named table, each with its class name in DISCRIMINATOR,
            // the nvarchar(128) column that the creation script makes.
            modelBuilder.Entity<OmegaSDKRuleTable>().ToTable("VALNEVO_OMEGA_COMPLIANCE_RULE")
                .Map<OmegaSDKRulePSTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(OmegaSDKRulePSTable)))
                .Map<OmegaSDKRuleWindowsComplianceTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(OmegaSDKRuleWindowsComplianceTable)))
                .Map<OmegaSDKRuleWindowsEventLogTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(OmegaSDKRuleWindowsEventLogTable)))
                .Map<OmegaSDKRuleWindowsFileLogTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(OmegaSDKRuleWindowsFileLogTable)))
                .Map<OmegaSDKRuleLINUXUnixFileLogTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(OmegaSDKRuleLINUXUnixFileLogTable)))
                .Map<OmegaSDKRuleSYSLOGTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(OmegaSDKRuleSYSLOGTable)))
                .Map<OmegaSDKRuleSQLServerLogTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(OmegaSDKRuleSQLServerLogTable)))
                .Map<OmegaSDKRuleMicrosoft365AuditLogTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(OmegaSDKRuleMicrosoft365AuditLogTable)))
                .Map<OmegaSDKRuleWindowsNetworkShareTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(OmegaSDKRuleWindowsNetworkShareTable)))
                .Map<OmegaSDKRuleVMwareLogTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(OmegaSDKRuleVMwareLogTable)))
                .Map<OmegaSDKRuleVMwareEventTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(OmegaSDKRuleVMwareEventTable)));
            // Script parameters are not part of the rule hierarchy and live in their own table.
            modelBuilder.Entity<OmegaSDKRulePSParamTable>().ToTable("VALNEVO_OMEGA_ARGENTCOMPLIANCEAUTOMATOR_RULE_PS_PARAM");

            // Only OmegaSDKRulePSTable rows have parameters, and deleting such a rule deletes them
            // too.
            modelBuilder.Entity<OmegaSDKRulePSTable>()
                .HasMany(r => r.omegasdkrulepsparams).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaSDKRuleWindowsEventLogTable>()
                .HasMany(r => r.omegasdkrulewindowseventlogcomments).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
        }
    }
}
