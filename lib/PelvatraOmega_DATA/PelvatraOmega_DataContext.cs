/*
 * Entity Framework context that exposes the Omega tables as DbSets. In OnModelCreating it wires
 * every parent-child pair through the child's mother_uuid and folds the baseline rule kinds into
 * one table. Callers open it with a connection string or an existing DbConnection and query
 * through the DbSets. They reach child rows through the parents' navigation lists. Rule kinds have
 * no DbSet of their own and are read through omegabaselinerules with OfType. The relationship and
 * discriminator settings must agree with the database schema, because the context reads and writes
 * those columns directly.
 */
using System.Data.Common;
using System.Data.Entity;
using PelvatraDataCommon;
using PelvatraOmega_DATA.Models;

namespace PelvatraOmega_DATA
{
    /// <summary>
    /// The Omega database: relators and workflows with their rules, groups, alerts, escalations,
    /// notifications and schedules; baseline rules; daughters, agents, jobs, licenses, audits and
    /// reports.
    /// </summary>
    public class PelvatraOmega_DataContext : PelvatraDataContext
    {
        /// <summary>
        /// Passes the connection string and the lazy-loading choice unchanged to the base context.
        /// </summary>
        public PelvatraOmega_DataContext(string connectionString, bool lazyLoading) : base(connectionString, lazyLoading)
        {
        }

        /// <summary>
        /// Runs on a DbConnection the caller supplies; the connection and both flags pass to the
        /// base context unchanged.
        /// </summary>
        public PelvatraOmega_DataContext(DbConnection connection, bool contextOwnsConnection, bool lazyLoading) : base(connection, contextOwnsConnection, lazyLoading)
        {
        }

        /// <summary>
        /// Each DbSet is the query and insert entry point for one entity type. Child types reached
        /// only through navigation lists, such as the counter, proc, service and PS parameter rows,
        /// have no DbSet here and can still be reached with Set&lt;T&gt;().
        /// </summary>
        public DbSet<DeviceConfigurationExecJobTable> deviceconfigurationexecjobs { get; set; }
        public DbSet<OmegaAgentTable> omegaagents { get; set; }
        public DbSet<OmegaConfigTable> omegaconfigs { get; set; }
        public DbSet<OmegaDaughterTable> omegadaughters { get; set; }
        public DbSet<OmegaExcessiveAuditFailureTable> omegaexcessiveauditfailures { get; set; }
        public DbSet<OmegaExecJobTable> omegaexecjobs { get; set; }
        public DbSet<OmegaJobWatermarkTable> omegajobwatermarks { get; set; }
        public DbSet<OmegaLicenseProductTable> omegalicenseproducts { get; set; }
        public DbSet<OmegaLicenseTable> omegalicenses { get; set; }
        public DbSet<OmegaRebootTimeTable> omegareboottimes { get; set; }
        public DbSet<OmegaRelatorTable> omegarelators { get; set; }
        /// <summary>
        /// None of the relationships configured below involve these four sets, so their rows are
        /// saved and deleted on their own.
        /// </summary>
        public DbSet<OmegaRuleExecutionTable> omegaruleexecutions { get; set; }
        public DbSet<OmegaSLAStatusTable> omegaslastatuss { get; set; }
        public DbSet<OmegaTaskStateTable> omegataskstates { get; set; }
        public DbSet<PendingUpdateTable> pendingupdates { get; set; }
        public DbSet<WindowsUpdateManagerTable> windowsupdatemanagers { get; set; }
        /// <summary>
        /// All four levels of the audit tree have a set, so any level can be queried directly by
        /// mother_uuid without loading its parent.
        /// </summary>
        public DbSet<WorkflowAuditTable> workflowaudits { get; set; }
        public DbSet<WorkflowStepAuditTable> workflowstepaudits { get; set; }
        public DbSet<WorkflowStepMachineAuditTable> workflowstepmachineaudits { get; set; }
        public DbSet<WorkflowStepMachineUpdateAuditTable> workflowstepmachineupdateaudits { get; set; }
        public DbSet<OmegaRelatorRuleTable> omegarelatorrules { get; set; }
        public DbSet<OmegaRelatorMGroupTable> omegarelatormgroups { get; set; }
        public DbSet<OmegaRelatorAlertTable> omegarelatoralerts { get; set; }
        public DbSet<OmegaRelatorEscalationTable> omegarelatorescalations { get; set; }
        public DbSet<OmegaRelatorNotificationTable> omegarelatornotifications { get; set; }
        public DbSet<OmegaRelatorScheduleTable> omegarelatorschedules { get; set; }
        public DbSet<OmegaRelatorScheduleExcludeTable> omegarelatorscheduleexcludes { get; set; }
        /// <summary>
        /// The workflow and its six child kinds each have a DbSet, so a child can be added directly
        /// if its mother_uuid names an existing workflow. Otherwise the required foreign key
        /// rejects the insert on save.
        /// </summary>
        public DbSet<OmegaWorkflowTable> omegaworkflows { get; set; }
        public DbSet<OmegaWorkflowStepTable> omegaworkflowsteps { get; set; }
        public DbSet<OmegaWorkflowAlertTable> omegaworkflowalerts { get; set; }
        public DbSet<OmegaWorkflowEscalationTable> omegaworkflowescalations { get; set; }
        public DbSet<OmegaWorkflowNotificationTable> omegaworkflownotifications { get; set; }
        public DbSet<OmegaWorkflowScheduleTable> omegaworkflowschedules { get; set; }
        public DbSet<OmegaWorkflowScheduleExcludeTable> omegaworkflowscheduleexcludes { get; set; }
        public DbSet<OmegaPerfLastValueTable> omegaperflastvalues { get; set; }
        public DbSet<OmegaDaughterEventTable> omegadaughterevents { get; set; }
        public DbSet<OmegaEasyAutomatorTable> omegaeasyautomators { get; set; }
        public DbSet<OmegaRDLTable> omegardls { get; set; }
        public DbSet<OmegaReportColumnTable> omegareportcolumns { get; set; }
        public DbSet<OmegaReportGroupItemTable> omegareportgroupitems { get; set; }
        public DbSet<OmegaReportGroupTable> omegareportgroups { get; set; }
        public DbSet<OmegaReportNodeTable> omegareportnodes { get; set; }
        public DbSet<OmegaReportParamTable> omegareportparams { get; set; }
        public DbSet<OmegaReportPerfTable> omegareportperfs { get; set; }
        public DbSet<OmegaReportTable> omegareports { get; set; }
        /// <summary>
        /// Holds every baseline rule kind mapped below; use OfType&lt;OmegaRuleFileTable&gt;() and
        /// the like to get one kind. When it materializes rows, EF picks the CLR type from
        /// DISCRIMINATOR.
        /// </summary>
        public DbSet<OmegaBaselineRuleTable> omegabaselinerules { get; set; }

        /// <summary>
        /// Child rows hang on their mother row through MOTHER_UUID and go with it (ON DELETE CASCADE).
        /// The baseline rule kinds share one table, told apart by DISCRIMINATOR.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Runs the base configuration first, so the mappings below are added on top of it.
            base.OnModelCreating(modelBuilder);
            // Each line of this form makes the child's mother_uuid a non-nullable foreign key to
            // the parent's key, with no navigation from child back to parent. A child whose
            // mother_uuid names no existing parent cannot be saved.
            modelBuilder.Entity<OmegaJobWatermarkTable>().HasMany(p => p.omegaexecjobs).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaLicenseTable>().HasMany(p => p.omegalicenseproducts).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRelatorTable>().HasMany(p => p.omegarelatorrules).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRelatorTable>().HasMany(p => p.omegarelatormgroups).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRelatorTable>().HasMany(p => p.omegarelatoralerts).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRelatorTable>().HasMany(p => p.omegarelatorescalations).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRelatorTable>().HasMany(p => p.omegarelatornotifications).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRelatorTable>().HasMany(p => p.omegarelatorschedules).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRelatorTable>().HasMany(p => p.omegarelatorscheduleexcludes).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            // The audit chain nests three cascades. Deleting one WorkflowAuditTable row with 2
            // step audits, each with 3 machine audits, each with 4 update audits, removes 2 + 6 +
            // 24 = 32 rows besides itself.
            modelBuilder.Entity<WorkflowAuditTable>().HasMany(p => p.workflowstepaudits).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<WorkflowStepAuditTable>().HasMany(p => p.workflowstepmachineaudits).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<WorkflowStepMachineAuditTable>().HasMany(p => p.workflowstepmachineupdateaudits).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            // These six cascades mean one workflow delete also clears its steps, alerts,
            // escalations, notifications, schedules and schedule exclusions.
            modelBuilder.Entity<OmegaWorkflowTable>().HasMany(p => p.omegaworkflowsteps).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaWorkflowTable>().HasMany(p => p.omegaworkflowalerts).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaWorkflowTable>().HasMany(p => p.omegaworkflowescalations).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaWorkflowTable>().HasMany(p => p.omegaworkflownotifications).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaWorkflowTable>().HasMany(p => p.omegaworkflowschedules).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaWorkflowTable>().HasMany(p => p.omegaworkflowscheduleexcludes).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            // Report groups and reports own their items, columns, nodes, parameters and perf rows
            // the same way.
            modelBuilder.Entity<OmegaReportGroupTable>().HasMany(p => p.omegareportgroupitems).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaReportTable>().HasMany(p => p.omegareportcolumns).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaReportTable>().HasMany(p => p.omegareportnodes).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaReportTable>().HasMany(p => p.omegareportparams).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaReportTable>().HasMany(p => p.omegareportperfs).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            // The DISCRIMINATOR values are string literals, not derived from the type, so renaming
            // a class leaves them unchanged. Changing a literal leaves rows already saved under
            // the old value no longer matching that kind.
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRulePerfTable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRulePerfTable"));
            // Rows of other kinds leave a kind's own columns empty, so those columns are nullable
            // in the shared table even where the property type is not. The non-null rule then
            // holds only on the CLR side.
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRuleServiceTable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRuleServiceTable"));
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRuleWMITable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRuleWMITable"));
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRulePSTable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRulePSTable"));
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRuleSLATable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRuleSLATable"));
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRuleDownTable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRuleDownTable"));
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRuleCommandTable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRuleCommandTable"));
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRuleFileTable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRuleFileTable"));
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRuleProcTable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRuleProcTable"));
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRuleConnectTable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRuleConnectTable"));
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRuleRegTable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRuleRegTable"));
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRulePrinterTable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRulePrinterTable"));
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRuleWUSTable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRuleWUSTable"));
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRuleUnixTable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRuleUnixTable"));
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRuleAS400StatusTable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRuleAS400StatusTable"));
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRuleAS400PerfTable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRuleAS400PerfTable"));
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRuleAS400TextTable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRuleAS400TextTable"));
            modelBuilder.Entity<OmegaBaselineRuleTable>().Map<OmegaRuleAS400MsgQTable>(m => m.Requires("DISCRIMINATOR").HasValue("OmegaRuleAS400MsgQTable"));
            // Relationships declared on a derived kind still key into the shared rule table.
            // Deleting a rule of that kind removes its counters, procs, services or PS parameters.
            modelBuilder.Entity<OmegaRulePerfTable>().HasMany(p => p.omegaruleonecounters).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRuleProcTable>().HasMany(p => p.omegaruleoneprocs).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRuleServiceTable>().HasMany(p => p.omegaruleoneservices).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRulePSTable>().HasMany(p => p.omegarulepsparams).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            // OmegaRuleDownTable owns two child lists, cascade logics and scripts, and both are
            // removed when the rule is deleted.
            modelBuilder.Entity<OmegaRuleDownTable>().HasMany(p => p.omegaruledowncascadelogics).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRuleDownTable>().HasMany(p => p.omegaruledownscripts).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
        }
    }
}
