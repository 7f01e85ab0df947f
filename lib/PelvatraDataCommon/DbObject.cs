using System;
using System.Collections;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace PelvatraDataCommon
{
    /// <summary>
    /// A row of a table.
    /// </summary>
    public abstract class DbRow
    {
        public Guid uuid { get; set; }

        /// <summary>
        /// The MD5 of the row's own values (not of its header, nor of its child rows), as 32 hex
        /// digits. Rows of different kinds give different checksums for the same values, since
        /// the kind is part of what is hashed (the model's kind, also for a lazy-loading proxy).
        /// </summary>
        public virtual string calculateCheckSum()
        {
            var text = new StringBuilder(ObjectContext.GetObjectType(GetType()).Name);
            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).OrderBy(p => p.Name, StringComparer.Ordinal))
            {
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (property.GetIndexParameters().Length > 0 || property.GetCustomAttribute<NotMappedAttribute>() != null)
                    continue;
                if (!(type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Guid) || type == typeof(DateTime) || type == typeof(decimal)))
                    continue;

                object value = property.GetValue(this);
                text.Append('|').Append(property.Name).Append('=');
                text.Append(value is DateTime time ? time.ToString("o") : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            }

            using (MD5 md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text.ToString())).Select(b => b.ToString("x2")));
        }
    }

    /// <summary>
    /// A row that carries who created and changed it, and its checksum.
    /// </summary>
    public abstract class DbObject : DbRow
    {
        public RecordHeader record_header { get; set; } = new RecordHeader();
    }

    /// <summary>
    /// A row that carries who created and changed it, who locks it, and its checksum.
    /// </summary>
    public abstract class DbLockObject : DbRow
    {
        public LockRecordHeader record_header { get; set; } = new LockRecordHeader();
    }

    /// <summary>
    /// Who created and last changed a row, when, and its checksum.
    /// </summary>
    public abstract class RecordHeaderBase
    {
        public DateTime create_time_utc { get; set; }
        public string create_user { get; set; }
        public string create_machine { get; set; }
        public string create_domain { get; set; }
        public DateTime modify_time_utc { get; set; }
        public string modify_user { get; set; }
        public string modify_machine { get; set; }
        public string modify_domain { get; set; }
        public string md5_checksum { get; set; } = string.Empty;
        public byte[] rowversion { get; set; }

        /// <summary>
        /// Stamps the row as changed now by the user (the current one when null), and as created
        /// too when it is new. With md5 the old checksum is cleared, to be calculated again.
        /// </summary>
        public void Initialize(bool isNew = true, string user = null, bool md5 = false)
        {
            DateTime now = DateTime.UtcNow;
            modify_time_utc = now;
            modify_user = user ?? Environment.UserName;
            modify_machine = Environment.MachineName;
            modify_domain = Environment.UserDomainName;
            if (isNew)
            {
                create_time_utc = now;
                create_user = modify_user;
                create_machine = modify_machine;
                create_domain = modify_domain;
            }
            if (md5 || md5_checksum == null)
                md5_checksum = string.Empty;
        }
    }

    [ComplexType]
    public class RecordHeader : RecordHeaderBase
    {
    }

    /// <summary>
    /// A record header that also tells who locks the row.
    /// </summary>
    [ComplexType]
    public class LockRecordHeader : RecordHeaderBase
    {
        public int? lock_status { get; set; }
        public int? lock_component { get; set; }
        public int? lock_user_type { get; set; }
        public string lock_user { get; set; }
        public string lock_domain { get; set; }
        public string lock_machine { get; set; }
        public string lock_module { get; set; }
        public int? lock_process_id { get; set; }
        public int? lock_thread_id { get; set; }
        public DateTime? lock_time_utc { get; set; }
    }
}
