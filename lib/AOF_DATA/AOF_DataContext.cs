/*
 * Entity Framework context for the forecaster tables, with one DbSet per table. The bookmark
 * subtypes share a single table, and each parent type is linked to its child rows through their
 * mother_uuid column. Both constructors pass their arguments unchanged to the base context. The
 * model is then built once in OnModelCreating: the base configuration first, then the bookmark
 * hierarchy and the cascading parent-child relationships.
 */
using System.Data.Common;
using System.Data.Entity;
using AOF_DATA.Models;
using PelvatraDataCommon;

namespace AOF_DATA
{
    /// <summary>
    /// The forecaster database: bookmarks, data stores, performance data and its aggregates.
    /// </summary>
    public class AOF_DataContext : PelvatraDataContext
    {
        /// <summary>
        /// The connection string and the lazyLoading flag go unchanged to the base context.
        /// </summary>
        public AOF_DataContext(string connectionString, bool lazyLoading) : base(connectionString, lazyLoading)
        {
        }

        /// <summary>
        /// Takes an existing connection; all three arguments go unchanged to the base context.
        /// </summary>
        public AOF_DataContext(DbConnection connection, bool contextOwnsConnection, bool lazyLoading) : base(connection, contextOwnsConnection, lazyLoading)
        {
        }

        public DbSet<BookmarkLogViewerOtherTable> bookmarklogviewerothers { get; set; }
        /// <summary>
        /// Only the abstract bookmark type has a set. The four subtypes are read through it, for
        /// example bookmarks.OfType&lt;BookmarkSLATable&gt;(), which filters on the DISCRIMINATOR
        /// column.
        /// </summary>
        public DbSet<BookmarkTable> bookmarks { get; set; }
        public DbSet<BookmarkWidgetTable> bookmarkwidgets { get; set; }
        public DbSet<ConfigTable> configs { get; set; }
        public DbSet<DataStoreCustomIntervalTable> datastorecustomintervals { get; set; }
        public DbSet<DataStoreTable> datastores { get; set; }
        public DbSet<PerfDataMotherTable> perfdatamothers { get; set; }
        public DbSet<PerfViewLayoutTable> perfviewlayouts { get; set; }
        public DbSet<PerfDataDaughterRawTable> perfdatadaughterraws { get; set; }
        public DbSet<PerfDataSLAIntervalTable> perfdataslaintervals { get; set; }
        public DbSet<PerfAggrDataTable> perfaggrdatas { get; set; }
        public DbSet<PerfAggrDataIntervalTable> perfaggrdataintervals { get; set; }
        public DbSet<PerfDataAdhocTable> perfdataadhocs { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Runs the base configuration first, so the mappings below are added on top of it.
            base.OnModelCreating(modelBuilder);
            // Maps all four bookmark subtypes into the one bookmark table, told apart by a
            // DISCRIMINATOR column that holds the class name. Renaming a subclass changes the
            // value written and leaves existing rows with a value that no type matches.
            modelBuilder.Entity<BookmarkTable>()
                .Map<BookmarkPerfGraphTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(BookmarkPerfGraphTable)))
                .Map<BookmarkSLATable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(BookmarkSLATable)))
                .Map<BookmarkDashboardTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(BookmarkDashboardTable)))
                .Map<BookmarkLogViewerTable>(m => m.Requires("DISCRIMINATOR").HasValue(nameof(BookmarkLogViewerTable)));
            // Child types have no navigation back to their parent, so HasForeignKey names
            // mother_uuid; without it Entity Framework would add a foreign key column of its own.
            // WithRequired makes the link mandatory, and WillCascadeOnDelete removes a parent's
            // children when the parent is deleted.
            modelBuilder.Entity<BookmarkLogViewerTable>().HasMany(m => m.bookmarklogviewerothers).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<BookmarkDashboardTable>().HasMany(m => m.bookmarkwidgets).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<DataStoreTable>().HasMany(m => m.datastorecustomintervals).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            // A performance mother row has two child collections, raw values and SLA intervals,
            // and deleting it deletes both.
            modelBuilder.Entity<PerfDataMotherTable>().HasMany(m => m.perfdatadaughterraws).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            modelBuilder.Entity<PerfDataMotherTable>().HasMany(m => m.perfdataslaintervals).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
            // Only the interval rows point to PerfAggrDataTable; that type's own mother_uuid
            // column takes part in no relationship here.
            modelBuilder.Entity<PerfAggrDataTable>().HasMany(m => m.perfaggrdataintervals).WithRequired().HasForeignKey(c => c.mother_uuid).WillCascadeOnDelete(true);
        }
    }
}
