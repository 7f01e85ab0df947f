using System;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Data.SQLite;
using System.Reflection;

namespace PelvatraDataCommon
{
    /// <summary>
    /// The base of every data context. The tables exist before a context opens (their builders
    /// create them), so no context creates or migrates a database. A column is named after its
    /// property in capitals unless the property names its column; the property uuid is the key.
    /// </summary>
    [DbConfigurationType(typeof(DbConfigurationUsingModelStore))]
    public abstract class PelvatraDataContext : DbContext
    {
        private static readonly ConcurrentDictionary<Type, bool> initialized = new ConcurrentDictionary<Type, bool>();

        /// <summary>
        /// A context over the SQLite database that the connection string names.
        /// </summary>
        protected PelvatraDataContext(string connectionString, bool lazyLoading)
            : this(new SQLiteConnection(connectionString), true, lazyLoading)
        {
        }

        /// <summary>
        /// A context over a connection of any back end.
        /// </summary>
        protected PelvatraDataContext(DbConnection connection, bool contextOwnsConnection, bool lazyLoading)
            : base(connection, contextOwnsConnection)
        {
            if (initialized.TryAdd(GetType(), true))
            {
                typeof(Database).GetMethod(nameof(Database.SetInitializer)).MakeGenericMethod(GetType()).Invoke(null, new object[] { null });
            }

            Configuration.LazyLoadingEnabled = lazyLoading;
            Configuration.ProxyCreationEnabled = lazyLoading;
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            modelBuilder.Properties()
                .Where(p => p.GetCustomAttribute<ColumnAttribute>() == null || p.GetCustomAttribute<ColumnAttribute>().Name == null)
                .Configure(c => c.HasColumnName(c.ClrPropertyInfo.Name.ToUpperInvariant()));
            modelBuilder.Properties<Guid>().Where(p => p.Name == "uuid")
                .Configure(c => c.IsKey().HasDatabaseGeneratedOption(DatabaseGeneratedOption.None));
        }
    }
}
