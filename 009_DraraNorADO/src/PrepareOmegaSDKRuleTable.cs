using PelvatraDataCommon;
using System.Collections.Generic;
using System.Linq;
using DraraNor.Common;

// This class prepares the Rule table for OmegaSDK
namespace DraraNor.ADO
{
    /// <summary>
    /// This class supplies the creation scripts and the schema-check name for the rule table, and
    /// hands the connection string to PrepareSqlTables.
    /// </summary>
    public class PrepareOmegaSDKRuleTable : PrepareSqlTables
    {
        /// <summary>
        /// The table name passed here also appears literally in both scripts below, so a rename has
        /// to change all three places together.
        /// </summary>
        public PrepareOmegaSDKRuleTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_ORACLE_RULE") { }

        public override string GetSchemaCheckObjectName()
        {
            // This returns the simple name of the OmegaSDKRuleTable type, not the table name given
            // to the base constructor. Renaming that type changes the string returned here without
            // any change to the database.
            return typeof(OmegaSDKRuleTable).Name;
        }

        /// <summary>
        /// Each element of the result is one complete statement, ordered so that an object is
        /// created before anything that refers to it.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // Scripts are collected in execution order; ToArray below keeps that order.
            List<string> scripts = new List<string>();
            {
                scripts.Add("\r\n" +
"CREATE TABLE [VALNEVO_OMEGA_ORACLE_RULE](\r\n" +
"    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,\r\n" +
"\t[CREATE_TIME_UTC] [datetime] NOT NULL,\r\n" +
"\t[CREATE_USER] [nvarchar](256) NULL,\r\n" +
"\t[CREATE_MACHINE] [nvarchar](256) NULL,\r\n" +
"\t[CREATE_DOMAIN] [nvarchar](256) NULL,\r\n" +
"\t[MODIFY_TIME_UTC] [datetime] NOT NULL,\r\n" +
"\t[MODIFY_USER] [nvarchar](256) NULL,\r\n" +
"\t[MODIFY_MACHINE] [nvarchar](256) NULL,\r\n" +
"\t[MODIFY_DOMAIN] [nvarchar](256) NULL,\r\n" +
"\t[MD5_CHECKSUM] [nvarchar](32) NOT NULL,\r\n" +
"\t[ROWVERSION] [timestamp] NULL,\r\n" +
"\t[DISCRIMINATOR] [nvarchar](128) NOT NULL,\r\n" +
"\t[NAME] [nvarchar](256) NOT NULL,\r\n" +
"\t[RULE_TYPE] [uniqueidentifier] NOT NULL,\r\n" +
"\t[GROUP_ACCESS] [int] NULL,\r\n" +
"\t[OTHER_ACCESS] [int] NULL,\r\n" +
"\t[BUNDLED] [bit] NOT NULL,\r\n" +
"\t[NO_RAISE_EVENT] [bit] NOT NULL,\r\n" +
"\t[DESCRIPTION] [ntext] NULL,\r\n" +
"\t[RULE_CATEGORY] [nvarchar](256) NULL,\r\n" +
"\t[SUBCATEGORY] [nvarchar](256) NULL,\r\n" +
"\t[FOLDER_PATH] [nvarchar](512) NULL,\r\n" +
"\t[CONSOLE_COMMENT] [nvarchar](256) NULL,\r\n" +
"\t[SAVE_TO_APU] [bit] NOT NULL,\r\n" +
"\t[DATA_STORE] [nvarchar](256) NULL,\r\n" +
"\t[LOGEACH] [bit] NOT NULL,\r\n" +
"\t[LOGEACH_AFTER] [int] NULL,\r\n" +
"\t[CHECK_OCCURRENCE] [bit] NOT NULL,\r\n" +
"\t[OCCURRENCE] [int] NULL,\r\n" +
"\t[RESET_AFTER] [int] NULL,\r\n" +
"\t[IGNORE_SAME_EVENT_LOOKBACK] [int] NULL,\r\n" +
"\t[URL] [nvarchar](256) NULL,\r\n" +
"\t[RUNBOOK] [ntext] NULL,\r\n" +
"\t[APPLICATION] [nvarchar](256) NULL,\r\n" +
"\t[STALLED] [bit] NULL,\r\n" +
"\t[INSTALLED] [bit] NULL,\r\n" +
"\t[NOT_INSTALLED] [bit] NULL,\r\n" +
"\t[RUNNING] [bit] NULL,\r\n" +
"\t[STOPPED] [bit] NULL,\r\n" +
"\t[PAUSED] [bit] NULL,\r\n" +
"\t[START_PENDING] [bit] NULL,\r\n" +
"\t[STOP_PENDING] [bit] NULL,\r\n" +
"\t[CONTINUE_PENDING] [bit] NULL,\r\n" +
"\t[PAUSE_PENDING] [bit] NULL,\r\n" +
"\t[SERVICE_METHOD] [int] NULL,\r\n" +
"\t[ACTION] [int] NULL,\r\n" +
"\t[FIRE_EVEN_CORRECTED] [bit] NULL,\r\n" +
"\t[SERVICE_FIRE_INDIVIDUAL] [bit] NULL,\r\n" +
"\t[SERVICE_FINA] [bit] NULL,\r\n" +
"\t[IGNORE_DISABLED] [bit] NULL,\r\n" +
"\t[RULE_OPTION] [int] NULL,\r\n" +
"\t[PERF_DATA_METHOD] [int] NULL,\r\n" +
"\t[PERF_OBJECT] [nvarchar](256) NULL,\r\n" +
"\t[PERF_COUNTER] [nvarchar](256) NULL,\r\n" +
"\t[PERF_INSTANCE_INCLUDE] [bit] NULL,\r\n" +
"\t[PERF_INSTANCE] [nvarchar](256) NULL,\r\n" +
"\t[INSTANCE_USE_REGEXP] [bit] NULL,\r\n" +
"\t[ALGORITHM] [int] NULL,\r\n" +
"\t[CALCULATION] [int] NULL,\r\n" +
"\t[DELTA_INTERVAL] [int] NULL,\r\n" +
"\t[SCALE] [int] NULL,\r\n" +
"\t[COMPARE] [int] NULL,\r\n" +
"\t[VALUE_1] [int] NULL,\r\n" +
"\t[VALUE_2] [int] NULL,\r\n" +
"\t[ACCEPTABLE_OPERATION] [int] NULL,\r\n" +
"\t[APPROACHING_LIMIT] [int] NULL,\r\n" +
"\t[AT_LIMIT] [int] NULL,\r\n" +
"\t[EXCEED_LIMIT] [int] NULL,\r\n" +
"\t[MAJOR_OVERLOAD] [int] NULL,\r\n" +
"\t[CONTINUE_CHECK] [int] NULL,\r\n" +
"\t[SUBRULE_LOGIC] [int] NULL,\r\n" +
"\t[PERF_DATA_FIRE_INDIVIDUAL] [bit] NULL,\r\n" +
"\t[PERF_DATA_FINA] [bit] NULL,\r\n" +
"\t[MATCH_INSTANCE] [bit] NULL,\r\n" +
"\t[SAVE_PRD_ONLY] [bit] NULL,\r\n" +
"\t[VOLUME_LABEL_CONDITION] [int] NULL,\r\n" +
"\t[VOLUME_LABEL_VALUE] [nvarchar](256) NULL,\r\n" +
"\t[VOLUME_LABEL_MATCH_CASE] [bit] NULL,\r\n" +
"\t[VOLUME_LABEL_MATCH_WHOLE_WORD] [bit] NULL,\r\n" +
"\t[PS_TIMEOUT] [int] NULL,\r\n" +
"\t[BROKEN_IF_PS_TIMEOUT] [bit] NULL,\r\n" +
"\t[PS_TITILE] [nvarchar](256) NULL,\r\n" +
"\t[HIDE_PS_SCRIPT] [bit] NULL,\r\n" +
"\t[PS_SCRIPT] [ntext] NULL,\r\n" +
"\t[PS_PRE_SCRIPT] [nvarchar](256) NULL,\r\n" +
"\t[DF_LOW] [int] NULL,\r\n" +
"\t[DF_MEDIUM] [int] NULL,\r\n" +
"\t[DF_CRITICAL] [int] NULL,\r\n" +
"\t[DF_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[DF_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[DF_SIZE_BY_FN_LOW] [int] NULL,\r\n" +
"\t[DF_SIZE_BY_FN_MEDIUM] [int] NULL,\r\n" +
"\t[DF_SIZE_BY_FN_CRITICAL] [int] NULL,\r\n" +
"\t[DF_SIZE_BY_FN_DATAFILENAME] [ntext] NULL,\r\n" +
"\t[DF_SIZE_BY_FN_EXCLUDESPECIFIED] [bit] NULL,\r\n" +
"\t[DF_SIZE_BY_FN_SKIPOFFLINETABLESPACES] [bit] NULL,\r\n" +
"\t[DF_SIZE_BY_FN_AGGREGATEBYTABLESPACE] [bit] NULL,\r\n" +
"\t[DF_SIZE_BY_FN_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[DF_SIZE_BY_FN_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[DF_SIZE_BY_TS_LOW] [int] NULL,\r\n" +
"\t[DF_SIZE_BY_TS_MEDIUM] [int] NULL,\r\n" +
"\t[DF_SIZE_BY_TS_CRITICAL] [int] NULL,\r\n" +
"\t[DF_SIZE_BY_TS_TABLESPACENAME] [ntext] NULL,\r\n" +
"\t[DF_SIZE_BY_TS_EXCLUDESPECIFIED] [bit] NULL,\r\n" +
"\t[DF_SIZE_BY_TS_SKIPOFFLINETABLESPACES] [bit] NULL,\r\n" +
"\t[DF_SIZE_BY_TS_AGGREGATEBYTABLESPACE] [bit] NULL,\r\n" +
"\t[DF_SIZE_BY_TS_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[DF_SIZE_BY_TS_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[TS_TMP_SIZE_BY_TS_LOW] [int] NULL,\r\n" +
"\t[TS_TMP_SIZE_BY_TS_MEDIUM] [int] NULL,\r\n" +
"\t[TS_TMP_SIZE_BY_TS_CRITICAL] [int] NULL,\r\n" +
"\t[TS_TMP_SIZE_BY_TS_TEMPTABLESPACENAME] [ntext] NULL,\r\n" +
"\t[TS_TMP_SIZE_BY_TS_EXCLUDESPECIFIED] [bit] NULL,\r\n" +
"\t[TS_TMP_SIZE_BY_TS_SKIPOFFLINETABLESPACES] [bit] NULL,\r\n" +
"\t[TS_TMP_SIZE_BY_TS_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[TS_TMP_SIZE_BY_TS_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[DF_FREE_MB_LOW] [int] NULL,\r\n" +
"\t[DF_FREE_MB_MEDIUM] [int] NULL,\r\n" +
"\t[DF_FREE_MB_CRITICAL] [int] NULL,\r\n" +
"\t[DF_FREE_MB_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[DF_FREE_MB_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[TS_TMP_FREE_PCT_BY_TS_LOW] [int] NULL,\r\n" +
"\t[TS_TMP_FREE_PCT_BY_TS_MEDIUM] [int] NULL,\r\n" +
"\t[TS_TMP_FREE_PCT_BY_TS_CRITICAL] [int] NULL,\r\n" +
"\t[TS_TMP_FREE_PCT_BY_TS_TEMPTABLESPACENAME] [ntext] NULL,\r\n" +
"\t[TS_TMP_FREE_PCT_BY_TS_EXCLUDESPECIFIED] [bit] NULL,\r\n" +
"\t[TS_TMP_FREE_PCT_BY_TS_SKIPOFFLINETABLESPACES] [bit] NULL,\r\n" +
"\t[TS_TMP_FREE_PCT_BY_TS_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[TS_TMP_FREE_PCT_BY_TS_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[TS_EXT_PCT_LOW] [int] NULL,\r\n" +
"\t[TS_EXT_PCT_MEDIUM] [int] NULL,\r\n" +
"\t[TS_EXT_PCT_CRITICAL] [int] NULL,\r\n" +
"\t[TS_EXT_PCT_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[TS_EXT_PCT_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[TS_TMP_LOW] [int] NULL,\r\n" +
"\t[TS_TMP_MEDIUM] [int] NULL,\r\n" +
"\t[TS_TMP_CRITICAL] [int] NULL,\r\n" +
"\t[TS_TMP_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[TS_TMP_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[TS_FREE_PCT_LOW] [int] NULL,\r\n" +
"\t[TS_FREE_PCT_MEDIUM] [int] NULL,\r\n" +
"\t[TS_FREE_PCT_CRITICAL] [int] NULL,\r\n" +
"\t[TS_FREE_PCT_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[TS_FREE_PCT_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[TS_UNDO_MB_LOW] [int] NULL,\r\n" +
"\t[TS_UNDO_MB_MEDIUM] [int] NULL,\r\n" +
"\t[TS_UNDO_MB_CRITICAL] [int] NULL,\r\n" +
"\t[TS_UNDO_MB_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[TS_UNDO_MB_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[TS_UNDO_MB_BY_TS_LOW] [int] NULL,\r\n" +
"\t[TS_UNDO_MB_BY_TS_MEDIUM] [int] NULL,\r\n" +
"\t[TS_UNDO_MB_BY_TS_CRITICAL] [int] NULL,\r\n" +
"\t[TS_UNDO_MB_BY_TS_UNDOTABLESPACENAME] [ntext] NULL,\r\n" +
"\t[TS_UNDO_MB_BY_TS_SKIPEXPIREDTABLESPACES] [bit] NULL,\r\n" +
"\t[TS_UNDO_MB_BY_TS_SKIPOFFLINETABLESPACES] [bit] NULL,\r\n" +
"\t[TS_UNDO_MB_BY_TS_EXCLUDESPECIFIED] [bit] NULL,\r\n" +
"\t[TS_UNDO_MB_BY_TS_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[TS_UNDO_MB_BY_TS_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[TS_UNDO_PCT_LOW] [int] NULL,\r\n" +
"\t[TS_UNDO_PCT_MEDIUM] [int] NULL,\r\n" +
"\t[TS_UNDO_PCT_CRITICAL] [int] NULL,\r\n" +
"\t[TS_UNDO_PCT_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[TS_UNDO_PCT_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[TS_UNDO_FREE_PCT_BY_TS_LOW] [int] NULL,\r\n" +
"\t[TS_UNDO_FREE_PCT_BY_TS_MEDIUM] [int] NULL,\r\n" +
"\t[TS_UNDO_FREE_PCT_BY_TS_CRITICAL] [int] NULL,\r\n" +
"\t[TS_UNDO_FREE_PCT_BY_TS_UNDOTABLESPACENAME] [ntext] NULL,\r\n" +
"\t[TS_UNDO_FREE_PCT_BY_TS_SKIPEXPIREDTABLESPACES] [bit] NULL,\r\n" +
"\t[TS_UNDO_FREE_PCT_BY_TS_SKIPOFFLINETABLESPACES] [bit] NULL,\r\n" +
"\t[TS_UNDO_FREE_PCT_BY_TS_EXCLUDESPECIFIED] [bit] NULL,\r\n" +
"\t[TS_UNDO_FREE_PCT_BY_TS_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[TS_UNDO_FREE_PCT_BY_TS_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[TS_OFFLINE_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[TS_OFFLINE_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[TBL_LOG_MB_LOW] [int] NULL,\r\n" +
"\t[TBL_LOG_MB_MEDIUM] [int] NULL,\r\n" +
"\t[TBL_LOG_MB_CRITICAL] [int] NULL,\r\n" +
"\t[TBL_LOG_MB_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[TBL_LOG_MB_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[TBL_PARTITION_SPACE_LOW] [int] NULL,\r\n" +
"\t[TBL_PARTITION_SPACE_MEDIUM] [int] NULL,\r\n" +
"\t[TBL_PARTITION_SPACE_CRITICAL] [int] NULL,\r\n" +
"\t[TBL_PARTITION_SPACE_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[TBL_PARTITION_SPACE_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[QRY_STATEMENTTOEXECUTE] [ntext] NULL,\r\n" +
"\t[QRY_SQLTIMEOUT] [int] NULL,\r\n" +
"\t[QRY_CHECKOPTION] [nvarchar](256) NULL,\r\n" +
"\t[QRY_COMPARISONCOLUMN] [int] NULL,\r\n" +
"\t[QRY_EXECUTEOPTION] [int] NULL,\r\n" +
"\t[QRY_PERFCOLUMN] [int] NULL,\r\n" +
"\t[QRY_RULECONDITION] [ntext] NULL,\r\n" +
"\t[QRY_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[QRY_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[QRY_INCLUDECOMPLETEQUERYRESULT] [bit] NULL,\r\n" +
"\t[QRY_SAVEFIRSTROW] [bit] NULL,\r\n" +
"\t[QRY_SAVEPERFDATA] [bit] NULL,\r\n" +
"\t[QRY_SHOWQUERYINRESULT] [bit] NULL,\r\n" +
"\t[QRY_SHOWRESULTINTABULARFORMAT] [bit] NULL,\r\n" +
"\t[QRY_ATTACHCSV] [bit] NULL,\r\n" +
"\t[QRY_ATTACHFILENAME] [nvarchar](256) NULL,\r\n" +
"\t[QRY_ATTACHLIMITMB] [int] NULL,\r\n" +
"\t[QRY_TESTSENDATTACHFILE] [nvarchar](256) NULL,\r\n" +
"\t[QRY_OBJECT] [nvarchar](256) NULL,\r\n" +
"\t[QRY_COUNTER] [nvarchar](256) NULL,\r\n" +
"\t[QRY_INSTANCE] [nvarchar](256) NULL,\r\n" +
"\t[PARSE_CPU_LOW] [int] NULL,\r\n" +
"\t[PARSE_CPU_MEDIUM] [int] NULL,\r\n" +
"\t[PARSE_CPU_CRITICAL] [int] NULL,\r\n" +
"\t[PARSE_CPU_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[PARSE_CPU_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[EXCESSIVE_CPU_LOW] [int] NULL,\r\n" +
"\t[EXCESSIVE_CPU_MEDIUM] [int] NULL,\r\n" +
"\t[EXCESSIVE_CPU_CRITICAL] [int] NULL,\r\n" +
"\t[EXCESSIVE_CPU_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[EXCESSIVE_CPU_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[RECURSIVE_CPU_LOW] [int] NULL,\r\n" +
"\t[RECURSIVE_CPU_MEDIUM] [int] NULL,\r\n" +
"\t[RECURSIVE_CPU_CRITICAL] [int] NULL,\r\n" +
"\t[RECURSIVE_CPU_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[RECURSIVE_CPU_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[MEMORY_MB_LOW] [int] NULL,\r\n" +
"\t[MEMORY_MB_MEDIUM] [int] NULL,\r\n" +
"\t[MEMORY_MB_CRITICAL] [int] NULL,\r\n" +
"\t[MEMORY_MB_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[MEMORY_MB_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[BUF_NOWAIT_LOW] [int] NULL,\r\n" +
"\t[BUF_NOWAIT_MEDIUM] [int] NULL,\r\n" +
"\t[BUF_NOWAIT_CRITICAL] [int] NULL,\r\n" +
"\t[BUF_NOWAIT_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[BUF_NOWAIT_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[REDO_NOWAIT_LOW] [int] NULL,\r\n" +
"\t[REDO_NOWAIT_MEDIUM] [int] NULL,\r\n" +
"\t[REDO_NOWAIT_CRITICAL] [int] NULL,\r\n" +
"\t[REDO_NOWAIT_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[REDO_NOWAIT_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[SPR_PCT_LOW] [int] NULL,\r\n" +
"\t[SPR_PCT_MEDIUM] [int] NULL,\r\n" +
"\t[SPR_PCT_CRITICAL] [int] NULL,\r\n" +
"\t[SPR_PCT_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[SPR_PCT_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[PHYSICAL_READS_LOW] [int] NULL,\r\n" +
"\t[PHYSICAL_READS_MEDIUM] [int] NULL,\r\n" +
"\t[PHYSICAL_READS_CRITICAL] [int] NULL,\r\n" +
"\t[PHYSICAL_READS_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[PHYSICAL_READS_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[BSY_SVR_LOW] [int] NULL,\r\n" +
"\t[BSY_SVR_MEDIUM] [int] NULL,\r\n" +
"\t[BSY_SVR_CRITICAL] [int] NULL,\r\n" +
"\t[BSY_SVR_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[BSY_SVR_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[AVAILABLE_PROCESS_LOW] [int] NULL,\r\n" +
"\t[AVAILABLE_PROCESS_MEDIUM] [int] NULL,\r\n" +
"\t[AVAILABLE_PROCESS_CRITICAL] [int] NULL,\r\n" +
"\t[AVAILABLE_PROCESS_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[AVAILABLE_PROCESS_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[EET_LOW] [int] NULL,\r\n" +
"\t[EET_MEDIUM] [int] NULL,\r\n" +
"\t[EET_CRITICAL] [int] NULL,\r\n" +
"\t[EET_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[EET_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[EQPT_LOW] [int] NULL,\r\n" +
"\t[EQPT_MEDIUM] [int] NULL,\r\n" +
"\t[EQPT_CRITICAL] [int] NULL,\r\n" +
"\t[EQPT_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[EQPT_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[BCU_LOW] [int] NULL,\r\n" +
"\t[BCU_MEDIUM] [int] NULL,\r\n" +
"\t[BCU_CRITICAL] [int] NULL,\r\n" +
"\t[BCU_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[BCU_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[LCU_LOW] [int] NULL,\r\n" +
"\t[LCU_MEDIUM] [int] NULL,\r\n" +
"\t[LCU_CRITICAL] [int] NULL,\r\n" +
"\t[LCU_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[LCU_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[DCU_LOW] [int] NULL,\r\n" +
"\t[DCU_MEDIUM] [int] NULL,\r\n" +
"\t[DCU_CRITICAL] [int] NULL,\r\n" +
"\t[DCU_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[DCU_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[LSU_LOW] [int] NULL,\r\n" +
"\t[LSU_MEDIUM] [int] NULL,\r\n" +
"\t[LSU_CRITICAL] [int] NULL,\r\n" +
"\t[LSU_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[LSU_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[SC_LOW] [int] NULL,\r\n" +
"\t[SC_MEDIUM] [int] NULL,\r\n" +
"\t[SC_CRITICAL] [int] NULL,\r\n" +
"\t[SC_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[SC_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[SGA_DBB_LOW] [int] NULL,\r\n" +
"\t[SGA_DBB_MEDIUM] [int] NULL,\r\n" +
"\t[SGA_DBB_CRITICAL] [int] NULL,\r\n" +
"\t[SGA_DBB_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[SGA_DBB_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[SGA_RB_LOW] [int] NULL,\r\n" +
"\t[SGA_RB_MEDIUM] [int] NULL,\r\n" +
"\t[SGA_RB_CRITICAL] [int] NULL,\r\n" +
"\t[SGA_RB_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[SGA_RB_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[SGAV_LOW] [int] NULL,\r\n" +
"\t[SGAV_MEDIUM] [int] NULL,\r\n" +
"\t[SGAV_CRITICAL] [int] NULL,\r\n" +
"\t[SGAV_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[SGAV_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[PARALLEL_DGRADE_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[PARALLEL_DGRADE_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[BAD_FILE_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[BAD_FILE_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[DB_MODE_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[DB_MODE_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[TRIGGER_STATUS_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[TRIGGER_STATUS_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[OBJ_NAME_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[OBJ_NAME_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[BAK_CRASHED_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[BAK_CRASHED_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[OWNER_COUNT_LOW] [int] NULL,\r\n" +
"\t[OWNER_COUNT_MEDIUM] [int] NULL,\r\n" +
"\t[OWNER_COUNT_CRITICAL] [int] NULL,\r\n" +
"\t[OWNER_COUNT_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[OWNER_COUNT_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[BACKUP_LOW] [int] NULL,\r\n" +
"\t[BACKUP_MEDIUM] [int] NULL,\r\n" +
"\t[BACKUP_CRITICAL] [int] NULL,\r\n" +
"\t[BACKUP_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[BACKUP_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[TAB_COUNT_LOW] [int] NULL,\r\n" +
"\t[TAB_COUNT_MEDIUM] [int] NULL,\r\n" +
"\t[TAB_COUNT_CRITICAL] [int] NULL,\r\n" +
"\t[TAB_COUNT_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[TAB_COUNT_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[PROCESS_COUNT_LOW] [int] NULL,\r\n" +
"\t[PROCESS_COUNT_MEDIUM] [int] NULL,\r\n" +
"\t[PROCESS_COUNT_CRITICAL] [int] NULL,\r\n" +
"\t[PROCESS_COUNT_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[PROCESS_COUNT_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[OFFLINE_DATAFILE_NAME] [nvarchar](256) NULL,\r\n" +
"\t[OFFLINE_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[OFFLINE_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[STDR_LOW] [int] NULL,\r\n" +
"\t[STDR_MEDIUM] [int] NULL,\r\n" +
"\t[STDR_CRITICAL] [int] NULL,\r\n" +
"\t[STDR_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[STDR_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[CFC_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[CFC_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[ACTIVITY_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[ACTIVITY_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[BLOCKED_SESSION_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[BLOCKED_SESSION_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[LBS_LOW] [int] NULL,\r\n" +
"\t[LBS_MEDIUM] [int] NULL,\r\n" +
"\t[LBS_CRITICAL] [int] NULL,\r\n" +
"\t[LBS_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[LBS_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[SEQ_LOW] [int] NULL,\r\n" +
"\t[SEQ_MEDIUM] [int] NULL,\r\n" +
"\t[SEQ_CRITICAL] [int] NULL,\r\n" +
"\t[SEQ_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[SEQ_BREAKRULEWHENANYERROROCCURED] [bit] NULL,\r\n" +
"\t[LOGON_ORACLE_BREAKRULEWHENORACLENOTAVAILABLE] [bit] NULL,\r\n" +
"\t[LOGON_ORACLE_BREAKRULEWHENANYERROROCCURED] [bit] NULL\r\n" +
")\r\n");
                // This has to run after the CREATE TABLE because it names that table. It makes
                // NAME unique across all rules: inserting a rule, or renaming one, to a name
                // already present fails, with equality judged by the column's collation. SQL
                // Server scopes index names per table, so IX_NAME need not be unique across the
                // database. NAME is nvarchar(256), so its key is at most 512 bytes (256 characters
                // at 2 bytes each), which stays under the 900-byte index key limit.
                scripts.Add("\r\n" +
"CREATE UNIQUE INDEX [IX_NAME] ON [VALNEVO_OMEGA_ORACLE_RULE] ([NAME] ASC)\r\n");
            }
            // The array keeps the order in which scripts were added: the table first, then the
            // index. Reversing them would make the index statement refer to a table that does not
            // exist yet.
            return scripts.ToArray();
        }
    }
}
