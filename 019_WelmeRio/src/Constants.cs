/*
 * Defines the node-type bit flags, the marker strings that stand for characters inside the XML
 * passed between layers, the key names of a node's extra parameters, and the assembly prefix of
 * the compliance product. ReverseDALEscape turns each marker back into the character it stands
 * for. GlobalVariables.GetATPrefix returns compliance_assembly_prefix for the compliance magic
 * number, and IsRuleDefined searches the rules under that prefix after the product's own rules and
 * the baseline rules.
 */
using PelvatraOmegaCommon;
using System;

namespace WelmeRio
{
	/// <summary>
	/// The class is static so that ReverseDALEscape can be declared as an extension method on
	/// string.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// Each value from here to XENSERVER is a single bit, so a node can carry several types
		/// combined with OR and be tested with AND, e.g. PDC | LINUX = 0x00000101.
		/// </summary>
		public const int NODE_TYPE_PDC = 0x00000001;
		public const int NODE_TYPE_BDC = 0x00000002;
		public const int NODE_TYPE_W200X_SERVER = 0x00000004;
		public const int NODE_TYPE_W200X_WORKSTATION = 0x00000008;
		public const int NODE_TYPE_SUNOS = 0x00000010;
		public const int NODE_TYPE_HPUX = 0x00000020;
		public const int NODE_TYPE_AIX = 0x00000040;
		public const int NODE_TYPE_SCO = 0x00000080;
		public const int NODE_TYPE_LINUX = 0x00000100;
		public const int NODE_TYPE_IP_ADDRESS = 0x00000200;
		public const int NODE_TYPE_ISERIES = 0x00000400;
		public const int NODE_TYPE_CLUSTER_NODE = 0x00000800;
		public const int NODE_TYPE_CLUSTER_GROUP = 0x00001000;
		public const int NODE_TYPE_CLUSTER_NETWORK = 0x00002000;
		public const int NODE_TYPE_CLUSTER_NETWORK_INTERFACE = 0x00004000;
		public const int NODE_TYPE_CLUSTER_RESOURCE = 0x00008000;
		public const int NODE_TYPE_W200X_PRINT_QUEUE = 0x00010000;
		public const int NODE_TYPE_WINDOWS_9X = 0x00020000;
		public const int NODE_TYPE_NOVEL_SERVER = 0x00040000;
		public const int NODE_TYPE_UNKNOWN = 0x00080000;
		public const int NODE_TYPE_INNET_URL = 0x00100000;
		public const int NODE_TYPE_INNET_MAIL = 0x00200000;
		public const int NODE_TYPE_INNET_FTP = 0x00400000;
		public const int NODE_TYPE_ESX_HOST = 0x00800000;
		public const int NODE_TYPE_ESX_DATACENTER = 0x01000000;
		public const int NODE_TYPE_ESX_CLUSTER = 0x02000000;
		public const int NODE_TYPE_ESX_RESOURCE_POOL = 0x04000000;
		public const int NODE_TYPE_XENSERVER = 0x08000000;
		/// <summary>
		/// Unlike the flags around it, this spans several bits (0x00100000 through 0x08000000), so
		/// it overlaps every flag from INNET_URL to XENSERVER.
		/// </summary>
		public const int NODE_TYPE_LAST_BUILTIN = 0x0FF00000;
		/// <summary>
		/// This bit lies above the LAST_BUILTIN range.
		/// </summary>
		public const int NODE_TYPE_AWS = 0x10000000;

		// ******************** Public escape sequence used in xml files for communiction beween DAL and upper layer in Service/Web
		public const string DAL_XML_CRLF_ESCAPEMENT = "~~[[CRLF]]~~";
		/// <summary>
		/// Lone CR and LF have their own markers, apart from the CRLF pair.
		/// </summary>
		public const string DAL_XML_CR_ESCAPEMENT = "~~[[CR]]~~";
		public const string DAL_XML_LF_ESCAPEMENT = "~~[[LF]]~~";
		public const string DAL_XML_LT_ESCAPEMENT = "~~[[LT]]~~";
		public const string DAL_XML_GT_ESCAPEMENT = "~~[[GT]]~~";
		public const string DAL_XML_DOUBLE_QUOTE_ESCAPEMENT = "~~[[DOUBLE_QUOTE]]~~";

		// ******************** Line separator
		public const string DAL_XML_1_ESCAPEMENT = "~~[[#1]]~~";
		public const string DAL_XML_2_ESCAPEMENT = "~~[[#2]]~~";
		public const string DAL_XML_3_ESCAPEMENT = "~~[[#3]]~~";


		//
		// Currently only used in
		//		ImportMemberNodesToATGroup
		//		ImportSharedNodesToATGroup
		//		PelvatraBKUSQLServer.ImportAT_NODES_TO_HOST_TABLE
		//
		public const string NODE_EXTRA_PARAM_UNIX_COMM_OPT = "COMM_OPT";
		/// <summary>
		/// Key names of a node's extra parameters.
		/// </summary>
		public const string NODE_EXTRA_PARAM_PORT = "PORT";
		public const string NODE_LOGON_OPTION = "PLINK_LOGON";
		public const string NODE_PLINK_PPK = "PLINK_PPK";
		public const string NODE_PLINK_OTHER_PARAMS = "PLINK_OTHER_PARAMS";
		public const string NODE_EXTRA_PARAM_LOGON_PROMPT = "LOGON_PROMPT";
		public const string NODE_EXTRA_PARAM_PSWD_PROMPT = "PSWD_PROMPT";
		public const string NODE_EXTRA_PARAM_SHELL_PROMPT = "SHELL_PROMPT";
		public const string NODE_EXTRA_PARAM_TERM_TYPE = "TERM_TYPE";
		public const string NODE_EXTRA_PARAM_RUN_SCRIPT = "RUN_SCRIPT";
		public const string NODE_EXTRA_PARAM_MAX_RUNTIME = "MAX_RUNTIME";
		public const string NODE_EXTRA_PARAM_USE_UTC = "UTC";
		public const string NODE_EXTRA_PARAM_DIR_COMMAND = "DIR_COMMAND";
		public const string NODE_EXTRA_PARAM_DIR_COLUMN = "DIR_COLUMN";
		public const string NODE_EXTRA_PARAM_EXTRA_AFTER_PSWD = "EXTRA_AFTER_PSWD";
		public const string NODE_EXTRA_PARAM_INIT_SCRIPT = "INIT_SCRIPT";
		public const string NODE_EXTRA_PARAM_UNIX_RE = "UNIX_RE";
		public const string NODE_EXTRA_PARAM_OTHER_LOGON_LIST = "OTHER_LOGONS"; // one per line Format: Node Type#Logon#Shell prompt
		public const string NODE_EXTRA_PARAM_RELAY_HOSTS = "RELAY_HOSTS";
		public const string NODE_EXTRA_PARAM_RELAY_HOSTS_METHOD = "RELAY_HOSTS_METHOD";
		public const string NODE_EXTRA_PARAM_SSH_TIMEOUT = "SSH_TIMEOUT";


		// *** Compliance
		public const string compliance_assembly_prefix = "PelvatraComplianceAutomator";


		/// <summary>
		/// Called on a string, e.g. "a~~[[LT]]~~b".ReverseDALEscape() gives "a&lt;b". No marker
		/// contains another, and no replacement character can rebuild a marker, so the order of the
		/// Replace calls does not change the result.
		/// </summary>
		public static string ReverseDALEscape(this string value)
		{
			// A null value throws NullReferenceException at the first Replace. The CRLF marker
			// becomes Environment.NewLine, which is "\r\n" only on Windows. The #1 marker becomes
			// \x01, the character that GetRelatorLines splits relator fields on.
			return value
				.Replace(DAL_XML_CRLF_ESCAPEMENT, Environment.NewLine)
				.Replace(DAL_XML_CR_ESCAPEMENT, "\r")
				.Replace(DAL_XML_LF_ESCAPEMENT, "\n")
				.Replace(DAL_XML_LT_ESCAPEMENT, "<")
				.Replace(DAL_XML_GT_ESCAPEMENT, ">")
				.Replace(DAL_XML_DOUBLE_QUOTE_ESCAPEMENT, "\"")
				.Replace(DAL_XML_1_ESCAPEMENT, "\x01")
				.Replace(DAL_XML_2_ESCAPEMENT, "\x02")
				.Replace(DAL_XML_3_ESCAPEMENT, "\x03")
				;
		}
	}
}
