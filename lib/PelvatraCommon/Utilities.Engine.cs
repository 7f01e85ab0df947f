using System;
using System.Configuration;

namespace PelvatraCommon
{
    public static partial class Utilities
    {
        /// <summary>
        /// The configuration file of another program (its .exe.config), opened for reading and
        /// saving.
        /// </summary>
        public static Configuration GetExternalConfiguration(string path)
        {
            return ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = path }, ConfigurationUserLevel.None);
        }

        /// <summary>
        /// The home folder of a product's engine on another machine, as reached from here: the
        /// engine's share on its machine (NETBIOS, else its name), or, when it has none, the
        /// administrative share of the drive of its home path.
        /// </summary>
        public static string GetRemoteEngineShare(string name, string netbios, string homePath, string share, string product)
        {
            string machine = string.IsNullOrEmpty(netbios) ? name : netbios;
            if (!string.IsNullOrEmpty(share))
                return @"\\" + machine + @"\" + share;

            if (string.IsNullOrEmpty(homePath) || homePath.IndexOf(':') != 1)
                throw new MyUserException("The {0} home of engine '{1}' cannot be reached from this machine: no share and no local path ({2})", product, name, homePath);

            return @"\\" + machine + @"\" + homePath[0] + "$" + homePath.Substring(2);
        }

        /// <summary>
        /// A service's name: with a site prefix (an engine alias), the prefix after a '$'.
        /// </summary>
        public static string GetServiceInternalString(string serviceName, string sitePrefix)
        {
            return string.IsNullOrEmpty(sitePrefix) ? serviceName : serviceName + "$" + sitePrefix;
        }

        /// <summary>
        /// A service's display name: with a site prefix (an engine alias), the prefix in brackets.
        /// </summary>
        public static string GetServiceDisplayString(string displayName, string sitePrefix)
        {
            return string.IsNullOrEmpty(sitePrefix) ? displayName : displayName + " (" + sitePrefix + ")";
        }
    }
}
