/*
 * Reads the alert mechanism's SQL settings from the registry and home directory, initializes the
 * COPIA data library against that database, and writes each row of the entity table as indented
 * JSON to a file. Main configures logging first, then checks the OS, then lets ParseArguments fill
 * the two static fields that GetAAMHomeDir and the export step read later, so parsing must come
 * before them. The SQL type in the settings decides which connection JSON and database type go to
 * Initialize. Log4NetWrapper supplies product name and version to its logging base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using log4net;
using PelvatraDataCommon;
using PelvatraCommon;
using PelvatraCommon.Encryption;
using OMEGA_SDK_CLI_COMMON;
using System.Security.Principal;
using PelvatraAtlasHelper;
using PelvatraAtlas_DATA;
using PelvatraAtlas_DATA.Models;
using PelvatraAtlasWebApiData;
using PelvatraCommonWebApiData;
using Newtonsoft.Json;
using PelvatraAtlas_DAL;

namespace ARGENT_OMEGA_CMDBX_EXPORT
{
   class Program
   {
      private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
      /// <summary>
      /// Null until ParseArguments runs; then holds the /path= value or the default CMDBX.json
      /// beside the executable.
      /// </summary>
      private static string g_ExportPath = null;
      /// <summary>
      /// Stays null when /engine_alias= is absent; it is passed unchanged to the registry lookup in
      /// GetAAMHomeDir.
      /// </summary>
      private static string g_EngineAlias = null;

      private static void ShowUsage()
      {
         string executable = Path.GetFileName(Assembly.GetEntryAssembly().Location);


         Console.WriteLine(string.Format("Usage: {0} [/help | /?]", executable));
         Console.WriteLine(string.Format("Usage: {0} [/path=xxxx] [/engine_alias=xxxx]", executable));
      }

      /// <summary>
      /// Returns false on help, an unknown argument or an exception, and Main then exits without
      /// exporting. Only the prefix is lowercased, so "/PATH=C:\Out.json" yields "C:\Out.json" with
      /// its case kept; a repeated option overwrites the earlier value.
      /// </summary>
      private static bool ParseArguments(string[] args)
      {

         try
         {
            foreach (string arg in args)
            {
               // "/?" must match exactly, while "/HELP" or "/Help" match through ToLower.
               if (arg == "/?" || arg.ToLower() == "/help")
               {
                  ShowUsage();
                  return false;
               }
               else if (arg.ToLower().StartsWith("/path="))
               {
                  g_ExportPath = arg.Substring("/path=".Length);
               }
               else if (arg.ToLower().StartsWith("/engine_alias="))
               {
                  g_EngineAlias = arg.Substring("/engine_alias=".Length);
               }
               else
               {
                  log.ErrorFormat("Unknown argument: {0}", arg);
                  return false;
               }
            }

            // An empty "/path=" also falls back to the default here.
            if (string.IsNullOrEmpty(g_ExportPath))
            {
               g_ExportPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\CMDBX.json";
            }

            return true;
         }
         catch (Exception ex)
         {
            log.FatalFormat("Unhandled Exception in {0}: {1}",
               MethodBase.GetCurrentMethod().Name,
               ex.ExceptionToString());

            log.FatalFormat("Exception Trace: {0}",
               ex.StackTrace);
         }

         return false;
      }

      /// <summary>
      /// Depends on g_EngineAlias, so it is only meaningful after ParseArguments; it throws instead
      /// of returning an empty path.
      /// </summary>
      public static string GetAAMHomeDir()
      {
         const string AAM_REGISTRY_KEY = @"Software\Argent\ARGENT_ALERT_MECHANISM";

         string argentHomeDir = String.Empty;
         if (!Utilities.GetHomePathByReg(AAM_REGISTRY_KEY, g_EngineAlias, out argentHomeDir))
         {
            throw new MyUserException("Could not find Argent Omega Alert Mechanism home directory");
         }

         return argentHomeDir;
      }

      /// <summary>
      /// Any exception from configuration becomes false, and Main then returns without a message
      /// because no logger is available.
      /// </summary>
      private static bool ConfigureLogger()
      {
         Log4NetWrapper l4nWrapper = new Log4NetWrapper();

         try
         {
            // Initialize Log4Net so we can log from the start
            return l4nWrapper.ConfigureLog4Net(
               false,         // remote services?
               null,          // no port specified
               false,         // no console appender
               true,          // yes use file appender
               false);        // dont watch for changes
         
         }
         catch (Exception)
         {
            return false;
         }
      }

      private static void Main(string[] args)
      {
            // These locals start empty and are filled through the ref parameters of
            // GetSqlSettings.
            SQLType sqlSettings = SQLType.SQLTYPE_UNKNOWN;
            string sqlServerName = null;
            string databaseName = null;
            SQLMILogonOption? mi = null;
            string password = null;
            bool useEncryptedPassword = false;
            bool trustedConnection = false;
            string slamEncrHash = null;
            string userName = null;

            if (! ConfigureLogger())
            {
               return;
            }

            // Checked after the logger is set up so that the failure can be logged.
            if (! OSCheck.TestOS())
            {
               log.Fatal("Argent Omega SDK requires Windows Server 2016, Windows 10 (1607) or later");
               return;
            }
            if (!ParseArguments(args))
            {
               return;
            }

            // GetAAMHomeDir is evaluated as an argument first, so a missing home directory throws
            // before any settings are read.
            bool bSuccess = SQLConfigInfo.GetSqlSettings(
              ref sqlSettings,
              ref sqlServerName,
              ref databaseName,
              ref mi,
              ref userName,
              ref password,
              ref useEncryptedPassword,
              ref trustedConnection,
              ref slamEncrHash,
              @"Software\Argent\ARGENT_ALERT_MECHANISM",
              GetAAMHomeDir());

         // Main has no catch, so this exception ends the process.
         if (!bSuccess)
         {
            throw new MyUserException("Could not find Argent Omega Alert Mechanism home directory");
         }
         PelvatraDataCommon.DbConfigurationUsingModelStore.bDisabled = true;


         // The default label shares the SQL Server branch, so SQLTYPE_UNKNOWN or any unlisted
         // value is treated as SQL Server.
         switch(sqlSettings) {
            case SQLType.SQLTYPE_SERVER:
            default:
               {
                  // The logon option is optional; when set, its enum description string is passed,
                  // otherwise null.
                  string json = PelvatraAtlas_COPIA.GetSqlServerJson(sqlServerName, databaseName,
                           mi != null ? Utilities.GetEnumDescription(mi.Value) : null,
                           userName, password, useEncryptedPassword, trustedConnection);
                  bSuccess = PelvatraAtlas_COPIA.Initialize(PelvatraAtlas_DBType.MSSQLSERVER, json, slamEncrHash);
                  break;
               }
            case SQLType.SQLTYPE_COMPACT:
               {
                  string json = PelvatraAtlas_COPIA.GetSqlServerCompactJson(databaseName);
                  bSuccess = PelvatraAtlas_COPIA.Initialize(PelvatraAtlas_DBType.MSSQLSERVER_COMPACT, json, slamEncrHash);
                  break;
               }
            case SQLType.SQLTYPE_SQLITE:
               {
                  string json = PelvatraAtlas_COPIA.GetSqliteJson(databaseName);
                  bSuccess = PelvatraAtlas_COPIA.Initialize(PelvatraAtlas_DBType.SQLITE, json, slamEncrHash);
                  break;
               }
         }

         if (!bSuccess)
         {
            throw new MyUserException("Failed to initialize COPIA library");
         }

         // The context is disposed only after the file has been written.
         using (var myArgentContext = PelvatraAtlas_COPIA.GetDbContext())
         {
            List<OmegaCMDBXEntity> cmdbxList = new List<OmegaCMDBXEntity>();
            // ToList loads all rows into memory before the loop, so the table query is no longer
            // open while GetEntity uses the same context.
            foreach (EntityTable entityTableRow in myArgentContext.entitys.ToList())
            {
               var cmdbxEntity = entityTableRow.GetEntity(myArgentContext, true);
               cmdbxList.Add(cmdbxEntity);
               log.Info(cmdbxEntity.name);
            }

            // Properties with null values are left out of the output; an empty table produces an
            // empty JSON array.
            string json = JsonConvert.SerializeObject(cmdbxList, Newtonsoft.Json.Formatting.Indented,
                new JsonSerializerSettings
                {
                   NullValueHandling = NullValueHandling.Ignore
                });
            // Overwrites any existing file at the export path.
            File.WriteAllText(g_ExportPath, json);
            log.InfoFormat("Successfully export CMDB-X to Json file: {0}", g_ExportPath);
         }
      }


   }

    /// <summary>
    /// Provides product name and version for the logging setup that Log4NetWrapperBase performs.
    /// </summary>
    public class Log4NetWrapper : Log4NetWrapperBase
    {
        public override string GetProductName()
        {
            // The name comes from the executing assembly's product attribute, while the version
            // below comes from the entry assembly.
            return ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute), false)).Product;
        }

        public override string GetProductVersion()
        {
            return Assembly.GetEntryAssembly().GetName().Version.ToString();
        }
    }
}
