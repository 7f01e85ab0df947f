using System.Reflection;
using AAMCommon;
using PelvatraOmegaCommon;
using PelvatraOmegaRunTime;

namespace PelvatraOmegaSetupCore
{
    /// <summary>
    /// What the pages of the product's setup share: the product, what is installed (Omega, the
    /// alert mechanism, the forecaster, and as which engine), the generator it joins, and the
    /// licence. The SQL settings are those of the common setup globals it derives from.
    /// </summary>
    public class GlobalVariables : PelvatraSetupCommon.GlobalVariables
    {
        public static string ProductName = "Argent Omega";

        /// <summary>
        /// The version shown to the user: the setup program's informational version, without the
        /// build metadata that follows a '+'.
        /// </summary>
        public static string ProductDisplayVersion
        {
            get
            {
                string version = Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
                return string.IsNullOrEmpty(version) ? ProductVersion : version.Split('+')[0];
            }
        }

        /// <summary>
        /// The setup program's assembly version; zeros when unmanaged code started the process.
        /// </summary>
        public static string ProductVersion
        {
            get
            {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                return entryAssembly == null ? "0.0.0.0" : entryAssembly.GetName().Version.ToString();
            }
        }

        /// <summary>
        /// A single generator or the first of a pool (true), or one more generator of an existing
        /// pool (false).
        /// </summary>
        public static bool g_bFirstMotor = true;
        public static bool g_bDoOmega = true;
        public static bool g_bDoAAM;
        public static bool g_bDoAOF;

        /// <summary>
        /// The generator of the pool that this one joins, as "machine" or "machine@alias".
        /// </summary>
        public static string g_OtherMotor;
        public static string g_EngineAlias;
        public static EngineType g_eOmegaServiceType = EngineType.Mother;
        public static AAMServiceType g_eAAMServiceType = AAMServiceType.Alert;

        /// <summary>
        /// The licence runtime, over the licence last read from the pool's database.
        /// </summary>
        public static RunTime g_rt = new RunTime(null);

        /// <summary>
        /// A licence is applied on the Omega Mother generator; the other engines run under its
        /// licence.
        /// </summary>
        public static bool IsLicenseRequired()
        {
            return g_bDoOmega && g_eOmegaServiceType == EngineType.Mother;
        }
    }
}
