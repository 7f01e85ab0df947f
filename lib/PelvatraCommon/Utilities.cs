using System;
using System.IO;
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
    }
}
