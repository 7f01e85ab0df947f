using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace PelvatraDataCommon
{
    /// <summary>
    /// What the table builders of every back end share: the table's name, its creation script,
    /// the name of the model class it maps to, and the check of its columns against that model.
    /// </summary>
    public abstract class PrepareSqlTablesCore
    {
        protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(PrepareSqlTablesCore));

        protected string connectionString;
        protected readonly string schema;
        protected readonly string sqlTable;

        protected PrepareSqlTablesCore(string connectionString, string schema, string sqlTable)
        {
            this.connectionString = connectionString;
            this.schema = string.IsNullOrWhiteSpace(schema) ? null : schema;
            this.sqlTable = sqlTable;
        }

        /// <summary>
        /// The table's name, after its schema when it has one.
        /// </summary>
        public string FullSqlTable
        {
            get
            {
                return schema == null ? sqlTable : schema + "." + sqlTable;
            }
        }

        /// <summary>
        /// The name of the model class that the table maps to.
        /// </summary>
        public abstract string GetSchemaCheckObjectName();

        /// <summary>
        /// The statements that create the table, run in order.
        /// </summary>
        protected abstract string[] GetCreationScript();

        /// <summary>
        /// Creates the table when it is not there yet, and hands back its columns. With testExists
        /// a missing table is reported instead of created; with dropAndRecreate an existing table
        /// is dropped first. Returns false when the table cannot be created: the script runs in
        /// one transaction, so a failing statement leaves nothing behind.
        /// </summary>
        protected bool CreateTable(out List<ColumnInfo> columns, bool testExists, bool dropAndRecreate)
        {
            columns = null;
            try
            {
                using (DbConnection connection = CreateConnection())
                {
                    connection.Open();
                    bool exists = TableExists(connection);
                    if (exists && dropAndRecreate)
                    {
                        Execute(connection, null, "DROP TABLE " + QuotedTable);
                        exists = false;
                    }

                    if (!exists)
                    {
                        if (testExists)
                        {
                            log.ErrorFormat("Table {0} does not exist", FullSqlTable);
                            return false;
                        }

                        using (DbTransaction transaction = connection.BeginTransaction())
                        {
                            foreach (string statement in GetCreationScript())
                                Execute(connection, transaction, statement);
                            transaction.Commit();
                        }
                        log.InfoFormat("Created table {0}", FullSqlTable);
                    }

                    columns = ReadColumns(connection);
                    return true;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("Failed to create table {0}: {1}", FullSqlTable, e.Message);
                return false;
            }
        }

        /// <summary>
        /// A connection to the database of the connection string, not yet open.
        /// </summary>
        protected abstract DbConnection CreateConnection();

        /// <summary>
        /// The table's name as a statement names it.
        /// </summary>
        protected abstract string QuotedTable { get; }

        protected abstract bool TableExists(DbConnection connection);

        protected abstract List<ColumnInfo> ReadColumns(DbConnection connection);

        protected static DbCommand Command(DbConnection connection, DbTransaction transaction, string statement, params KeyValuePair<string, object>[] parameters)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = statement;
            command.Transaction = transaction;
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
                DbParameter p = command.CreateParameter();
                p.ParameterName = parameter.Key;
                p.Value = parameter.Value;
                command.Parameters.Add(p);
            }
            return command;
        }

        private static void Execute(DbConnection connection, DbTransaction transaction, string statement)
        {
            using (DbCommand command = Command(connection, transaction, statement))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Compares the table's columns with those that the context maps the model class named by
        /// GetSchemaCheckObjectName() to: no column missing, none extra. Returns false on a
        /// mismatch, or when the context holds no such model.
        /// </summary>
        protected bool CheckTableStructure(DbContext context, List<ColumnInfo> columns)
        {
            try
            {
                List<string> expected = GetModelColumns(context, GetSchemaCheckObjectName(), sqlTable);
                if (expected == null)
                {
                    log.ErrorFormat("{0}: the data context has no model {1} mapped to it", FullSqlTable, GetSchemaCheckObjectName());
                    return false;
                }

                var actual = new HashSet<string>(columns.Select(c => c.Name), StringComparer.OrdinalIgnoreCase);
                var model = new HashSet<string>(expected, StringComparer.OrdinalIgnoreCase);
                List<string> missing = model.Where(c => !actual.Contains(c)).ToList();
                List<string> extra = actual.Where(c => !model.Contains(c)).ToList();
                if (missing.Count == 0 && extra.Count == 0)
                    return true;

                log.ErrorFormat("{0} does not match {1}: missing columns [{2}], extra columns [{3}]",
                    FullSqlTable, GetSchemaCheckObjectName(), string.Join(", ", missing), string.Join(", ", extra));
                return false;
            }
            catch (Exception e)
            {
                log.ErrorFormat("Failed to check the structure of {0}: {1}", FullSqlTable, e);
                return false;
            }
        }

        /// <summary>
        /// The store columns of the table that the context maps the named model class to, or null.
        /// </summary>
        private static List<string> GetModelColumns(DbContext context, string modelName, string table)
        {
            MetadataWorkspace workspace = ((IObjectContextAdapter)context).ObjectContext.MetadataWorkspace;
            EntityType type = workspace.GetItems<EntityType>(DataSpace.CSpace).FirstOrDefault(t => t.Name == modelName);
            if (type == null)
                return null;

            EntityType root = type;
            while (root.BaseType != null)
                root = (EntityType)root.BaseType;

            EntitySet set = workspace.GetItems<EntityContainer>(DataSpace.CSpace).SelectMany(c => c.EntitySets).FirstOrDefault(s => s.ElementType == root);
            EntitySetMapping mapping = workspace.GetItems<EntityContainerMapping>(DataSpace.CSSpace).SelectMany(m => m.EntitySetMappings).FirstOrDefault(m => m.EntitySet == set);
            if (mapping == null)
                return null;

            EntitySet storeSet = mapping.EntityTypeMappings.SelectMany(m => m.Fragments).Select(f => f.StoreEntitySet)
                .FirstOrDefault(s => string.Equals((string)s.MetadataProperties["Table"].Value ?? s.Name, table, StringComparison.OrdinalIgnoreCase));
            return storeSet?.ElementType.Properties.Select(p => p.Name).ToList();
        }
    }
}
