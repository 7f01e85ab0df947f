using System;
using System.ComponentModel;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace PelvatraCommon
{
    public static partial class Utilities
    {
        /// <summary>
        /// The name of the registry value that holds a product's home directory.
        /// </summary>
        public const string HomeDirValueName = "HomeDir";

        /// <summary>
        /// Reads a product's home directory from its key under HKEY_LOCAL_MACHINE: the value
        /// HomeDir of the key itself, or of its subkey named after the engine alias when one is
        /// given. Returns false when the value is absent or the directory does not exist.
        /// </summary>
        public static bool GetHomePathByReg(string regKey, string engineAlias, out string homeDir)
        {
            homeDir = string.Empty;
            string keyPath = string.IsNullOrEmpty(engineAlias) ? regKey : regKey + "\\" + engineAlias;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath))
            {
                string value = key?.GetValue(HomeDirValueName) as string;
                if (string.IsNullOrEmpty(value) || !Directory.Exists(value))
                    return false;

                homeDir = value;
                return true;
            }
        }
    
        /// <summary>
        /// The folder of the program (the entry assembly), or of this library when there is none.
        /// </summary>
        public static string GetCurrentAssemblyDirectory()
        {
            Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return Path.GetDirectoryName(assembly.Location);
        }

        /// <summary>
        /// The [Description] of an enum value, else its name.
        /// </summary>
        public static string GetEnumDescription<T>(T value) where T : Enum
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute description = field?.GetCustomAttribute<DescriptionAttribute>();
            return description?.Description ?? value.ToString();
        }

        /// <summary>
        /// A value converted to the enum when the enum defines it, else the default.
        /// </summary>
        public static T Int2Enum<T>(this int value, T defaultValue) where T : struct, Enum
        {
            return Enum.IsDefined(typeof(T), value) ? (T)Enum.ToObject(typeof(T), value) : defaultValue;
        }

        /// <summary>
        /// "name ....... : value", the name padded with dots to the width, for aligned log lines.
        /// </summary>
        public static string PairValues(string name, string value, int width = 30)
        {
            string label = (name ?? string.Empty) + " ";
            if (label.Length < width)
                label = label.PadRight(width, '.');
            return label + " : " + value;
        }

        /// <summary>
        /// The connection string with its password replaced by asterisks, for logs.
        /// </summary>
        public static string MaskConnectionString(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                return connectionString;
            var builder = new DbConnectionStringBuilder();
            try
            {
                builder.ConnectionString = connectionString;
            }
            catch (ArgumentException)
            {
                return connectionString;
            }
            foreach (string key in builder.Keys.Cast<string>().ToList())
            {
                if (key.Equals("password", StringComparison.OrdinalIgnoreCase) || key.Equals("pwd", StringComparison.OrdinalIgnoreCase))
                    builder[key] = "********";
            }
            return builder.ConnectionString;
        }

        /// <summary>
        /// The server, database, user and password that a SQL Server connection string names; the
        /// parts it does not name are left as they are.
        /// </summary>
        public static void ParseConnectionString(string connectionString, ref string server, ref string database, ref string user, ref string password)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            foreach (string key in builder.Keys.Cast<string>())
            {
                string value = Convert.ToString(builder[key]);
                switch (key.Replace(" ", string.Empty).ToLowerInvariant())
                {
                    case "server": case "datasource": case "address": case "addr": case "networkaddress":
                        server = value; break;
                    case "database": case "initialcatalog":
                        database = value; break;
                    case "userid": case "uid": case "user":
                        user = value; break;
                    case "password": case "pwd":
                        password = value; break;
                }
            }
        }

        private const string EncodedPrefix = "ENC:";

        /// <summary>
        /// Encodes a secret for storage, or decodes a stored one, keyed by the account (or other
        /// name) that it belongs to; the same key decodes what it encoded. A value to decode that
        /// was never encoded comes back as it is.
        /// </summary>
        public static string EncryptOrDecryptPassword(string key, string value, bool isToEncrypt)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            if (isToEncrypt)
                return EncodedPrefix + Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(value), key));

            if (!value.StartsWith(EncodedPrefix, StringComparison.Ordinal))
                return value;
            try
            {
                return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(value.Substring(EncodedPrefix.Length)), key));
            }
            catch (FormatException)
            {
                return value;
            }
        }

        private static byte[] Xor(byte[] data, string key)
        {
            byte[] pad;
            using (SHA256 sha = SHA256.Create())
                pad = sha.ComputeHash(Encoding.UTF8.GetBytes("Pelvatra|" + (key ?? string.Empty).ToUpperInvariant()));
            var result = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
                result[i] = (byte)(data[i] ^ pad[i % pad.Length] ^ (byte)i);
            return result;
        }
    }
}
