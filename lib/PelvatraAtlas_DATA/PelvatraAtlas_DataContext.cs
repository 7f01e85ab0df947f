/*
 * Builds the Entity Framework 6 model of the Atlas database: one DbSet per root table, and in
 * OnModelCreating the inheritance and parent-child mappings that EF needs to read and write them.
 * Entity kinds share one table and are told apart by DISCRIMINATOR, and credentials work the same
 * way. Child collections are bound to their mother through mother_uuid, and one-to-one settings
 * rows are bound by key. EF builds this model once per context type and caches it, so the mappings
 * must match the tables as they are created.
 */
using System.Data.Common;
using System.Data.Entity;
using PelvatraAtlas_DATA.Models;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA
{
    /// <summary>
    /// The Atlas (CMDB-X) database: entities with their child rows, monitoring groups, network
    /// groups, credentials, known applications and device configuration backups.
    /// </summary>
    public class PelvatraAtlas_DataContext : PelvatraDataContext
    {
        public PelvatraAtlas_DataContext(string connectionString, bool lazyLoading) : base(connectionString, lazyLoading)
        {
        }

        public PelvatraAtlas_DataContext(DbConnection connection, bool contextOwnsConnection, bool lazyLoading) : base(connection, contextOwnsConnection, lazyLoading)
        {
        }

        /// <summary>
        /// A query on entitys returns rows of every kind mapped below, each built as the subclass
        /// its DISCRIMINATOR names; OfType narrows it to one kind.
        /// </summary>
        public DbSet<EntityTable> entitys { get; set; }
        public DbSet<MonitoringGroupTable> monitoringgroups { get; set; }
        public DbSet<NetworkGroupTable> networkgroups { get; set; }
        public DbSet<OmegaCredentialTable> omegacredentials { get; set; }
        public DbSet<OmegaKnownApplicationTable> omegaknownapplications { get; set; }
        public DbSet<DeviceConfigurationTable> deviceconfigurations { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Keeps the base context's configuration, and the mappings below are added to it.
            base.OnModelCreating(modelBuilder);

            // Table-per-hierarchy: all ten kinds live in the entity table, and nameof puts each
            // class name in DISCRIMINATOR. For example, saving an IpDeviceTable writes
            // "IpDeviceTable" there, and reading that row builds an IpDeviceTable again. Renaming
            // one of these classes changes the value it expects, so rows saved under the old name
            // no longer match that kind.
            modelBuilder.Entity<EntityTable>()
                .Map<WindowServerTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(WindowServerTable)))
                .Map<UnixServerTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(UnixServerTable)))
                .Map<IpDeviceTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(IpDeviceTable)))
                .Map<AS400ServerTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(AS400ServerTable)))
                .Map<WindowClusterTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(WindowClusterTable)))
                .Map<PrinterQueueTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(PrinterQueueTable)))
                .Map<GenericObjectTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(GenericObjectTable)))
                .Map<InternetObjectTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(InternetObjectTable)))
                .Map<VMwareObjectTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(VMwareObjectTable)))
                .Map<XenServerTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(XenServerTable)));

            // SNMP and VMware credentials are stored in the credential table with their class name
            // in DISCRIMINATOR.
            modelBuilder.Entity<OmegaCredentialTable>()
                .Map<OmegaCredentialSnmpTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(OmegaCredentialSnmpTable)))
                .Map<OmegaCredentialVMwareTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(OmegaCredentialVMwareTable)));

            // Child rows point at their mother through MOTHER_UUID; the one-to-one settings rows
            // share their entity's UUID. Deleting a mother deletes its children, as the scripts say.
            var entity = modelBuilder.Entity<EntityTable>();
            // HasMany with WithRequired makes mother_uuid a required foreign key, so a child row
            // can only be saved against an existing entity.
            entity.HasMany(e => e.entitylicensedproducts).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            entity.HasMany(e => e.entityextendedpropertys).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            entity.HasMany(e => e.entityroles).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            entity.HasMany(e => e.entityapplications).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            entity.HasMany(e => e.entitydependencys).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            entity.HasMany(e => e.entitypreferredengines).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            entity.HasMany(e => e.eapobjects).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            // HasOptional with WithRequired gives a one-to-zero-or-one link: an entity has at most
            // one such row, and the row cannot exist without it.
            entity.HasOptional(e => e.entityazure).WithRequired().WillCascadeOnDelete(true);
            entity.HasOptional(e => e.entitysnmp).WithRequired().WillCascadeOnDelete(true);
            entity.HasOptional(e => e.entitysql).WithRequired().WillCascadeOnDelete(true);
            entity.HasOptional(e => e.entityexchange).WithRequired().WillCascadeOnDelete(true);
            entity.HasOptional(e => e.entityoracle).WithRequired().WillCascadeOnDelete(true);

            // These relations are declared on IpDeviceTable, so only rows of the IP device kind
            // carry ports, neighbours, a console row and a backup row.
            var ipDevice = modelBuilder.Entity<IpDeviceTable>();
            ipDevice.HasMany(e => e.ipdeviceports).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            ipDevice.HasMany(e => e.ipdeviceneighbors).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            ipDevice.HasOptional(e => e.ipdeviceconsole).WithRequired().WillCascadeOnDelete(true);
            ipDevice.HasOptional(e => e.ipdevicebackup).WithRequired().WillCascadeOnDelete(true);

            modelBuilder.Entity<InternetObjectTable>().HasMany(e => e.internetobjecturlss).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            // EAP objects and the SQL and Oracle settings rows are themselves children of an
            // entity, so cascades run two levels deep. Deleting an entity deletes its EAP objects
            // and their rules, and its SQL settings row and that row's other instances.
            modelBuilder.Entity<EAPObjectTable>().HasMany(e => e.eapobjectrules).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<EntitySQLTable>().HasMany(e => e.entitysqlotherinstances).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<EntityOracleTable>().HasMany(e => e.entityoracleotherinstances).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);

            // Network groups bind and cascade their own preferred engines and extended properties
            // in the same way as an entity does.
            var networkGroup = modelBuilder.Entity<NetworkGroupTable>();
            networkGroup.HasMany(e => e.networkgrouppreferredengines).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            networkGroup.HasMany(e => e.networkgroupextendedpropertys).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
        }
    }
}
