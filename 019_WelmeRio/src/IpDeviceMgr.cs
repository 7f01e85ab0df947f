using System.Timers;


namespace WelmeRio
{
    /// <summary>
    /// Supported backup types 
    /// </summary>
    enum IpDeviceBackupOption
    {
        /// <summary>
        /// Zero is this enum's default, so unset fields read as no backup.
        /// </summary>
        BACKUP_NONE = 0,
        BACKUP_SSH = 1,
        BACKUP_TELNET = 2,
        BACKUP_SCP = 3
    }

    /// <summary>
    /// Supported logon options for SSH sessions
    /// </summary>
    enum IpDeviceLogonOption
    {
        SSH_LOGON_PSWD = 0,
        SSH_KB_INTERACTIVE = 1,
        SSH_PLINK = 2
    }
}
