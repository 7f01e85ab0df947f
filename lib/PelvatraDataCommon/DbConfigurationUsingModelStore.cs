using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;

namespace PelvatraDataCommon
{
    /// <summary>
    /// The Entity Framework configuration of every data context: the SQLite provider, and a store
    /// of compiled models in the ModelStore folder beside the program (turned off with bDisabled before the first context
    /// opens).
    /// </summary>
    public class DbConfigurationUsingModelStore : DbConfiguration
    {
        public static bool bDisabled = false;

        public DbConfigurationUsingModelStore()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", (System.Data.Entity.Core.Common.DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(System.Data.Entity.Core.Common.DbProviderServices)));
            SetProviderFactoryResolver(new FactoryResolver());

            if (!bDisabled)
            {
                string store = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ModelStore");
                Directory.CreateDirectory(store);
                SetModelStore(new DefaultDbModelStore(store));
            }
        }

        /// <summary>
        /// The SQLite connection of the provider reports no factory of its own.
        /// </summary>
        private class FactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                if (connection is SQLiteConnection)
                    return SQLiteFactory.Instance;
                if (connection is EntityConnection)
                    return EntityProviderFactory.Instance;
                return DbProviderFactories.GetFactory(connection.GetType().Namespace);
            }
        }
    }
}
