using PelvatraAtlas_DAL.SQLServer;
using PelvatraAtlas_DATA.Models;
using PelvatraCommon;
using PelvatraCommon.SQLServer;
using PelvatraDataCommon.Common;
using PelvatraGSO_DAL.GSO;
using PelvatraOmega_DAL.SQLServer;
using PelvatraOmega_DATA.Models;
using PelvatraOmegaCommon;
using PelvatraOmegaWebDefender_DAL.SQLServer;
using Omega_DAL.SQLServer;
using Omega_DATA.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace WelmeRio
{
	/// <summary>
	/// Process-wide state shared by the import steps; every field is static and, apart from log,
	/// mutable.
	/// </summary>
	internal static class GlobalVariables
	{
		// ******************** Constants
		static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);


		// ******************** static variables

		// The all-encompassing import options
		public static ImportBKUOption g_option = new ImportBKUOption();

		// Various option undocumented to user or just understood implicitly
		public static string[] g_explict_objects = null;
		public static List<string> g_implied_explict_objects = new List<string>();
		public static bool? g_cmdbx_import_new = null;
		public static bool g_maintenance_only = false;
		public static bool? g_relator_fix = null;
		public static bool? g_relator_compare = null;
		public static bool g_relator_compare_fix = false;
		public static bool? g_relator_list = null;
		public static bool? g_relator_turn_on = null;
		public static bool? g_relator_list_production = null;
		public static bool g_remove_test_mode = false;

		public static string g_csv = null;		// name of csvfile extract from bkuzipfile
		public static string g_WorkFolder = null;

		public static SQLDbCfgInfo g_SQLDbCfgInfo = new SQLDbCfgInfo();
		public static SQLDbCfgInfo g_Shared_SQLDbCfgInfo = new SQLDbCfgInfo();
		public static SQLDbCfgInfo g_SIEM_SQLDbCfgInfo = new SQLDbCfgInfo();

		public static bool g_bSqlLog = false;
		public static string g_ATSampleFolder = null;
		public static List<string> g_UsedRules = null;
		public static List<Guid> g_UsedMGroups = null;
		public static List<Guid> g_UsedAlertOrMacros = null;
		public static List<Guid> g_UsedCalendars = null;
		public static List<Guid> g_UsedRTPs = null;
		public static List<Guid> g_UsedUrls = null;
		/// <summary>
		/// Filled by ReportSummary, one line per component, in call order.
		/// </summary>
		public static List<string> g_SummaryLines = new List<string>();

		// ******************** Name mapping
		public static Dictionary<string, string> g_dictOld2NewName = new Dictionary<string, string>();

		// ******************** Defined rules
		public static Dictionary<string, Dictionary<string, string>> g_dictDefinedRules = new Dictionary<string, Dictionary<string, string>>();

		// ******************** Map old rules to new rules
		public static Dictionary<string, Dictionary<string, string>> g_dictOld2NewRules = new Dictionary<string, Dictionary<string, string>>();

		// ******************** Our replacement for PelvatraCommon.GlobalVariables.g_Uid2RTP. It is useful to when importing Shared publicRTP
		public static Dictionary<Guid, string> g_Uid2RTP = new Dictionary<Guid, string>();
		public static Dictionary<Guid, string> g_Uid2TargetSite = new Dictionary<Guid, string>();

		// ******************** Support remote target
		// Key = target site uuid; Value = Customer name
		public static Dictionary<Guid, string> g_TargetUid2Customer = new Dictionary<Guid, string>();

		// ******************** SNMP and VMware credentials
		// Cannot import directly since we don't know the site_id. Need to use 2nd phase.
		public static List<OmegaCredentialTable> g_PendingCredentials = new List<OmegaCredentialTable>();

		// ******************** A dictionay to catch nodes that we can open:
		//	Key = node_uuid
		//	Value = VMwareHost XML
		public static System.Collections.Generic.Dictionary<System.Guid, string> g_dictObjectGSO
				= new System.Collections.Generic.Dictionary<System.Guid, string>();

		// ******************** Tie folder name to folder uuid
		//					key == "root", if the directory/foldername is "" or "root"
		//						value == ""
		public static System.Collections.Generic.Dictionary<string, Guid> g_dictFolderUuid = new System.Collections.Generic.Dictionary<string, Guid>();

		// From <output_folder>/compliance, to be used by PPID_CA_Setting and PPID_CA_Task
		public static System.Collections.Generic.Dictionary<string, InternalCustomGSOValue> g_dictExistingGSO = new System.Collections.Generic.Dictionary<string, InternalCustomGSOValue>();


		// ******************** Computed static variables
		private static Dictionary<Guid, string> _RuleTypeNames = null;
		/// <summary>
		/// Reverse of _RuleTypeNames keyed by lowercased name; only the g_RuleTypeNames getter
		/// fills it.
		/// </summary>
		private static Dictionary<string, Guid> _RuleTypeUuid = null;
		public static string g_EngineAlias = string.Empty;


		// ******************** Static properties
		public static Dictionary<Guid, string> g_RuleTypeNames
		{
			// Built once, on first access, together with _RuleTypeUuid. A load failure is logged
			// and cached as an empty map, so the load is not retried for the rest of the run.
			get
			{
				if (_RuleTypeNames == null)
				{
					_RuleTypeUuid = new Dictionary<string, Guid>();
					try
					{
						_RuleTypeNames = ImportBKUSummary.GetRuleTypeUUIF2Name();
						foreach (var pair in _RuleTypeNames)
						{
							// Keys are lowercased so GetRuleUUID can match without regard to case;
							// names that differ only in case collapse to one key, the last one
							// read winning.
							_RuleTypeUuid[pair.Value.ToLower()] = pair.Key;
						}
					}
					catch
					{
						_RuleTypeNames = new Dictionary<Guid, string>();
						log.Warn("*** Could not load Rule type database");
					}
				}

				return _RuleTypeNames;
			}
		}

		// ******************** Static method
		public static Guid GetRuleUUID(string vendor, string rulename)
		{
			// Reading the property forces the lazy load, so _RuleTypeUuid is non-null before it is
			// indexed.
			var _ = g_RuleTypeNames;	// call _RuleTypeNames. just to maker sure _RuleTypeNames is built

			// By Design, the "rulename" will be expand. i.e. Memory Usage becomes "Memory.Usage""
			// But when os taken into rule_type table, there many times that we need to convert it back to RealRuleName
			rulename = (vendor + "." + rulename).ToLower();
			// An unknown name yields Guid.Empty instead of an exception, so callers must treat
			// Guid.Empty as no such rule type.
			try
			{
				return _RuleTypeUuid[rulename];
			}
			catch
			{
				return Guid.Empty;
			}
		}

		/// <summary>
		/// Writes one line per component to the log and keeps it in g_SummaryLines. The n0 format
		/// adds group separators by current culture, e.g. 12345 prints as "12,345 (Added)" under
		/// en-US.
		/// </summary>
		public static void ReportSummary(string component, ImportBKUSummary summary)
		{
			var s = PelvatraCommon.Utilities.PairValues(
				component,
				$"{summary.added:n0} (Added) {summary.updated:n0} (Updated) {summary.skipped:n0} (Skipped) {summary.failed:n0} (Failed) {summary.excluded:n0} (Excluded)", 40);

			log.Info(s);

			g_SummaryLines.Add(s);
		}

		public static string GetAAMHomeDir()
		{
			return PelvatraCommon.Utilities.GetProductHomePath(Environment.MachineName, "PelvatraAlertMechanism", "Software\\Pelvatra\\PELVATRA_ALERT_MECHANISM", EngineName);
		}

		/// <summary>
		/// A null or empty g_EngineAlias falls back to the local machine name.
		/// </summary>
		static public string EngineName => string.IsNullOrEmpty(g_EngineAlias) ? Environment.MachineName : g_EngineAlias;



		// ******************** General Helpers
		public static string Vendor
		{
			// Every read goes through GetATPrefix again, so it throws MyUserException when
			// g_option.magic is not a listed value.
			get
			{
				string _vendor, _assembly_prefix, _abbrev, _product;
				bool _useOthers;
				GetATPrefix(out _vendor, out _assembly_prefix, out _abbrev, out _product, out _useOthers);

				return _vendor;
			}
		}

		public static string AssemblyPrefix
		{
			get
			{
				string _vendor, _assembly_prefix, _abbrev, _product;
				bool _useOthers;
				GetATPrefix(out _vendor, out _assembly_prefix, out _abbrev, out _product, out _useOthers);

				return _assembly_prefix;
			}
		}

		/// <summary>
		/// Derives the edition from g_option.magic: the out values give vendor, assembly prefix,
		/// abbreviation and product, and the return value is the edition code. Both -69745 and
		/// -3030 select the same edition; any unlisted value throws MyUserException.
		/// </summary>
		public static string GetATPrefix(out string vendor, out string assembly_prefix, out string abbrev, out string at_product, out bool useOthers)
		{
			switch (g_option.magic)
			{
			case -71538:					// Compliance
				vendor = "Pelvatra Compliance Automator";
				assembly_prefix = Constants.compliance_assembly_prefix;
				abbrev = "PelvatraForCompliance";
				at_product = "Pelvatra for Compliance";
				useOthers = false;
				return "COMPLIANCE";

			case -69745:					// Defender
			case -3030:
				vendor = "Pelvatra Omega Web Defender";
				assembly_prefix = "PelvatraOmegaWebDefender";
				abbrev = "PelvatraSentryUltra";
				at_product = "Pelvatra Sentry Ultra";
				useOthers = true;
				return "PELVATRA_SENTRY_ULTRA";

			case -6007:						// AG Ultra
				vendor = "Pelvatra Omega Baseline";
				// This edition has an empty prefix, so AssemblyPrefix returns "" for it.
				assembly_prefix = "";
				abbrev = "PelvatraGuardianUltra";
				at_product = "Pelvatra Guardian Ultra";
				useOthers = false;
				return "PELVATRA_GUARDIAN_ULTRA";

			case -6004:						// SQL Server
				vendor = "Pelvatra Omega for SQL Server";
				assembly_prefix = "PelvatraOmegaforSQLServer";
				abbrev = "PelvatraForSQLServer";
				at_product = "Pelvatra for SQL Server";
				useOthers = true;
				return "SQL_SERVER";

			case -6003:						// Oracle
				vendor = "Pelvatra Omega for Oracle";
				assembly_prefix = "PelvatraOmegaforOracle";
				abbrev = "PelvatraForOracle";
				at_product = "Pelvatra for Oracle";
				useOthers = true;
				return "ORACLE";

			case -6001:						// Active Directory
				vendor = "Pelvatra Omega for Active Directory";
				assembly_prefix = "PelvatraOmegaforActiveDirectory";
				abbrev = "PelvatraForActiveDirectory";
				at_product = "Pelvatra for Active Directory";
				useOthers = true;
				return "ACTIVE_DIRECTORY";

			case -5070:						// SNMP
				vendor = "Pelvatra Omega for SNMP";
				assembly_prefix = "PelvatraOmegaforSNMP";
				abbrev = "PelvatraForSNMP";
				at_product = "Pelvatra for SNMP";
				useOthers = true;
				return "SN";

			case -5050:						// VMware
				vendor = "Pelvatra Omega for VMware";
				assembly_prefix = "PelvatraOmegaforVMware";
				abbrev = "PelvatraForVMware";
				at_product = "Pelvatra for VMware";
				useOthers = true;
				return "VM";

			case -5040:						// Exchange
				vendor = "Pelvatra Omega for Exchange";
				assembly_prefix = "PelvatraOmegaforExchange";
				abbrev = "PelvatraForExchange";
				at_product = "Pelvatra for Exchange";
				useOthers = true;
				return "EX";

			default:
				throw new MyUserException("Unknown magic word: {0}", g_option.magic);
			}
		}


		// Mapped for some special value
		//
		//	{Product Main Engine}	{Pooled Primary Generator}
		//	{Pelvatra Motor}			{Pooled Primary Generator}
		//	{Dynamic}				{Dynamic}
		public static string GetMappedEngine(string engine)
		{
			// Mappins all be done in C#
			if (string.IsNullOrEmpty(engine))
			{
				// Null or empty is returned unchanged rather than mapped to "{Dynamic}".
				return engine;
			}

			// The special names are matched case-insensitively, e.g. "{pelvatra motor}" also maps
			// to "{Pooled Primary Generator}".
			if (string.Compare(engine, "{Pelvatra Motor}", true) == 0)
			{
				return "{Pooled Primary Generator}";
			}

			if (string.Compare(engine, "{Product Main Engine}", true) == 0)
			{
				return "{Pooled Primary Generator}";
			}

			if (string.Compare(engine, "{Dynamic}", true) == 0)
			{
				return "{Dynamic}";
			}

			try
			{
				// The lookup key is upper-cased, so keys in g_option.engines only match if stored
				// upper case. Any exception here, a missing key included, leads to the fallback
				// below.
				return g_option.engines[engine.ToUpper()];
			}
			catch
			{
				// With keep_explicit_engine an unmapped plain name such as "SRV01" is kept as is;
				// a braced name, or any name when the option is off, becomes "{Dynamic}".
				if (g_option.keep_explicit_engine && !engine.StartsWith("{"))
				{
					return engine;
				}

				return "{Dynamic}";
			}
		}
	}
}
