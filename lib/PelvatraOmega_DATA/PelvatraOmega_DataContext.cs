using System.Data.Common;
using System.Data.Entity;
using PelvatraDataCommon;
using PelvatraOmega_DATA.Models;

namespace PelvatraOmega_DATA
{
    /// <summary>
    /// The Omega database: relators and workflows with their rules, groups, alerts, escalations,
    /// notifications and schedules; daughters, agents, jobs, licenses, audits and reports.
    /// </summary>
    public class PelvatraOmega_DataContext : PelvatraDataContext
    {
        public PelvatraOmega_DataContext(string connectionString, bool lazyLoading) : base(connectionString, lazyLoading)
        {
        }

        public PelvatraOmega_DataContext(DbConnection connection, bool contextOwnsConnection, bool lazyLoading) : base(connection, contextOwnsConnection, lazyLoading)
        {
        }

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
        public DbSet<OmegaRuleExecutionTable> omegaruleexecutions { get; set; }
        public DbSet<OmegaSLAStatusTable> omegaslastatuss { get; set; }
        public DbSet<OmegaTaskStateTable> omegataskstates { get; set; }
        public DbSet<PendingUpdateTable> pendingupdates { get; set; }
        public DbSet<WindowsUpdateManagerTable> windowsupdatemanagers { get; set; }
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
        /// Child rows hang on their mother row through MOTHER_UUID and go with it (ON DELETE CASCADE).
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            modelBuilder.Entity<OmegaJobWatermarkTable>().HasMany(p => p.omegaexecjobs).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaLicenseTable>().HasMany(p => p.omegalicenseproducts).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRelatorTable>().HasMany(p => p.omegarelatorrules).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRelatorTable>().HasMany(p => p.omegarelatormgroups).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRelatorTable>().HasMany(p => p.omegarelatoralerts).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRelatorTable>().HasMany(p => p.omegarelatorescalations).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRelatorTable>().HasMany(p => p.omegarelatornotifications).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRelatorTable>().HasMany(p => p.omegarelatorschedules).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaRelatorTable>().HasMany(p => p.omegarelatorscheduleexcludes).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<WorkflowAuditTable>().HasMany(p => p.workflowstepaudits).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<WorkflowStepAuditTable>().HasMany(p => p.workflowstepmachineaudits).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<WorkflowStepMachineAuditTable>().HasMany(p => p.workflowstepmachineupdateaudits).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaWorkflowTable>().HasMany(p => p.omegaworkflowsteps).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaWorkflowTable>().HasMany(p => p.omegaworkflowalerts).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaWorkflowTable>().HasMany(p => p.omegaworkflowescalations).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaWorkflowTable>().HasMany(p => p.omegaworkflownotifications).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaWorkflowTable>().HasMany(p => p.omegaworkflowschedules).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaWorkflowTable>().HasMany(p => p.omegaworkflowscheduleexcludes).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaReportGroupTable>().HasMany(p => p.omegareportgroupitems).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaReportTable>().HasMany(p => p.omegareportcolumns).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaReportTable>().HasMany(p => p.omegareportnodes).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaReportTable>().HasMany(p => p.omegareportparams).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<OmegaReportTable>().HasMany(p => p.omegareportperfs).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
        }
    }
}
