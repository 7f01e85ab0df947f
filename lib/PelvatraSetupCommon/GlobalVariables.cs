using PelvatraCommon;

namespace PelvatraSetupCommon
{
    /// <summary>
    /// The SQL settings that the pages of setup share. They are fields so that they can be read
    /// into by reference; a product's setup derives its own globals from this class.
    /// </summary>
    public class GlobalVariables
    {
        public static MySQLType g_SqlType = MySQLType.SQLServer;
        public static string g_SqlServer;
        public static string g_SqlDatabase;
        public static SQLMILogonOption? g_SMILogonOption;
        public static string g_SqlLogon;
        public static string g_SqlPassword;
        public static bool g_TrustServerCertificate;
        public static bool g_Encrypt;
        public static string g_ConnectionStringExtra;
    }
}
