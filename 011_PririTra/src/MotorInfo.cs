namespace PririTra
{
    /// <summary>
    /// An engine of the site: a primary motor (GSO database) or a daughter (Omega database).
    /// </summary>
    internal class MotorInfo
    {
        public string name { get; set; }
        public string netbios { get; set; }
        public string homePath { get; set; }
        public string share { get; set; }
        public bool bDaughter { get; set; }

        /// <summary>
        /// The engine's name is an alias when it is not the name of its machine.
        /// </summary>
        public bool UseEngineAlias
        {
            get
            {
                return !string.IsNullOrEmpty(netbios) && string.Compare(name, netbios, true) != 0;
            }
        }

        /// <summary>
        /// "machine@alias" for an engine with an alias, else its name.
        /// </summary>
        public string MotorName
        {
            get
            {
                return UseEngineAlias ? netbios + "@" + name : name;
            }
        }
    }
}
