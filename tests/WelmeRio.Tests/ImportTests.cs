/*
 * Runs the import program against a fresh ImportSite in each test, then checks the per-component
 * counts of LOGS/summary.txt, the rows left in the site's SQLite databases and the lines the run
 * added to IMPORTANT.txt. The first Import in a site builds the .BKU file from Backup/<folder>.
 * Later Imports in the same site find that file and reuse it, so a repeated run imports the same
 * backup over what the first run wrote. Between runs, some tests edit rows through
 * ImportSite.Query to show what /overwrite, /objects, /suffix, /simulate or the /cmdbx modes do
 * with data that already exists.
 */
using System.Linq;
using PelvatraCommon;
using PelvatraOmegaCore;
using Xunit;

namespace WelmeRio.Tests
{
    /// <summary>
    /// The full import of a backup into a site's fresh SQLite databases, and its switches. The
    /// backup SITE (a Guardian one) holds two objects of every kind, with a few harmless mistakes.
    /// </summary>
    public class ImportTests
    {
        /// <summary>
        /// Used as the file name under the site's folder, so every Import after the first in one
        /// site reuses the same archive rather than zipping Backup/SITE again.
        /// </summary>
        private const string Site = "GUARDIAN_SITE.BKU";

        // What a full import of SITE writes, by table.
        private static readonly string[] OmegaRows =
        {
            "VALNEVO_OMEGA_BASELINE_RULE 17", "VALNEVO_OMEGA_BASELINE_RULE_DOWN_CASCADE_LOGIC 2", "VALNEVO_OMEGA_BASELINE_RULE_DOWN_SCRIPT 4",
            "VALNEVO_OMEGA_BASELINE_RULE_ONE_COUNTER 2", "VALNEVO_OMEGA_BASELINE_RULE_ONE_PROC 2", "VALNEVO_OMEGA_BASELINE_RULE_ONE_SERVICE 2",
            "VALNEVO_OMEGA_BASELINE_RULE_PS_PARAM 2", "VALNEVO_OMEGA_COMMON_SETTING 1", "VALNEVO_OMEGA_COMPLIANCE_RULE 1",
            "VALNEVO_OMEGA_CONTACT 2", "VALNEVO_OMEGA_GSO 3", "VALNEVO_OMEGA_LOCATION 2", "VALNEVO_OMEGA_RELATOR 2",
            "VALNEVO_OMEGA_RELATOR_ALERT 2", "VALNEVO_OMEGA_RELATOR_ESCALATION 3", "VALNEVO_OMEGA_RELATOR_MGROUP 3",
            "VALNEVO_OMEGA_RELATOR_RESOLUTE_NOTIFICATION 1", "VALNEVO_OMEGA_RELATOR_RULE 8", "VALNEVO_OMEGA_RELATOR_SCHEDULE 6",
            "VALNEVO_OMEGA_RELATOR_SCHEDULE_EXCLUDE 1", "VALNEVO_OMEGA_SECURITY 3",
        };

        /// <summary>
        /// Counts returns only non-empty tables, sorted by name, and Assert.Equal compares arrays
        /// in order. Entries here must therefore stay in name order, and a table that ends up empty
        /// must be left out.
        /// </summary>
        private static readonly string[] SharedRows =
        {
            "VALNEVO_AAM_ALERT 38", "VALNEVO_AAM_MACRO_ALERT 2", "VALNEVO_AAM_MACRO_ALERT_ITEM 3", "VALNEVO_AAM_MACRO_EMAIL 4",
            "VALNEVO_AAM_MACRO_EMAIL_ITEM 29", "VALNEVO_AAM_MACRO_EVENT_ID 2", "VALNEVO_AAM_MACRO_PROGRAM 2", "VALNEVO_AAM_MACRO_PROGRAM_ITEM 3",
            "VALNEVO_AAM_MACRO_SERVICE 2", "VALNEVO_AAM_MACRO_SERVICE_ITEM 3", "VALNEVO_AAM_MACRO_SMS 2", "VALNEVO_AAM_MACRO_SMS_ITEM 3",
            "VALNEVO_AAM_MACRO_USER 2", "VALNEVO_CALENDAR 5", "VALNEVO_CMDBX_ENTITY 4", "VALNEVO_CMDBX_ENTITY_APPLICATION 2",
            "VALNEVO_CMDBX_ENTITY_LICENSED_PRODUCT 4", "VALNEVO_CMDBX_ENTITY_ROLE 2", "VALNEVO_CREDENTIAL 2", "VALNEVO_HOLIDAY 2",
            "VALNEVO_MONITORING_GROUP 2", "VALNEVO_NETWORK_GROUP 2", "VALNEVO_NETWORK_GROUP_PREFERRED_ENGINE 3",
        };

        /// <summary>
        /// Each row comes back as "NAME|DESCRIPTION", and a missing description reads as an empty
        /// string after the bar.
        /// </summary>
        private const string Relators = "SELECT NAME, DESCRIPTION FROM VALNEVO_OMEGA_RELATOR ORDER BY NAME";

        /// <summary>
        /// One site is used throughout, so each import runs over the rows left by the one before
        /// it, including rows the test edits in between.
        /// </summary>
        [Fact]
        public void AFullImportWritesEveryObjectAndASecondRunSkipsRelatorsAndRulesUnlessOverwrite()
        {
            using (var site = new ImportSite())
            {
                // The first call zips Backup/SITE into GUARDIAN_SITE.BKU and runs with /bku=<that
                // path> and no switches; 0 is the expected exit code.
                Assert.Equal(0, site.Import("SITE", Site));
                // The summary maps each component to "added/updated/skipped/failed/excluded".
                // Summary builds it with ToDictionary, so a component named twice in summary.txt
                // would throw here.
                var summary = site.Summary();
                // The number of component lines that summary.txt holds for this backup.
                Assert.Equal(36, summary.Count);
                // Four nodes added, none updated, one skipped and one excluded, for the reasons
                // given at the end of the line.
                Assert.Equal("4/0/1/0/1", summary["CMDB-X"]);       // OLD01's type is not supported, LAB01 has no licence
                Assert.Equal("18/0/1/0/0", summary["RULE"]);        // ESX_HOST is not supported
                Assert.Equal("2/0/0/0/1", summary["Relator"]);      // REL_LAB is in test mode
                // Every component not checked above has two objects added and nothing else,
                // matching the backup's two objects of each kind.
                Assert.All(summary.Where(s => s.Key != "CMDB-X" && s.Key != "RULE" && s.Key != "Relator"), s => Assert.Equal("2/0/0/0/0", s.Value));
                Assert.Equal(OmegaRows, site.Counts("omega.db"));
                Assert.Equal(SharedRows, site.Counts("shared.db"));
                // Rows read "relator|rule|prerequisite", ordered by relator and then rule; only
                // NDE_CASCADE is a prerequisite.
                Assert.Equal(new[] { "REL_DB|PROC_WEB|False", "REL_DB|PS_SPOOLER|False", "REL_DB|SVC_CORE|False", "REL_WEB|GEV_DISK|False", "REL_WEB|NDE_CASCADE|True", "REL_WEB|NDE_SMTP|False", "REL_WEB|PRF_CPU|False", "REL_WEB|SLA_WEB|False" },
                    site.Query("omega.db", "SELECT r.NAME, c.RULE, c.PREREQUISITE FROM VALNEVO_OMEGA_RELATOR r JOIN VALNEVO_OMEGA_RELATOR_RULE c ON c.MOTHER_UUID = r.UUID ORDER BY 1, 2"));

                // Harmless mistakes are reported and the run goes on.
                string[] reported =
                {
                    "WARN  WelmeRio.Program - *** IGNORED *** ADHOC maintenance schedule (WIN01). Use Node Suspension in Event Console instead",
                    "WARN  WelmeRio.Program - *** SKIPPED *** Invalid format found in maintenance schedule (WIN02)",
                    "ERROR WelmeRio.Program - *** Bad date format: 13/40/2024",
                    "WARN  WelmeRio.Program - *** IGNORED Rule 'NO_SUCH_RULE' in Relator 'REL_WEB'. Reason: Rule is not defined",
                    "WARN  WelmeRio.Program - *** IGNORED Schedule 'HOURLY, 1' in Relator 'REL_DB'. Reason: Bad format",
                };
                // Important holds only the lines this run appended to IMPORTANT.txt. Matching on
                // the end of each line ignores whatever the log writes before the level.
                Assert.All(reported, r => Assert.Contains(site.Important, l => l.EndsWith(r)));
                // The other rows of each go in: WIN02's valid window, the two other holidays,
                // REL_WEB's other rules and REL_DB's other schedules.
                Assert.Equal(new[] { "WIN02|23:00:00|" }, site.Query("shared.db", "SELECT NAME, MAINTENACE_START, MAINTENACE_START_1 FROM VALNEVO_CMDBX_ENTITY WHERE NAME = @p0", "WIN02"));
                // Only two holidays appear, sorted by name.
                Assert.Equal(new[] { "HOL_ANY_01_01", "HOL_ANY_12_25" }, site.Query("shared.db", "SELECT NAME FROM VALNEVO_HOLIDAY ORDER BY NAME"));
                // {0} is filled with a child table that is joined to VALNEVO_OMEGA_RELATOR on
                // MOTHER_UUID, and @p0 is bound to the relator's name.
                const string children = "SELECT COUNT(*) FROM VALNEVO_OMEGA_RELATOR r JOIN {0} c ON c.MOTHER_UUID = r.UUID WHERE r.NAME = @p0";
                // REL_WEB ends up with five rules once the undefined NO_SUCH_RULE is dropped.
                Assert.Equal(new[] { "5" }, site.Query("omega.db", string.Format(children, "VALNEVO_OMEGA_RELATOR_RULE"), "REL_WEB"));
                // CMD_CHECK passes on exit codes up to 1: codes from 2 up are excluded.
                Assert.Equal(new[] { "2-9999|True" }, site.Query("omega.db", "SELECT EXITCODE, EXCLUDE FROM VALNEVO_OMEGA_BASELINE_RULE WHERE NAME = @p0", "CMD_CHECK"));
                // REL_DB keeps two schedules after the badly formatted 'HOURLY, 1' is dropped.
                Assert.Equal(new[] { "2" }, site.Query("omega.db", string.Format(children, "VALNEVO_OMEGA_RELATOR_SCHEDULE"), "REL_DB"));
                // EMAIL_ALL's overlong To and Cc lists go to two recipient macros.
                Assert.Equal(new[] { "&RM_ALL|&RM_ALL_CC" }, site.Query("shared.db", "SELECT EMAIL_TO, EMAIL_CC FROM VALNEVO_AAM_ALERT WHERE NAME = @p0", "EMAIL_ALL"));

                // Existing relators and rules are kept; the other kinds are updated (only the
                // objects that named relators imply are kept without /overwrite).
                const string relatorRules = "SELECT COUNT(*) FROM VALNEVO_OMEGA_RELATOR_RULE";
                // Query passes the DELETE through ExecuteReader, which returns no rows, so the
                // result is ignored. Emptying the relator rules shows whether the next run writes
                // them again.
                site.Query("omega.db", "DELETE FROM VALNEVO_OMEGA_RELATOR_RULE");
                // The archive already exists in the site's folder, so this run reuses it without
                // /overwrite.
                Assert.Equal(0, site.Import("SITE", Site));
                summary = site.Summary();
                // Both imported relators are skipped as existing, and REL_LAB is still excluded.
                Assert.Equal("0/0/2/0/1", summary["Relator"]);
                // The 18 rules added before plus the unsupported ESX_HOST make 19 skipped.
                Assert.Equal("0/0/19/0/0", summary["RULE"]);
                // Email alerts are updated rather than skipped, unlike relators and rules.
                Assert.Equal("0/2/0/0/0", summary["Email Alert"]);
                // The skipped relators do not bring their rules back, so the table stays empty.
                Assert.Equal(new[] { "0" }, site.Query("omega.db", relatorRules));

                // A folder's group changed since is set back; REL_WEB's daily schedule of every
                // 0 days reuses CAL_DAILY_EVERY_DAY.
                site.Query("omega.db", "UPDATE VALNEVO_OMEGA_SECURITY SET GSO = @p0 WHERE FOLDER_PATH = @p1", "GSO_OPS", "Production");
                // Before this run, the Production folder's group was changed to GSO_OPS.
                Assert.Equal(0, site.Import("SITE", Site, "/overwrite"));
                // With /overwrite, the backup's group replaces the edit.
                Assert.Equal(new[] { "GSO_DBA" }, site.Query("omega.db", "SELECT GSO FROM VALNEVO_OMEGA_SECURITY WHERE FOLDER_PATH = @p0", "Production"));
                // No warning or error names the reused calendar.
                Assert.DoesNotContain(site.Important, l => l.Contains("CAL_DAILY_EVERY_DAY"));
                summary = site.Summary();
                Assert.Equal("0/2/0/0/1", summary["Relator"]);
                // The 18 rules are now updated, and ESX_HOST is still skipped as unsupported.
                Assert.Equal("0/18/1/0/0", summary["RULE"]);
                // Row counts match the first run again: the deleted relator rules are written back
                // under /overwrite.
                Assert.Equal(OmegaRows, site.Counts("omega.db"));
                Assert.Equal(SharedRows, site.Counts("shared.db"));
            }
        }

        /// <summary>
        /// A fresh site is imported from the SENTINEL backup folder.
        /// </summary>
        [Fact]
        public void ASentinelImportWritesTargetSitesWebSessionRulesAndTests()
        {
            using (var site = new ImportSite())
            {
                Assert.Equal(0, site.Import("SENTINEL", "SENTINEL_SITE.BKU"));
                var summary = site.Summary();
                // Two sites are added, and SITE_OLD is excluded.
                Assert.Equal("2/0/0/0/1", summary["CMDB-X"]);       // SITE_OLD has no licence
                Assert.Equal("2/0/0/0/0", summary["RULE"]);
                Assert.Equal("2/0/0/0/0", summary["Relator"]);
                // Rows read "NAME|INTERNAL_NAME|LOGON" for the rows whose DISCRIMINATOR is
                // InternetObjectTable; SITE_BLOG has no logon, so its last field is empty.
                Assert.Equal(new[] { "SITE_BLOG|https://blog.example|", "SITE_SHOP|https://shop.example|tester" },
                    site.Query("shared.db", "SELECT NAME, INTERNAL_NAME, LOGON FROM VALNEVO_CMDBX_ENTITY WHERE DISCRIMINATOR = @p0 ORDER BY NAME", "InternetObjectTable"));
                Assert.Equal(new[] { "RTP_CART", "RTP_LOGIN" }, site.Query("omega.db", "SELECT NAME FROM VALNEVO_OMEGA_WEBDEFENDER_RULE ORDER BY NAME"));
                // Both relators are imported with TESTMODE set.
                Assert.Equal(new[] { "REL_TEST_BLOG|True", "REL_TEST_SHOP|True" }, site.Query("omega.db", "SELECT NAME, TESTMODE FROM VALNEVO_OMEGA_RELATOR ORDER BY NAME"));
                // REL_TEST_SHOP uses both web session rules, and REL_TEST_BLOG uses only
                // RTP_LOGIN.
                Assert.Equal(new[] { "REL_TEST_BLOG|RTP_LOGIN", "REL_TEST_SHOP|RTP_CART", "REL_TEST_SHOP|RTP_LOGIN" },
                    site.Query("omega.db", "SELECT r.NAME, c.RULE FROM VALNEVO_OMEGA_RELATOR r JOIN VALNEVO_OMEGA_RELATOR_RULE c ON c.MOTHER_UUID = r.UUID ORDER BY 1, 2"));

                // Again, overwriting, where SITE_BLOG is now a Windows server's name: that node is
                // left as it is, and the other site is updated.
                site.Query("shared.db", "UPDATE VALNEVO_CMDBX_ENTITY SET DISCRIMINATOR = @p0 WHERE NAME = @p1", "WindowServerTable", "SITE_BLOG");
                // Before this run, SITE_BLOG's discriminator was changed to a Windows server's.
                Assert.Equal(0, site.Import("SENTINEL", "SENTINEL_SITE.BKU", "/overwrite"));
                // One site updated (SITE_SHOP), one skipped (SITE_BLOG) and one still excluded
                // (SITE_OLD).
                Assert.Equal("0/1/1/0/1", site.Summary()["CMDB-X"]);
            }
        }

        [Fact]
        public void AVMwareNodeGetsAVCenterCredentialWhosePasswordDecrypts()
        {
            using (var site = new ImportSite())
            {
                // The VMWARE backup is imported with /cmdbx.
                Assert.Equal(0, site.Import("VMWARE", "VMWARE_SITE.BKU", "/cmdbx"));
                // Single throws unless exactly one VMware credential row exists. The row is split
                // on '|' into name, vCenter, logon and stored password.
                string[] credential = site.Query("shared.db", "SELECT NAME, VM_VCENTER, VM_LOGON, VM_PASSWORD FROM VALNEVO_CREDENTIAL WHERE DISCRIMINATOR = @p0", "OmegaCredentialVMwareTable").Single().Split('|');
                // Only the first three fields are compared directly; the password is checked
                // below.
                Assert.Equal(new[] { "&CRED_VIM_VC01~LAB", "vc01.lab", "admin" }, credential.Take(3));
                string password = string.Empty;
                // The expected password is the backup's encoded value, decoded through
                // CoreHelper.DecodePassword.
                CoreHelper.DecodePassword("ENC:4jYFa8EefLQ+crw=", ref password);
                // The stored password, decrypted with Utilities.EncryptOrDecryptPassword given the
                // logon "admin" and false, must equal that decoded value.
                Assert.Equal(password, Utilities.EncryptOrDecryptPassword("admin", credential[3], false));
            }
        }

        [Fact]
        public void ASimulationWritesNoObject()
        {
            using (var site = new ImportSite())
            {
                // /simulate is the only switch on this run.
                Assert.Equal(0, site.Import("SITE", Site, "/simulate"));
                // The summary still counts the objects as added.
                Assert.Equal("2/0/0/0/0", site.Summary()["Email Alert"]);
                Assert.Equal("2/0/0/0/1", site.Summary()["Relator"]);
                // No table of any of the three databases holds a row after the simulation.
                Assert.Empty(site.Counts("omega.db"));
                Assert.Empty(site.Counts("shared.db"));
                Assert.Empty(site.Counts("siem.db"));
            }
        }

        [Fact]
        public void NamedObjectsBringWhatTheirRelatorUses()
        {
            using (var site = new ImportSite())
            {
                // /objects=REL_WEB names a single relator.
                Assert.Equal(0, site.Import("SITE", Site, "/objects=REL_WEB"));
                // REL_WEB is the only relator written.
                Assert.Equal(new[] { "REL_WEB|web checks" }, site.Query("omega.db", Relators));
                // Its rules (NDE_CASCADE as prerequisite; GEV_DISK through the plug-in), groups,
                // alerts, escalations and notification, and nothing else.
                Assert.Equal(new[] { "NDE_CASCADE", "NDE_SMTP", "PRF_CPU", "SLA_WEB" }, site.Query("omega.db", "SELECT NAME FROM VALNEVO_OMEGA_BASELINE_RULE ORDER BY NAME"));
                // GEV_DISK is stored as a compliance rule rather than a baseline rule.
                Assert.Equal(new[] { "GEV_DISK" }, site.Query("omega.db", "SELECT NAME FROM VALNEVO_OMEGA_COMPLIANCE_RULE"));
                Assert.Equal(new[] { "MG_SQL", "MG_WEB" }, site.Query("shared.db", "SELECT NAME FROM VALNEVO_MONITORING_GROUP ORDER BY NAME"));
                Assert.Equal(new[] { "EMAIL_OPS", "SMS_ONCALL", "SNMP_NMS" }, site.Query("shared.db", "SELECT NAME FROM VALNEVO_AAM_ALERT ORDER BY NAME"));
                Assert.Equal(new[] { "&EM_OPS" }, site.Query("shared.db", "SELECT NAME FROM VALNEVO_AAM_MACRO_EMAIL"));
                // Nodes are not implied by a relator, so none are written.
                Assert.Empty(site.Query("shared.db", "SELECT NAME FROM VALNEVO_CMDBX_ENTITY"));
                // No locations are written either.
                Assert.Empty(site.Query("omega.db", "SELECT NAME FROM VALNEVO_OMEGA_LOCATION"));
                // One relator added; the two that were not named are counted as excluded.
                Assert.Equal("1/0/0/0/2", site.Summary()["Relator"]);

                // Again: the relator and all that it implies exist, and are kept.
                Assert.Equal(0, site.Import("SITE", Site, "/objects=REL_WEB"));
                // No component adds or updates anything on the second run; each value starts with
                // zero added and zero updated.
                Assert.All(site.Summary().Values, v => Assert.StartsWith("0/0/", v));
                // Five rules skipped as existing (four baseline plus GEV_DISK) and 14 excluded,
                // which gives the same 19 rules as a full run.
                Assert.Equal("0/0/5/0/14", site.Summary()["RULE"]);
                // One email alert is implied and skipped; the other is excluded.
                Assert.Equal("0/0/1/0/1", site.Summary()["Email Alert"]);
            }
        }

        [Fact]
        public void ASuffixRenamesWhatItImports()
        {
            using (var site = new ImportSite())
            {
                // /suffix=x appends "_x" to the names of what is imported.
                Assert.Equal(0, site.Import("SITE", Site, "/suffix=x"));
                // Both relators carry the suffix, and REL_DB_x has an empty description.
                Assert.Equal(new[] { "REL_DB_x|", "REL_WEB_x|web checks" }, site.Query("omega.db", Relators));
                // The rule names inside each relator are renamed too, so the references still
                // match.
                Assert.Equal(new[] { "REL_DB_x|PROC_WEB_x", "REL_DB_x|PS_SPOOLER_x", "REL_DB_x|SVC_CORE_x", "REL_WEB_x|NDE_CASCADE_x", "REL_WEB_x|NDE_SMTP_x", "REL_WEB_x|PRF_CPU_x", "REL_WEB_x|SLA_WEB_x" },
                    site.Query("omega.db", "SELECT r.NAME, c.RULE FROM VALNEVO_OMEGA_RELATOR r JOIN VALNEVO_OMEGA_RELATOR_RULE c ON c.MOTHER_UUID = r.UUID ORDER BY 1, 2"));
                // substr(NAME, -2) takes the last two characters, so any baseline rule not ending
                // in "_x" would be returned; an empty result means all are renamed.
                Assert.Empty(site.Query("omega.db", "SELECT NAME FROM VALNEVO_OMEGA_BASELINE_RULE WHERE substr(NAME, -2) <> @p0", "_x"));
                // The same check is applied to the alerts.
                Assert.Empty(site.Query("shared.db", "SELECT NAME FROM VALNEVO_AAM_ALERT WHERE substr(NAME, -2) <> @p0", "_x"));
                Assert.Equal(new[] { "MG_SQL_x", "MG_WEB_x" }, site.Query("shared.db", "SELECT NAME FROM VALNEVO_MONITORING_GROUP ORDER BY NAME"));
                // User macros keep their $...$ form with the suffix added after it.
                Assert.Equal(new[] { "$ONCALL$_x", "$SITE$_x" }, site.Query("shared.db", "SELECT NAME FROM VALNEVO_AAM_MACRO_USER ORDER BY NAME"));
                // Node names are left without the suffix.
                Assert.Equal(new[] { "ROUTER01", "UNIX01", "WIN01", "WIN02" }, site.Query("shared.db", "SELECT NAME FROM VALNEVO_CMDBX_ENTITY ORDER BY NAME"));
            }
            // A second, fresh site is used for the COMPLIANCE backup.
            using (var site = new ImportSite())
            {
                // The rules that a plug-in hands back (WMI_*) too.
                Assert.Equal(0, site.Import("COMPLIANCE", "COMPLIANCE_SITE.BKU", "/suffix=x"));
                // Four rules added: the plug-in's two compliance rules and the two PS rules it
                // hands back.
                Assert.Equal("4/0/0/0/0", site.Summary()["RULE"]);
                // The rules handed back by the plug-in are renamed within the relators as well.
                Assert.Equal(new[] { "REL_AUDIT_x|WCP_LOGON_x", "REL_AUDIT_x|WMI_USERS_x", "REL_WMI_x|WCP_AUDIT_x", "REL_WMI_x|WMI_GROUPS_x" },
                    site.Query("omega.db", "SELECT r.NAME, c.RULE FROM VALNEVO_OMEGA_RELATOR r JOIN VALNEVO_OMEGA_RELATOR_RULE c ON c.MOTHER_UUID = r.UUID ORDER BY 1, 2"));
            }
        }

        [Fact]
        public void CmdbxModesTouchTheNodesAlone()
        {
            using (var site = new ImportSite())
            {
                // The query lists each node with its description and maintenance start;
                // MAINTENACE_START is spelled as the column is named.
                const string nodes = "SELECT NAME, DESCRIPTION, MAINTENACE_START FROM VALNEVO_CMDBX_ENTITY ORDER BY NAME";
                // /cmdbx imports only nodes and what belongs to them.
                Assert.Equal(0, site.Import("SITE", Site, "/cmdbx"));
                // Rows read "NAME|DESCRIPTION|MAINTENACE_START"; empty fields mean no value.
                Assert.Equal(new[] { "ROUTER01||", "UNIX01||", "WIN01|Web server|22:00:00", "WIN02||23:00:00" }, site.Query("shared.db", nodes));
                Assert.Equal(new[] { "VALNEVO_CMDBX_ENTITY 4", "VALNEVO_CMDBX_ENTITY_APPLICATION 2", "VALNEVO_CMDBX_ENTITY_LICENSED_PRODUCT 4", "VALNEVO_CMDBX_ENTITY_ROLE 2",
                    "VALNEVO_CREDENTIAL 2", "VALNEVO_NETWORK_GROUP 2", "VALNEVO_NETWORK_GROUP_PREFERRED_ENGINE 3" }, site.Counts("shared.db"));
                // Nothing at all is written to omega.db.
                Assert.Empty(site.Counts("omega.db"));

                // Maintenance only: the schedules of the nodes that exist, and nothing else.
                site.Query("shared.db", "UPDATE VALNEVO_CMDBX_ENTITY SET DESCRIPTION = @p0, MAINTENACE_START = NULL", "changed");
                // WIN02 is renamed so that the backup's WIN02 finds no existing node.
                site.Query("shared.db", "UPDATE VALNEVO_CMDBX_ENTITY SET NAME = @p0 WHERE NAME = @p1", "GONE", "WIN02");
                // /cmdbx:maintenance restores only the maintenance schedules of nodes that exist.
                Assert.Equal(0, site.Import("SITE", Site, "/cmdbx:maintenance"));
                // Three nodes updated, two skipped and one excluded.
                Assert.Equal("0/3/2/0/1", site.Summary()["CMDB-X"]);
                // Descriptions stay "changed" and only WIN01's start time comes back; GONE stays
                // blank, since nothing in the backup bears that name.
                Assert.Equal(new[] { "GONE|changed|", "ROUTER01|changed|", "UNIX01|changed|", "WIN01|changed|22:00:00" }, site.Query("shared.db", nodes));

                // New: the nodes of the backup alone.
                Assert.Equal(0, site.Import("SITE", Site, "/cmdbx:new"));
                // The counts are the same as on the first /cmdbx run: four added, one skipped, one
                // excluded.
                Assert.Equal("4/0/1/0/1", site.Summary()["CMDB-X"]);
                // Only the backup's four nodes remain, with their original values, and GONE is no
                // longer listed.
                Assert.Equal(new[] { "ROUTER01||", "UNIX01||", "WIN01|Web server|22:00:00", "WIN02||23:00:00" }, site.Query("shared.db", nodes));
                // The licensed products are not duplicated; four rows remain.
                Assert.Equal(new[] { "4" }, site.Query("shared.db", "SELECT COUNT(*) FROM VALNEVO_CMDBX_ENTITY_LICENSED_PRODUCT"));
                // omega.db is still left empty.
                Assert.Empty(site.Counts("omega.db"));
            }
        }

        /// <summary>
        /// Two fresh sites are used, one for the COMPLIANCE backup and one for SITE.
        /// </summary>
        [Fact]
        public void ComplianceAndGuardianRulesGoThroughThePlugin()
        {
            using (var site = new ImportSite())
            {
                // Compliance: the plug-in imports its own rules, hands back the PS rules (created
                // here) and the archive repositories that its rules use.
                Assert.Equal(0, site.Import("COMPLIANCE", "COMPLIANCE_SITE.BKU"));
                // This is the summary of the plain import of the COMPLIANCE backup.
                var summary = site.Summary();
                // Two compliance rules plus the two PS rules the plug-in hands back.
                Assert.Equal("4/0/0/0/0", summary["RULE"]);
                // The archive repositories that the plug-in's rules use are added too.
                Assert.Equal("2/0/0/0/0", summary["Archive Repository"]);
                Assert.Equal("2/0/0/0/0", summary["Relator"]);
                // The plug-in's own rules land in the compliance table.
                Assert.Equal(new[] { "WCP_AUDIT", "WCP_LOGON" }, site.Query("omega.db", "SELECT NAME FROM VALNEVO_OMEGA_COMPLIANCE_RULE ORDER BY NAME"));
                // The handed-back PS rules land in the baseline table.
                Assert.Equal(new[] { "WMI_GROUPS", "WMI_USERS" }, site.Query("omega.db", "SELECT NAME FROM VALNEVO_OMEGA_BASELINE_RULE ORDER BY NAME"));
                // Kept in order so that the same array can be compared after the /overwrite run
                // below.
                string[] relatorRules = { "REL_AUDIT|WCP_LOGON", "REL_AUDIT|WMI_USERS", "REL_WMI|WCP_AUDIT", "REL_WMI|WMI_GROUPS" };
                const string rules = "SELECT r.NAME, c.RULE FROM VALNEVO_OMEGA_RELATOR r JOIN VALNEVO_OMEGA_RELATOR_RULE c ON c.MOTHER_UUID = r.UUID ORDER BY 1, 2";
                // Each relator uses one compliance rule and one PS rule.
                Assert.Equal(relatorRules, site.Query("omega.db", rules));
                // Rows read "NAME|SQL_SERVER|SQL_DATABASE|SQL_LOGON_USER|SQL_TABLE_PREFIX"; the
                // first repository has no logon user, so that field is empty.
                Assert.Equal(new[] { "ARC_SQL01_ARC_LOGS|SQL01|ARC||logs", "ARC_SQL02_AUDIT_AUDIT_LOG_ARCHIVE|SQL02|AUDIT|arc|audit" },
                    site.Query("siem.db", "SELECT NAME, SQL_SERVER, SQL_DATABASE, SQL_LOGON_USER, SQL_TABLE_PREFIX FROM VALNEVO_SIEM_ARCHIVE_REPOSITORY ORDER BY NAME"));
                // The repository's password is stored decoded from the backup and encrypted.
                string password = string.Empty;
                // The expected password is decoded from the backup's encoded value.
                CoreHelper.DecodePassword("ENC:7SsCI58IeqUpYw==", ref password);
                // The stored value is decrypted with "arc" (the logon) and false, and must equal
                // the decoded one.
                Assert.Equal(password, Utilities.EncryptOrDecryptPassword("arc",
                    site.Query("siem.db", "SELECT SQL_LOGON_PASSWORD FROM VALNEVO_SIEM_ARCHIVE_REPOSITORY WHERE SQL_LOGON_USER = @p0", "arc")[0], false));

                // Again, overwriting: the relators find the plug-in's rules that exist now under
                // their backup names.
                Assert.Equal(0, site.Import("COMPLIANCE", "COMPLIANCE_SITE.BKU", "/overwrite"));
                // Both relators are updated under /overwrite.
                Assert.Equal("0/2/0/0/0", site.Summary()["Relator"]);
                // The relators' rule links are unchanged after the second run.
                Assert.Equal(relatorRules, site.Query("omega.db", rules));
            }
            // A fresh site is used for the Guardian case.
            using (var site = new ImportSite())
            {
                // Guardian: its event log rules go to the plug-in, and count with the others.
                Assert.Equal(0, site.Import("SITE", Site, "/objects=GEV_DISK"));
                // One rule added and the other 18 excluded, adding up to the same 19 rules as a
                // full import of SITE.
                Assert.Equal("1/0/0/0/18", site.Summary()["RULE"]);
                // GEV_DISK is written through the plug-in as a compliance rule.
                Assert.Equal(new[] { "GEV_DISK" }, site.Query("omega.db", "SELECT NAME FROM VALNEVO_OMEGA_COMPLIANCE_RULE"));
                // No baseline rule is written for it.
                Assert.Empty(site.Query("omega.db", "SELECT NAME FROM VALNEVO_OMEGA_BASELINE_RULE"));
            }
        }
    }
}
