using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using log4net;
using Microsoft.Win32;
using PelvatraCommon;
using PelvatraOmegaCommon;
using PelvatraOmegaRTInfo;
using PelvatraOmegaRunTime;

namespace PelvatraOmegaSetupCore
{
    /// <summary>
    /// What setup finds out about this machine, another generator and the pool's SQL Server
    /// database.
    /// </summary>
    public static class OmegaSetupCore
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The registry key (HKEY_LOCAL_MACHINE) of an Omega generator; a generator with an alias
        /// has its own subkey, named after the alias. Its value ENGINE_TYPE tells the generator's
        /// role (a name or the number of EngineType).
        /// </summary>
        public const string OmegaRegistryKey = @"Software\Argent\ARGENT_OMEGA";
        public const string EngineTypeValueName = "ENGINE_TYPE";

        /// <summary>
        /// A table that only a database of the product holds once it is installed.
        /// </summary>
        private const string OmegaTable = "VALNEVO_OMEGA_CONFIGURATION";
        private const string AAMTable = "VALNEVO_AAM_CONSOLE";
        private const string AOFTable = "PELVATRA_FORECASTER_CONFIGURATION";
        private const string LicenseTable = "VALNEVO_OMEGA_LICENSE__DO_NOT_TOUCH";

        /// <summary>
        /// The SQL Server installed on this machine: its default instance, else its first named
        /// instance; the machine's name when the registry lists none.
        /// </summary>
        public static string GetDefaultSQLServer()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server"))
            {
                string[] instances = key?.GetValue("InstalledInstances") as string[];
                if (instances == null || instances.Length == 0 || instances.Contains("MSSQLSERVER", StringComparer.OrdinalIgnoreCase))
                    return Environment.MachineName;
                return Environment.MachineName + "\\" + instances[0];
            }
        }

        /// <summary>
        /// The role of the Omega generator on a machine (with an alias, that generator), read from
        /// the machine's registry. Throws when no generator is found there, or when it is not of the
        /// role asked for (bMotherOnly, bDaughterOnly).
        /// </summary>
        public static void TestOmegaMotherExist(string node, string alias, bool bMotherOnly, bool bDaughterOnly, ref EngineType eEngineType)
        {
            string regKey = string.IsNullOrEmpty(alias) || string.Equals(node, alias, StringComparison.OrdinalIgnoreCase) ? OmegaRegistryKey : OmegaRegistryKey + "\\" + alias;
            bool bLocal = string.IsNullOrEmpty(node) || string.Equals(node, Environment.MachineName, StringComparison.OrdinalIgnoreCase);

            RegistryKey hive = bLocal ? Registry.LocalMachine : RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, node);
            try
            {
                using (RegistryKey key = hive.OpenSubKey(regKey))
                {
                    string value = key?.GetValue(EngineTypeValueName)?.ToString();
                    if (string.IsNullOrEmpty(value) || !Enum.TryParse(value, true, out EngineType eType) || !Enum.IsDefined(typeof(EngineType), eType))
                        throw new MyUserException("No Omega generator is installed on '{0}'", Utilities.ComposeMotherAlias(node, alias));

                    if ((bMotherOnly && eType != EngineType.Mother) || (bDaughterOnly && eType != EngineType.Daughter))
                        throw new MyUserException("The generator on '{0}' is a {1} engine", Utilities.ComposeMotherAlias(node, alias), eType);

                    eEngineType = eType;
                }
            }
            finally
            {
                if (!bLocal)
                    hive.Dispose();
            }
        }

        /// <summary>
        /// Tests the pool's SQL Server database (the shared setup globals) for Omega: false, with
        /// the reason, when it cannot be reached. When it already holds Omega, this generator joins
        /// an existing pool, so it is no longer the first one.
        /// </summary>
        public static bool TestOmegaSql(out string sMsg)
        {
            return TestSql(OmegaTable, out sMsg);
        }

        /// <summary>
        /// As TestOmegaSql, for the alert mechanism.
        /// </summary>
        public static bool TestAAMSql(out string sMsg)
        {
            return TestSql(AAMTable, out sMsg);
        }

        /// <summary>
        /// As TestOmegaSql, for the forecaster.
        /// </summary>
        public static bool TestAOFSql(out string sMsg)
        {
            return TestSql(AOFTable, out sMsg);
        }

        private static bool TestSql(string table, out string sMsg)
        {
            sMsg = null;
            try
            {
                using (SqlConnection conn = new SqlConnection(MakeConnectionString()))
                {
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @name", conn))
                    {
                        cmd.Parameters.AddWithValue("@name", table);
                        if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                        {
                            GlobalVariables.g_bFirstMotor = false;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                log.Error(ex.ExceptionToString());
                sMsg = string.Format("Could not open database '{0}' on SQL Server '{1}'\r\n{2}", GlobalVariables.g_SqlDatabase, GlobalVariables.g_SqlServer, ex.ExceptionToString());
                return false;
            }
        }

        /// <summary>
        /// Reads the licence last applied to the pool (its Omega database) into the licence
        /// runtime. False, with the reason, when the database cannot be read.
        /// </summary>
        public static bool ReadOmegaLicense(ref string sMsg)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(MakeConnectionString()))
                {
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand("SELECT TOP 1 [LICENSE] FROM [" + LicenseTable + "] ORDER BY [APPLY_LICENSE_TIME_UTC] DESC", conn))
                    {
                        GlobalVariables.g_rt = new RunTime(cmd.ExecuteScalar() as string);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                log.Error(ex.ExceptionToString());
                sMsg = string.Format("Could not read the license of database '{0}' on SQL Server '{1}'\r\n{2}", GlobalVariables.g_SqlDatabase, GlobalVariables.g_SqlServer, ex.ExceptionToString());
                return false;
            }
        }

        /// <summary>
        /// Tests each product being installed (Omega, the alert mechanism, the forecaster) against
        /// the licence.
        /// </summary>
        public static void TestSelectedLicense(RunTime rt, ref List<LicensedProductStatus> lstStatus)
        {
            var products = new List<string>();
            if (GlobalVariables.g_bDoOmega)
                products.Add(GlobalVariables.ProductName);
            if (GlobalVariables.g_bDoAAM)
                products.Add("Argent Alert Mechanism");
            if (GlobalVariables.g_bDoAOF)
                products.Add("Argent Omega Forecaster");

            lstStatus = new List<LicensedProductStatus>();
            foreach (string product in products)
            {
                string sMsg = null;
                bool bPassed = rt.TestProductLicense(product, ref sMsg);
                lstStatus.Add(new LicensedProductStatus
                {
                    name = product,
                    passed = bPassed,
                    short_detail = bPassed ? string.Empty : "Not licensed",
                    detail = bPassed ? string.Empty : sMsg,
                });
            }
        }

        private static string MakeConnectionString()
        {
            return Utilities.MakeConnectionString(SQLType.SqlServer, GlobalVariables.g_SqlServer, GlobalVariables.g_SqlDatabase, GlobalVariables.g_SMILogonOption,
                GlobalVariables.g_SqlLogon, GlobalVariables.g_SqlPassword, GlobalVariables.g_TrustServerCertificate, GlobalVariables.g_Encrypt, GlobalVariables.g_ConnectionStringExtra);
        }
    }
}
