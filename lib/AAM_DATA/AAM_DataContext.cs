/*
 * Describes the AAM database to Entity Framework: one DbSet per table, two inheritance hierarchies
 * each stored in a single table, and the parent-to-child links between tables. A context is built
 * either from a connection string or over an existing connection, and the lazy-loading flag is
 * forwarded to the base context. OnModelCreating adds the DISCRIMINATOR mappings for AlertTable
 * and MapTable. It also adds required, cascading one-to-many links, each keyed on the child's
 * mother_uuid. AAM_COPIA.PrepareTables lists the same tables in parent-first order.
 */
using System.Data.Common;
using System.Data.Entity;
using AAM_DATA.Models;
using PelvatraDataCommon;

namespace AAM_DATA
{
    /// <summary>
    /// The AAM database: alerts, macros, the event console and its escalations, maps.
    /// </summary>
    public class AAM_DataContext : PelvatraDataContext
    {
        public AAM_DataContext(string connectionString, bool lazyLoading) : base(connectionString, lazyLoading)
        {
        }

        /// <summary>
        /// This is the constructor AAM_COPIA's factory uses, passing true for both
        /// contextOwnsConnection and lazyLoading.
        /// </summary>
        public AAM_DataContext(DbConnection connection, bool contextOwnsConnection, bool lazyLoading) : base(connection, contextOwnsConnection, lazyLoading)
        {
        }

        public DbSet<AAMRuntimeStatTable> aamruntimestats { get; set; }
        /// <summary>
        /// Typed as the abstract AlertTable, so a query returns instances of the concrete
        /// subclasses, each chosen by its row's DISCRIMINATOR value. OfType&lt;T&gt;() narrows a
        /// query to one kind of alert.
        /// </summary>
        public DbSet<AlertTable> alerts { get; set; }
        public DbSet<ConfigTable> configs { get; set; }
        public DbSet<EscalationAlertTable> escalationalerts { get; set; }
        public DbSet<EscalationEnvironmentTable> escalationenvironments { get; set; }
        public DbSet<EscalationUserTable> escalationusers { get; set; }
        public DbSet<EventAlertMemoTable> eventalertmemos { get; set; }
        public DbSet<EventArchiveTable> eventarchives { get; set; }
        public DbSet<EventConsoleTable> eventconsoles { get; set; }
        public DbSet<EventDelayAlertTable> eventdelayalerts { get; set; }
        public DbSet<EventEAPMemoTable> eventeapmemos { get; set; }
        public DbSet<EventFiredTable> eventfireds { get; set; }
        public DbSet<EventInstanceTable> eventinstances { get; set; }
        public DbSet<EventKeywordTable> eventkeywords { get; set; }
        public DbSet<EventOccurTable> eventoccurs { get; set; }
        public DbSet<EventUserMemoTable> eventusermemos { get; set; }
        public DbSet<KBTable> kbs { get; set; }
        public DbSet<MacroAccountItemTable> macroaccountitems { get; set; }
        public DbSet<MacroAccountTable> macroaccounts { get; set; }
        public DbSet<MacroAlertItemTable> macroalertitems { get; set; }
        public DbSet<MacroAlertTable> macroalerts { get; set; }
        public DbSet<MacroEmailItemTable> macroemailitems { get; set; }
        public DbSet<MacroEmailTable> macroemails { get; set; }
        public DbSet<MacroEventIDTable> macroeventids { get; set; }
        public DbSet<MacroProgramItemTable> macroprogramitems { get; set; }
        public DbSet<MacroProgramTable> macroprograms { get; set; }
        public DbSet<MacroSMSItemTable> macrosmsitems { get; set; }
        public DbSet<MacroSMSTable> macrosmss { get; set; }
        public DbSet<MacroServiceItemTable> macroserviceitems { get; set; }
        public DbSet<MacroServiceTable> macroservices { get; set; }
        public DbSet<MacroUserTable> macrousers { get; set; }
        public DbSet<MapDotRuleTable> mapdotrules { get; set; }
        public DbSet<MapDotTable> mapdots { get; set; }
        public DbSet<MapLinkTable> maplinks { get; set; }
        public DbSet<MapStickerTable> mapstickers { get; set; }
        /// <summary>
        /// Returns both MapTable and TopologyMapTable rows, because both share one table.
        /// </summary>
        public DbSet<MapTable> maps { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The base runs first, so the mappings below are applied after whatever the base
            // configures.
            base.OnModelCreating(modelBuilder);
            // Each subclass is stored in the one alert table with DISCRIMINATOR set to its class
            // name. For example, an AlertEmailTable row is saved with the value "AlertEmailTable",
            // and that value makes EF load it back as AlertEmailTable. Because nameof is used,
            // renaming a class changes the stored value, and existing rows with the old name then
            // match no mapping. A new subclass needs its own line here.
            modelBuilder.Entity<AlertTable>()
                .Map<AlertSqlTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertSqlTable)))
                .Map<AlertAS400Table>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertAS400Table)))
                .Map<AlertRebootTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertRebootTable)))
                .Map<AlertBeepTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertBeepTable)))
                .Map<AlertCommandTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertCommandTable)))
                .Map<AlertEmailTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertEmailTable)))
                .Map<AlertEventLogTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertEventLogTable)))
                .Map<AlertHelpDeskTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertHelpDeskTable)))
                .Map<AlertMessageTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertMessageTable)))
                .Map<AlertOpsGenieTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertOpsGenieTable)))
                .Map<AlertPSTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertPSTable)))
                .Map<AlertServiceTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertServiceTable)))
                .Map<AlertSnmpTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertSnmpTable)))
                .Map<AlertSMSTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertSMSTable)))
                .Map<AlertTweetTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertTweetTable)))
                .Map<AlertUnixActionTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertUnixActionTable)))
                .Map<AlertWMIActionTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertWMIActionTable)))
                .Map<AlertServiceNowTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertServiceNowTable)))
                .Map<AlertServiceManagerTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AlertServiceManagerTable)));
            // Unlike AlertTable, MapTable is concrete and maps itself. A plain map row holds
            // "MapTable" and a topology map row holds "TopologyMapTable".
            modelBuilder.Entity<MapTable>()
                .Map<MapTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(MapTable)))
                .Map<TopologyMapTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(TopologyMapTable)));
            // Each link gives the parent a collection and makes the child require a parent, with
            // no navigation back. The child keeps the parent's key in mother_uuid, and cascade
            // delete means removing a parent removes its children.
            modelBuilder.Entity<EventInstanceTable>().HasMany(m => m.escalationalerts).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<EventInstanceTable>().HasMany(m => m.escalationenvironments).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<EventInstanceTable>().HasMany(m => m.escalationusers).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<EventInstanceTable>().HasMany(m => m.eventalertmemos).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<EventInstanceTable>().HasMany(m => m.eventdelayalerts).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<EventInstanceTable>().HasMany(m => m.eventeapmemos).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            // A console row owns its instances, and each instance owns the six collections above,
            // so a delete cascades two levels. For example, a console with 2 instances, each
            // holding 3 escalation users, takes 2 instance rows and 6 escalation user rows with
            // it.
            modelBuilder.Entity<EventConsoleTable>().HasMany(m => m.eventinstances).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<EventConsoleTable>().HasMany(m => m.eventkeywords).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<EventConsoleTable>().HasMany(m => m.eventusermemos).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            // Each macro header owns its item rows. MacroEventIDTable and MacroUserTable have no
            // child collection configured here.
            modelBuilder.Entity<MacroAccountTable>().HasMany(m => m.macroaccountitems).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<MacroAlertTable>().HasMany(m => m.macroalertitems).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<MacroEmailTable>().HasMany(m => m.macroemailitems).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<MacroProgramTable>().HasMany(m => m.macroprogramitems).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<MacroSMSTable>().HasMany(m => m.macrosmsitems).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<MacroServiceTable>().HasMany(m => m.macroserviceitems).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            // MapDotTable is both a child of MapTable and a parent of its rules. Deleting a map
            // therefore cascades through its dots to their rules, as well as to its links and
            // stickers.
            modelBuilder.Entity<MapDotTable>().HasMany(m => m.mapdotrules).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<MapTable>().HasMany(m => m.mapdots).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<MapTable>().HasMany(m => m.maplinks).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<MapTable>().HasMany(m => m.mapstickers).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
        }
    }
}
