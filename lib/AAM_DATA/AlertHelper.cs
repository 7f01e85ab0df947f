namespace AAM_Def
{
    public static class AlertHelper
    {
        /// <summary>
        /// The platform of a Unix script action (the CATEGORY column of its alert).
        /// </summary>
        public enum AlertCategory_UnixAction
        {
            Scripts_Linux = 0,
            Scripts_AIX = 1,
            Scripts_HPUX = 2,
            Scripts_Solaris = 3,
            Scripts_SCO = 4,
        }
    }
}
