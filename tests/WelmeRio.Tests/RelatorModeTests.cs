/*
 * Runs the tool's relator maintenance modes end to end against a scratch ImportSite and checks the
 * site's databases and the CSV report each run writes. Every test except the compliance one starts
 * from ImportPart's partial import, so each expected row depends on the exact edits ImportPart
 * makes after that import. The Relators query flattens each relator and its groups into rows
 * joined by "|". Databases snapshots the raw database bytes so a test can show that a mode wrote
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

namespace WelmeRio.Tests
{
    /// <summary>
    /// The relator maintenance modes, on the Guardian backup under Backup/ and a site whose
    /// databases an import of part of it filled: REL_DISK_SPACE, REL_WEB_SITE, REL_MEMORY and
    /// REL_CPU_BUSY with the rules and groups they use, all left in test mode by the import; then,
    /// as a user may have changed them since, REL_DISK_SPACE and REL_WEB_SITE put in production and
    /// REL_WEB_SITE stripped of its group MG_DB and its rule DISK_FREE. REL_SERVICES (with its rule
    /// SVC_SPOOLER and its group MG_FILE) and REL_EVENT_LOG are missing; REL_CPU_BUSY and
    /// REL_EVENT_LOG are in test mode in the backup.
    /// </summary>
    public class RelatorModeTests
    {
        /// <summary>
        /// Gives one row per relator and group pair, ordered by name and then group, so the
        /// expected arrays keep a stable order; the LEFT JOIN keeps a relator that has no group
        /// rows.
        /// </summary>
        private const string Relators = "SELECT r.NAME, r.TESTMODE, m.MGROUP, m.ENGINE, m.BACKUP_ENGINES, m.USE_LOCAL_ENGINE FROM VALNEVO_OMEGA_RELATOR r " +
            "LEFT JOIN VALNEVO_OMEGA_RELATOR_MGROUP m ON m.MOTHER_UUID = r.UUID ORDER BY r.NAME, m.MGROUP";

        /// <summary>
        /// Builds the shared starting state and returns the backup path through bku, because later
        /// runs compare the site against that same backup; the caller disposes the returned site.
        /// </summary>
        private static ImportSite ImportPart(out string bku)
        {
            var site = new ImportSite();
            bku = site.MakeBackup("GUARDIAN", "GUARDIAN_SITE.BKU", "AT");
            // Only four relators are imported, so REL_SERVICES and REL_EVENT_LOG exist in the
            // backup but not on the site.
            Assert.Equal(0, site.Run(null, "/bku=" + bku, "/objects=REL_DISK_SPACE,REL_WEB_SITE,REL_MEMORY,REL_CPU_BUSY"));
            // TESTMODE 0 is production and reads back as False in the Relators rows.
            site.Query("omega.db", "UPDATE VALNEVO_OMEGA_RELATOR SET TESTMODE = 0 WHERE NAME IN (@p0, @p1)", "REL_DISK_SPACE", "REL_WEB_SITE");
            // Appended to both deletes so that @p1 limits them to REL_WEB_SITE's rows, while @p0
            // names the group or the rule.
            const string ofWebSite = " AND MOTHER_UUID = (SELECT UUID FROM VALNEVO_OMEGA_RELATOR WHERE NAME = @p1)";
            site.Query("omega.db", "DELETE FROM VALNEVO_OMEGA_RELATOR_MGROUP WHERE MGROUP = @p0" + ofWebSite, "MG_DB", "REL_WEB_SITE");
            site.Query("omega.db", "DELETE FROM VALNEVO_OMEGA_RELATOR_RULE WHERE RULE = @p0" + ofWebSite, "DISK_FREE", "REL_WEB_SITE");
            return site;
        }

        /// <summary>
        /// Skip(1) drops the header line, so a file that holds only a header yields an empty array.
        /// </summary>
        private static string[] ReadCsv(string path) => File.ReadAllLines(path).Skip(1).ToArray();

        /// <summary>
        /// Compares raw bytes rather than rows, so any change to either database file fails a
        /// before and after comparison.
        /// </summary>
        private static byte[][] Databases(ImportSite site) => new[] { "omega.db", "shared.db" }.Select(d => File.ReadAllBytes(site.PathOf(d))).ToArray();

        [Fact]
        public void RestoreEngineRewritesOnlyTheEnginesOfTheRelatorsThatExist()
        {
            using (ImportSite site = ImportPart(out string bku))
            {
                // Checks the precondition: before the restore, the engine columns hold the
                // {Dynamic} placeholder.
                Assert.Contains("REL_DISK_SPACE|False|MG_WEB|{Dynamic}|{Dynamic},{Dynamic}|False", site.Query("omega.db", Relators));
                string workOrder = site.PathOf("restore.wo");
                // The work order is JSON holding the backup, the magic value, a
                // semicolon-separated object list and a map from engine alias to engine.
                File.WriteAllText(workOrder, JsonConvert.SerializeObject(new
                {
                    bku,
                    magic = -6007,
                    explicit_objects = "REL_DISK_SPACE;REL_WEB_SITE;REL_SERVICES",
                    engines = new Dictionary<string, string> { { "ENG1", "MOTOR_A" } },
                }));

                Assert.Equal(0, site.Run(null, "/wo:" + workOrder, "/restore_engine"));

                // Only relators named in the work order and present on the site are rewritten,
                // with MOTOR_A in the engine column. REL_SERVICES is named but absent, and it is
                // not created. REL_CPU_BUSY and REL_MEMORY, not named, keep {Dynamic}.
                // REL_WEB_SITE has only its MG_WEB row, because ImportPart removed MG_DB.
                Assert.Equal(new[]
                {
                    "REL_CPU_BUSY|True|MG_WEB|{Dynamic}||False",
                    "REL_DISK_SPACE|False|MG_WEB|MOTOR_A|ENG2,ENG3|False",
                    "REL_MEMORY|True|MG_DB|{Dynamic}||False",
                    "REL_WEB_SITE|False|MG_WEB|MOTOR_A|ENG3|False",
                }, site.Query("omega.db", Relators));
            }
        }

        [Fact]
        public void CrossCheckNamesEachDifferenceAndChangesNothing()
        {
            using (ImportSite site = ImportPart(out string bku))
            {
                byte[][] before = Databases(site);
                string csv = site.PathOf("check.csv");

                Assert.Equal(0, site.Run(null, "/bku=" + bku, "/cross_check", "/csv=" + csv));

                // Reports a missing relator, a missing group, a missing rule, and REL_MEMORY,
                // which is in test mode on the site but in production in the backup. REL_EVENT_LOG
                // is missing too but is not reported, and REL_CPU_BUSY is in test mode on both
                // sides and is not reported.
                Assert.Equal(new[]
                {
                    "REL_SERVICES,REL_SERVICES,Relator,No such object",
                    "REL_WEB_SITE,MG_DB,Monitoring Group,Monitoring Group is not included in Relator",
                    "REL_WEB_SITE,DISK_FREE,Rule,Rule is not included in Relator",
                    "REL_MEMORY,REL_MEMORY,Relator,Pelvatra Omega Relator is in Test Mode",
                }, ReadCsv(csv));
                // A plain cross check leaves both databases byte for byte unchanged.
                Assert.Equal(before, Databases(site));
            }
        }

        [Fact]
        public void SyncAddsWhatWasMissingAndASecondCrossCheckFindsNothing()
        {
            using (ImportSite site = ImportPart(out string bku))
            {
                string csv = site.PathOf("sync.csv");

                Assert.Equal(0, site.Run(null, "/bku=" + bku, "/cross_check_and_sync", "/remove_test_mode", "/csv=" + csv));

                // Lists the relator-level changes first and then the rules and groups that had to
                // be created. REL_MEMORY leaves test mode only because /remove_test_mode was
                // passed.
                Assert.Equal(new[]
                {
                    "REL_SERVICES,REL_SERVICES,Relator,ADDED",
                    "REL_WEB_SITE,MG_DB,Monitoring Group,Monitoring Group added to Relator",
                    "REL_WEB_SITE,DISK_FREE,Rule,Rule added to Relator",
                    "REL_WEB_SITE,REL_WEB_SITE,Relator,Updated",
                    "REL_MEMORY,REL_MEMORY,Relator,Put to Productin Mode",
                    "REL_MEMORY,REL_MEMORY,Relator,Updated",
                    "SVC_SPOOLER,SVC_SPOOLER,Rule,Added",
                    "MG_FILE,MG_FILE,Monitoring Group,Added",
                }, ReadCsv(csv));
                // The added REL_SERVICES is in production and brings its group MG_FILE, with True
                // in the last column, where the imported relators show False.
                Assert.Contains("REL_SERVICES|False|MG_FILE|{Dynamic}||True", site.Query("omega.db", Relators));
                Assert.Contains("REL_WEB_SITE|False|MG_DB|{Dynamic}||True", site.Query("omega.db", Relators));
                Assert.Equal(new[] { "CPU_LOAD", "DISK_FREE", "SVC_SPOOLER" }, site.Query("omega.db", "SELECT NAME FROM VALNEVO_OMEGA_BASELINE_RULE ORDER BY NAME"));
                // Monitoring groups live in shared.db, not omega.db, so the sync writes to both
                // databases.
                Assert.Equal(new[] { "MG_DB|DB01", "MG_FILE|FS01", "MG_WEB|WEB01,WEB02" }, site.Query("shared.db", "SELECT NAME, NODES FROM VALNEVO_MONITORING_GROUP ORDER BY NAME"));

                string again = site.PathOf("again.csv");
                Assert.Equal(0, site.Run(null, "/bku=" + bku, "/cross_check", "/csv=" + again));
                // When no differences are found, no CSV file is written at all, not even a
                // header-only one.
                Assert.False(File.Exists(again));
            }
        }

        [Fact]
        public void SwitchOnTurnsOnTheRelatorsInTestModeOnBothSides()
        {
            using (ImportSite site = ImportPart(out string bku))
            {
                string csv = site.PathOf("on.csv");

                Assert.Equal(0, site.Run(null, "/bku=" + bku, "/switch_on", "/csv=" + csv));

                // Only REL_CPU_BUSY is in test mode on both the site and the backup. REL_MEMORY is
                // in test mode only on the site, so it stays True.
                Assert.Equal(new[] { "REL_CPU_BUSY" }, ReadCsv(csv));
                Assert.Equal(new[] { "REL_CPU_BUSY|False", "REL_DISK_SPACE|False", "REL_MEMORY|True", "REL_WEB_SITE|False" },
                    site.Query("omega.db", "SELECT NAME, TESTMODE FROM VALNEVO_OMEGA_RELATOR ORDER BY NAME"));
            }
        }

        [Fact]
        public void SyncImportsTheMissingRulesThroughTheProductsPlugIn()
        {
            using (var site = new ImportSite())
            {
                string bku = site.MakeBackup("COMPLIANCE", "COMPLIANCE_SITE.BKU");
                // Leaves REL_WMI and its rules out of the site, so the sync below has to add them.
                Assert.Equal(0, site.Run(null, "/bku=" + bku, "/objects=REL_AUDIT"));
                string csv = site.PathOf("sync.csv");

                Assert.Equal(0, site.Run(null, "/bku=" + bku, "/cross_check_and_sync", "/csv=" + csv));

                // Without /remove_test_mode, REL_AUDIT is only reported as being in test mode.
                Assert.Equal(new[]
                {
                    "REL_AUDIT,REL_AUDIT,Relator,Pelvatra Omega Relator is in Test Mode",
                    "REL_WMI,REL_WMI,Relator,ADDED",
                    "WMI_GROUPS,WMI_GROUPS,Rule,Added",
                    "CMP_AUDIT,CMP_AUDIT,Rule,Added",
                }, ReadCsv(csv));
                Assert.Equal(new[] { "WCP_AUDIT", "WCP_LOGON" }, site.Query("omega.db", "SELECT NAME FROM VALNEVO_OMEGA_COMPLIANCE_RULE ORDER BY NAME"));
                // The added REL_WMI stays in test mode, and each of its rule rows carries the
                // assembly prefix shown.
                Assert.Equal(new[] { "REL_WMI|True|CMP_AUDIT|PelvatraComplianceAutomator", "REL_WMI|True|WMI_GROUPS|PelvatraComplianceAutomator" }, site.Query("omega.db", "SELECT r.NAME, r.TESTMODE, x.RULE, " +
                    "x.ASSEMBLY_PREFIX FROM VALNEVO_OMEGA_RELATOR r JOIN VALNEVO_OMEGA_RELATOR_RULE x ON x.MOTHER_UUID = r.UUID WHERE r.NAME = @p0 ORDER BY x.RULE", "REL_WMI"));
            }
        }

        [Theory]
        [InlineData("/restore_engine", null)]
        [InlineData("/cross_check_and_sync", "/remove_test_mode")]
        [InlineData("/switch_on", null)]
        public void SimulationWritesNothing(string mode, string option)
        {
            using (ImportSite site = ImportPart(out string bku))
            {
                byte[][] before = Databases(site);

                // Filters out the null option of the single-flag cases so that no null argument
                // reaches Run.
                Assert.Equal(0, site.Run(null, new[] { "/bku=" + bku, mode, option, "/simulate" }.Where(a => a != null).ToArray()));

                // In every mode, /simulate leaves the databases byte for byte as they were.
                Assert.Equal(before, Databases(site));
            }
        }
    }
}
