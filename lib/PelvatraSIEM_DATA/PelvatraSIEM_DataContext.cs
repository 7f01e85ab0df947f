/*
 * Builds the Entity Framework model of the SIEM database: each DbSet makes one entity type
 * queryable, and OnModelCreating adds three required parent-child links, all keyed by mother_uuid
 * and deleted with their parent. Connection handling and lazy loading are left to the base
 * PelvatraDataContext, whose model setup runs before the links are added.
 */
using System.Data.Common;
using System.Data.Entity;
using PelvatraSIEM_DATA.Models;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA
{
    /// <summary>
    /// The SIEM database: archive repositories, compliance audit records, policies and performance values.
    /// </summary>
    public class PelvatraSIEM_DataContext : PelvatraDataContext
    {
        public PelvatraSIEM_DataContext(string connectionString, bool lazyLoading) : base(connectionString, lazyLoading)
        {
        }

        /// <summary>
        /// contextOwnsConnection and lazyLoading are passed to the base unchanged; this overload
        /// suits callers that already hold a DbConnection.
        /// </summary>
        public PelvatraSIEM_DataContext(DbConnection connection, bool contextOwnsConnection, bool lazyLoading) : base(connection, contextOwnsConnection, lazyLoading)
        {
        }

        /// <summary>
        /// Entity Framework builds the model from these sets and the types reachable from them, so
        /// removing a line can drop that type from this context.
        /// </summary>
        public DbSet<ArchiveRepositoryTable> archiverepositorys { get; set; }
        public DbSet<ComplianceFileSystemTable> compliancefilesystems { get; set; }
        public DbSet<ComplianceGroupManagementTable> compliancegroupmanagements { get; set; }
        public DbSet<ComplianceHostSessionTable> compliancehostsessions { get; set; }
        public DbSet<ComplianceKerberosAuthTable> compliancekerberosauths { get; set; }
        public DbSet<ComplianceLogArchiveTable> compliancelogarchives { get; set; }
        public DbSet<ComplianceHotfixTable> compliancehotfixs { get; set; }
        public DbSet<ComplianceMSITable> compliancemsis { get; set; }
        public DbSet<ComplianceShareAccessTable> complianceshareaccesss { get; set; }
        public DbSet<ComplianceShareTable> complianceshares { get; set; }
        /// <summary>
        /// sharedacls, policyparams and perfdayvalues are reachable both as sets and as parent
        /// lists, so they can be queried alone or loaded with their parent.
        /// </summary>
        public DbSet<ShareDACLTable> sharedacls { get; set; }
        public DbSet<ComplianceAccountManagementTable> complianceaccountmanagements { get; set; }
        public DbSet<ComplianceComputerManagementTable> compliancecomputermanagements { get; set; }
        public DbSet<ComplianceDSObjectTable> compliancedsobjects { get; set; }
        public DbSet<ComplianceLogonLogoffTable> compliancelogonlogoffs { get; set; }
        public DbSet<ComplianceNPSOperationTable> compliancenpsoperations { get; set; }
        public DbSet<CompliancePolicyChangeTable> compliancepolicychanges { get; set; }
        public DbSet<ComplianceProcessEventTable> complianceprocessevents { get; set; }
        public DbSet<ComplianceSystemEventTable> compliancesystemevents { get; set; }
        public DbSet<ComplianceTaskEventTable> compliancetaskevents { get; set; }
        public DbSet<ConfigTable> configs { get; set; }
        public DbSet<PolicyTable> policys { get; set; }
        public DbSet<PolicyParamTable> policyparams { get; set; }
        public DbSet<PerfValueTable> perfvalues { get; set; }
        public DbSet<PerfDayValueTable> perfdayvalues { get; set; }
        public DbSet<WaterMarkTable> watermarks { get; set; }
        public DbSet<SIEMCompleteRuntimeTable> siemcompleteruntimes { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            // WithRequired() gives the DACL row no navigation back to its share and forbids it
            // without one; with cascade delete, deleting a share with three DACL rows removes four
            // rows in all.
            modelBuilder.Entity<ComplianceShareTable>().HasMany(m => m.sharedacls).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<PolicyTable>().HasMany(m => m.policyparams).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<PerfValueTable>().HasMany(m => m.perfdayvalues).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
        }
    }
}
