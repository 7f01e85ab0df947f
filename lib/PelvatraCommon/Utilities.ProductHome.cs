using System;
using Microsoft.Win32;

namespace PelvatraCommon
{
    public static partial class Utilities
    {
        /// <summary>
        /// A product's home directory on a machine (the local one when machine is empty or names
        /// it), read as GetHomePathByReg reads it: the value HomeDir of the product's key under
        /// HKEY_LOCAL_MACHINE, or of its subkey named after the engine when the engine is not the
        /// machine itself. Throws MyUserException when it cannot be read.
        /// </summary>
        public static string GetProductHomePath(string machine, string product, string regKey, string engine)
        {
            bool local = string.IsNullOrEmpty(machine) || string.Equals(machine, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
            string keyPath = string.IsNullOrEmpty(engine) || string.Equals(engine, local ? Environment.MachineName : machine, StringComparison.OrdinalIgnoreCase)
                ? regKey : regKey + "\\" + engine;

            string homeDir = null;
            RegistryKey hive = Registry.LocalMachine;
            try
            {
                if (!local)
                    hive = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, machine);
                using (RegistryKey key = hive.OpenSubKey(keyPath))
                    homeDir = key?.GetValue(HomeDirValueName) as string;
            }
            catch (Exception e)
            {
                throw new MyUserException("Could not read the {0} home directory on {1}: {2}", product, machine, e.Message);
            }
            finally
            {
                if (hive != Registry.LocalMachine)
                    hive.Dispose();
            }

            if (string.IsNullOrEmpty(homeDir))
                throw new MyUserException("Could not find the {0} home directory (HKLM\\{1})", product, keyPath);
            return homeDir;
        }
    }
}
