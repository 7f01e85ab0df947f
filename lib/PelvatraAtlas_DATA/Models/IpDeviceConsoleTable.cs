/*
 * Maps the console settings reached through IpDeviceTable.ipdeviceconsole: connection and logon
 * options, the prompts and elevation settings, and two show commands. Each show command is paired
 * with nullable column numbers for its MAC, port or IP values.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_DEVICE_CONSOLE")]
    public class IpDeviceConsoleTable : DbRow
    {
        [Column("IP_CONSOLE_COMM_OPTION")]
        public int CommOption { get; set; }
        [Column("IP_CONSOLE_PORT")]
        public int? Port { get; set; }
        [Column("IP_CONSOLE_LOGON_OPTION")]
        public int LogonOption { get; set; }
        /// <summary>
        /// Unlike SSHTimeout, which is a required int, the step timeout is nullable.
        /// </summary>
        public int? ip_console_step_timeout { get; set; }
        [Column("IP_CONSOLE_SSH_TIMEOUT")]
        public int SSHTimeout { get; set; }
        public string ip_console_ppk { get; set; }
        public string ip_console_plink_other_parameters { get; set; }
        public string ip_console_logon_prompt { get; set; }
        [Column("IP_CONSOLE_PASSWORD_PROMPT")]
        public string PasswordPrompt { get; set; }
        /// <summary>
        /// RequireElevate and RequireDismissBanner are plain bools, stored as false unless set.
        /// </summary>
        [Column("IP_CONSOLE_REQUIRE_ELEVATE")]
        public bool RequireElevate { get; set; }
        [Column("IP_CONSOLE_ELEVATE_COMMAND")]
        public string ElevateCommand { get; set; }
        [Column("IP_CONSOLE_TERMINAL_COMMAND")]
        public string TerminalCommand { get; set; }
        [Column("IP_CONSOLE_ELEVATE_PASSWORD")]
        public string ElevatePassword { get; set; }
        [Column("IP_CONSOLE_DISMISS_BANNER")]
        public bool RequireDismissBanner { get; set; }
        /// <summary>
        /// The command string and its two nullable column numbers go together; the ARP command
        /// below has the same shape, with MAC and IP columns.
        /// </summary>
        public string ip_console_show_mac_address { get; set; }
        public int? ip_console_show_mac_address_mac_column { get; set; }
        public int? ip_console_show_mac_address_port_column { get; set; }
        public string ip_console_show_arp { get; set; }
        public int? ip_console_show_arp_mac_column { get; set; }
        public int? ip_console_show_arp_ip_column { get; set; }
        public string ip_console_terminal_prompt { get; set; }
    }
}
