/*
 * Defines the alert definitions, all stored in the one table VALNEVO_AAM_ALERT. An abstract base
 * holds the columns every alert has, and each subclass adds the settings for one kind of alert
 * action. AAM_DataContext maps every subclass to a DISCRIMINATOR value equal to its class name.
 * That column picks the class when a row is read, and EF writes it when a row is saved. Since all
 * subclasses share one row layout, the columns that belong to other subclasses stay null in a
 * given row.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    /// <summary>
    /// Abstract, so no row is ever of plain AlertTable type; every stored row is one of the
    /// subclasses below.
    /// </summary>
    [Table("VALNEVO_AAM_ALERT")]
    public abstract class AlertTable : DbLockObject
    {
        public string name { get; set; }
        /// <summary>
        /// These are plain stored strings, independent of the DISCRIMINATOR column that picks the
        /// class.
        /// </summary>
        public string alert_type { get; set; }
        public string alert_subtype { get; set; }
        public int? group_access { get; set; }
        public int? other_access { get; set; }
        public bool bundled { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Mapped by explicit name to FOLDER_PATH, so renaming the property leaves the column
        /// unchanged.
        /// </summary>
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
        /// <summary>
        /// Every alert carries these Teams columns, whatever its class.
        /// </summary>
        public string teams_id { get; set; }
        public string teams_channel_id { get; set; }
        public string teams_power_automate_url { get; set; }
        public int? teams_message_type { get; set; }
        public int? teams_importance { get; set; }
        public string teams_message { get; set; }
    }

    public class AlertSqlTable : AlertTable
    {
        [Column("SQL_QUERY")]
        public string Query { get; set; }
        /// <summary>
        /// Nullable, so a row can leave this setting unset instead of storing false. The same holds
        /// for the other nullable subclass settings.
        /// </summary>
        [Column("USE_AS_STORED_PROCEDURE")]
        public bool? bStoredProcedure { get; set; }
        [Column("SQL_SERVER")]
        public string SqlServer { get; set; }
        [Column("SQL_DATABASE")]
        public string Database { get; set; }
        [Column("SQL_LOGON")]
        public string SqlLogon { get; set; }
        [Column("SQL_PASSWORD")]
        public string SqlPassword { get; set; }
        public bool? trustservercertificate { get; set; }
        public bool? encrypt { get; set; }
    }

    public class AlertAS400Table : AlertTable
    {
        [Column("COMMAND_LINE")]
        public string Command { get; set; }
    }

    public class AlertRebootTable : AlertTable
    {
        [Column("REBOOT_MESSAGE")]
        public string Message { get; set; }
        [Column("FORCED_REBOOT")]
        public bool? bForceReboot { get; set; }
        [Column("REBOOT_AFTER_SHUTDOWN")]
        public bool? bRebootAfterShutdown { get; set; }
        /// <summary>
        /// Several subclasses have a Timeout property, and each maps it to a column of its own. The
        /// names are REBOOT_TIMEOUT, COMMAND_TIMEOUT, MESSAGE_TIMEOUT, PS_SCRIPT_TIMEOUT,
        /// SCRIPT_TIMEOUT and WMI_SCRIPT_TIMEOUT, so the shared name never means a shared column in
        /// the one table.
        /// </summary>
        [Column("REBOOT_TIMEOUT")]
        public int? Timeout { get; set; }
    }

    public class AlertBeepTable : AlertTable
    {
        [Column("REPEAT")]
        public int? RepeatBeep { get; set; }
        public string WaveFile { get; set; }
    }

    public class AlertCommandTable : AlertTable
    {
        /// <summary>
        /// This property has no Column attribute, so its column name comes from the property name.
        /// AlertAS400Table.Command, by contrast, is pinned to COMMAND_LINE. Renaming this property
        /// would therefore rename its column.
        /// </summary>
        public string Command { get; set; }
        public string Arguments { get; set; }
        [Column("COMMAND_TIMEOUT")]
        public int? Timeout { get; set; }
        [Column("NO_LOG")]
        public bool? bNoLog { get; set; }
    }

    public class AlertEmailTable : AlertTable
    {
        /// <summary>
        /// EF stores an enum as its underlying integer, so renumbering or reordering EmailTypeEnum
        /// changes the meaning of existing rows.
        /// </summary>
        [Column("EMAIL_TYPE")]
        public EmailTypeEnum? EmailType { get; set; }
        [Column("EMAIL_TO")]
        public string To { get; set; }
        [Column("EMAIL_CC")]
        public string Cc { get; set; }
        [Column("SENDER_NAME")]
        public string SenderName { get; set; }
        [Column("REPLY_TO")]
        public string ReplyTo { get; set; }
        /// <summary>
        /// Stored as the integer value of MailPriorityEnum, so the same care applies to that enum.
        /// </summary>
        public MailPriorityEnum? Importance { get; set; }
        public string Subject { get; set; }
        [Column("EMAIL_MESSAGE")]
        public string MessageText { get; set; }
        [Column("ATTACH")]
        public string AttachFile { get; set; }
        public bool? email_replace_escalation_recipients { get; set; }
        public bool? email_use_plain_text { get; set; }
        public bool? email_include_correlation { get; set; }
        /// <summary>
        /// This amount is read together with email_correlation_past_unit: the span is kept as a
        /// number in one column and a unit code in the next.
        /// </summary>
        public int? email_correlation_past { get; set; }
        public int? email_correlation_past_unit { get; set; }
        public int? email_correlation_layout { get; set; }
        public string email_run_report { get; set; }
        public string email_report_nodes { get; set; }
        /// <summary>
        /// This is paired with email_report_past_unit in the same way, amount in one column and
        /// unit code in the other.
        /// </summary>
        public int? email_report_past { get; set; }
        public int? email_report_past_unit { get; set; }
        public bool? email_report_until_past_end { get; set; }
    }

    public class AlertEventLogTable : AlertTable
    {
        [Column("EVENT_ID")]
        public int? EventId { get; set; }
        public int? Severity { get; set; }
        public string Detail { get; set; }
        public string Source { get; set; }
        [Column("LOG")]
        public string LogType { get; set; }
    }

    public class AlertHelpDeskTable : AlertTable
    {
        [Column("LOG_FILE_PATH")]
        public string LogPath { get; set; }
        [Column("SAVE_RAW")]
        public bool? bRawLog { get; set; }
        public bool? escape_newline { get; set; }
        public string customformat { get; set; }
    }

    public class AlertMessageTable : AlertTable
    {
        public string Account { get; set; }
        public string Server { get; set; }
        [Column("NETWORK_MESSAGE")]
        public string Message { get; set; }
        [Column("MESSAGE_TIMEOUT")]
        public int? Timeout { get; set; }
    }

    public class AlertOpsGenieTable : AlertTable
    {
        public string priority { get; set; }
        [Column("OPSGENIE_MESSAGE")]
        public string Message { get; set; }
        [Column("OPSGENIE_DESCTEXT")]
        public string DescText { get; set; }
        public string Note { get; set; }
        public string Teams { get; set; }
        public string Recipients { get; set; }
        public string Actions { get; set; }
        public string Tags { get; set; }
        /// <summary>
        /// The OpsGenie, ServiceNow and ServiceManager subclasses each have a Parameters string,
        /// and each maps it to its own column. Setting one on a row leaves the other two null.
        /// </summary>
        [Column("OPSGENIE_PARAMETER_JSON")]
        public string Parameters { get; set; }
    }

    public class AlertPSTable : AlertTable
    {
        [Column("PSSCRIPT")]
        public string Script { get; set; }
        [Column("PS_SCRIPT_TIMEOUT")]
        public int? Timeout { get; set; }
        public bool? use_ps_remoting { get; set; }
        public string ps_pre_script { get; set; }
    }

    public class AlertServiceTable : AlertTable
    {
        public int? Operation { get; set; }
        [Column("SERVICE_NAME")]
        public string ServiceName { get; set; }
        [Column("DISPLAY_NAME")]
        public string DisplayName { get; set; }
    }

    public class AlertSnmpTable : AlertTable
    {
        [Column("TRAP_MESSAGE")]
        public string TrapMessage { get; set; }
        [Column("SNMP_MANAGER_IP")]
        public string SnmpManagerIpAddress { get; set; }
        [Column("SNMP_VERSION")]
        public int? SnmpVersion { get; set; }
        [Column("CUSTOM_ENTERPRISE_OID")]
        public string EnterpriseOid { get; set; }
        [Column("ENTERPRISE_SPECIFIC")]
        public int? EnterpriseSpecific { get; set; }
        public string Community { get; set; }
        [Column("SNMP_USER")]
        public string SnmpUser { get; set; }
        [Column("AUTH_PASSWORD")]
        public string SnmpAuthPassword { get; set; }
        [Column("ENCRYPT_PASSWORD")]
        public string SnmpEncryptPassword { get; set; }
        [Column("AUTH_PROTOCOL")]
        public int? AuthenticationProtocol { get; set; }
        [Column("ENCRYPT_ALGORITHM")]
        public int? EncryptionAlgorithm { get; set; }
    }

    public class AlertSMSTable : AlertTable
    {
        [Column("PHONE_NUMBER")]
        public string PhoneNumber { get; set; }
        public string sms_subject { get; set; }
        [Column("SMS_MESSAGE")]
        public string MessageText { get; set; }
        /// <summary>
        /// This is mapped to its own column, separate from AlertEmailTable's
        /// email_replace_escalation_recipients column.
        /// </summary>
        [Column("SMS_REPLACE_ESCALATION_RECIPIENTS")]
        public bool? bReplaceEscalationRecipients { get; set; }
        [Column("IS_WHATAPP")]
        public bool? bWhatsApp { get; set; }
    }

    public class AlertTweetTable : AlertTable
    {
        [Column("USER_ACCESS_TOKEN")]
        public string UserAccessToken { get; set; }
        [Column("USER_ACCESS_SECRET")]
        public string UserAccessSecret { get; set; }
        [Column("CONSUMER_KEY")]
        public string ConsumerKey { get; set; }
        [Column("CONSUMER_SECRET")]
        public string ConsumerSecret { get; set; }
        public string tw_text { get; set; }
    }

    public class AlertUnixActionTable : AlertTable
    {
        [Column("SHELL_SCRIPT")]
        public string Script { get; set; }
        [Column("SCRIPT_TIMEOUT")]
        public int? Timeout { get; set; }
        public int? Category { get; set; }
    }

    public class AlertWMIActionTable : AlertTable
    {
        [Column("VBSCRIPT")]
        public string Script { get; set; }
        [Column("WMI_SCRIPT_TIMEOUT")]
        public int? Timeout { get; set; }
    }

    public class AlertServiceNowTable : AlertTable
    {
        [Column("CALLER_ID")]
        public string CallerId { get; set; }
        [Column("ASSIGNMENT_GROUP_ID")]
        public string AssignmentGroupId { get; set; }
        [Column("SERVICENOW_SUMMARY")]
        public string Summary { get; set; }
        [Column("SERVICENOW_MESSAGE")]
        public string Message { get; set; }
        [Column("SERVICENOW_COMMENT")]
        public string Comment { get; set; }
        [Column("SERVICENOW_PARAMETER_JSON")]
        public string Parameters { get; set; }
    }

    public class AlertServiceManagerTable : AlertTable
    {
        [Column("SERVICEMANAGER_PARAMETER_JSON")]
        public string Parameters { get; set; }
    }
}
