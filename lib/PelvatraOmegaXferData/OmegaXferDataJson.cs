using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using PelvatraCommon;
using PelvatraDataCommon;
using PelvatraOmegaCommon;

namespace PelvatraOmegaXferData
{
    public enum OmegaRestoreOption
    {
        /// <summary>
        /// The rows of the table's kind are removed before the file's rows are added.
        /// </summary>
        RESET,
    }

    /// <summary>
    /// One table file of a transfer: the table it fills, and, once imported, its rows and the
    /// time of the file. The file is named after its key in the transfer's list.
    /// </summary>
    public class OmegaXferDataInfo
    {
        public string SqlTableName { get; set; }
        public long rowCount { get; set; }
        public DateTime? lastModifyUTC { get; set; }
    }

    /// <summary>
    /// A table as a transfer holds it: a JSON file "&lt;key&gt;.json" with the list of its rows
    /// (each with its child rows inside). Each table of the site's databases has a type of its
    /// own, deriving from OmegaXferDataJson&lt;TModel&gt;, that names the table's model and opens
    /// its database.
    /// </summary>
    public abstract class OmegaXferDataJson
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(OmegaXferDataJson));

        /// <summary>
        /// The model of the table; null when the site's databases have no such table.
        /// </summary>
        protected virtual Type ModelType
        {
            get
            {
                return null;
            }
        }

        protected virtual DbContext GetDbContext()
        {
            return null;
        }

        /// <summary>
        /// Loads the table files of the list from the folder into the database of T.
        /// </summary>
        /// <param name="bStamp">each row, and each of its child rows, is stamped as created now by this user, with a new uuid when it has none, and its checksum</param>
        /// <param name="option">RESET: the rows of the kind are removed first</param>
        /// <param name="progress">told of each table; null for none</param>
        /// <param name="onlyUuid">only the row with this uuid is loaded; Guid.Empty for all</param>
        /// <param name="bSimulate">the rows are read and counted but nothing is written</param>
        /// <param name="bSqlLog">the SQL is logged</param>
        /// <param name="kind">the kind of row, for a table that holds several (the kind's model
        /// name without "Table", e.g. "alertemail"); empty for the table's model</param>
        /// <param name="summary">counts the rows added and left out; null for none</param>
        /// <param name="uploadedSizes">the files to load, by key; each gets its row count and file time</param>
        /// <returns>false when a table of the list is not in the site's databases (its file is passed over)</returns>
        public static bool ImportOneSqlTable<T>(string folder, bool bStamp, OmegaRestoreOption option, UpdateProgressMessage progress, Guid onlyUuid,
            bool bSimulate, bool bSqlLog, string kind, ImportBKUSummary summary, Dictionary<string, OmegaXferDataInfo> uploadedSizes) where T : OmegaXferDataJson, new()
        {
            T xfer = new T();
            bool bAll = true;
            foreach (KeyValuePair<string, OmegaXferDataInfo> pair in uploadedSizes)
            {
                if (xfer.ModelType == null)
                {
                    log.WarnFormat("{0}: the site's databases have no table {1}; the file is passed over", pair.Key, pair.Value.SqlTableName);
                    bAll = false;
                    continue;
                }

                string file = Path.Combine(folder, pair.Key + ".json");
                Type type = GetKind(xfer.ModelType, kind, pair.Value.SqlTableName);
                progress?.Invoke(string.Format("Importing {0} into {1}...", pair.Key, pair.Value.SqlTableName));

                List<DbRow> rows = ((IEnumerable)JsonConvert.DeserializeObject(File.ReadAllText(file), typeof(List<>).MakeGenericType(type))).Cast<DbRow>().ToList();
                int excluded = rows.RemoveAll(m => onlyUuid != Guid.Empty && m.uuid != onlyUuid);
                if (bStamp)
                    rows.ForEach(Stamp);

                if (!bSimulate)
                {
                    using (DbContext context = xfer.GetDbContext())
                    {
                        if (bSqlLog)
                            context.Database.Log = m => log.Debug(m);
                        DbSet set = context.Set(type);
                        if (option == OmegaRestoreOption.RESET)
                            set.RemoveRange(((IEnumerable)set).Cast<object>().ToList().Where(m => ObjectContext.GetObjectType(m.GetType()) == type).ToList());
                        set.AddRange(rows);
                        context.SaveChanges();
                    }
                }

                pair.Value.rowCount = rows.Count;
                pair.Value.lastModifyUTC = File.GetLastWriteTimeUtc(file);
                if (summary != null)
                {
                    summary.added += rows.Count;
                    summary.excluded += excluded;
                }
            }
            return bAll;
        }

        /// <summary>
        /// The model of the kind: the table's model itself, or the model of that name that
        /// derives from it.
        /// </summary>
        private static Type GetKind(Type model, string kind, string table)
        {
            if (string.IsNullOrEmpty(kind))
                return model;

            Type type = model.Assembly.GetTypes().FirstOrDefault(m => model.IsAssignableFrom(m) && !m.IsAbstract && string.Compare(m.Name, kind + "Table", true) == 0);
            if (type == null)
            {
                throw new MyUserException("The table {0} holds no rows of kind '{1}'", table, kind);
            }
            return type;
        }

        private static void Stamp(DbRow row)
        {
            if (row.uuid == Guid.Empty)
                row.uuid = Guid.NewGuid();
            RecordHeaderBase header = (row as DbObject)?.record_header ?? (RecordHeaderBase)(row as DbLockObject)?.record_header;
            if (header != null)
            {
                header.Initialize(true);
                header.md5_checksum = row.calculateCheckSum();
            }

            foreach (PropertyInfo property in row.GetType().GetProperties())
            {
                if (property.GetIndexParameters().Length == 0 && property.GetValue(row) is IEnumerable<DbRow> children)
                {
                    foreach (DbRow child in children)
                        Stamp(child);
                }
            }
        }
    }

    /// <summary>
    /// A table whose rows are TModel (and the models that derive from it).
    /// </summary>
    public abstract class OmegaXferDataJson<TModel> : OmegaXferDataJson where TModel : DbRow
    {
        protected override Type ModelType
        {
            get
            {
                return typeof(TModel);
            }
        }
    }
}
