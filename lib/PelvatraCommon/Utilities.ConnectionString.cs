namespace PelvatraCommon
{
    public static partial class Utilities
    {
        /// <summary>
        /// The server and database that a connection string names (empty when it names none).
        /// </summary>
        public static void ParseConnectionString(string connectionString, out string server, out string database)
        {
            string user = null, password = null;
            server = database = string.Empty;
            ParseConnectionString(connectionString, ref server, ref database, ref user, ref password);
        }
    }
}
