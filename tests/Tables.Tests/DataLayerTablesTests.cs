/*
 * Tests three data layers against temporary SQLite files. GSO: the schema is built twice, and a
 * group row, a security row and a common setting must survive the rerun. Web defender: a database
 * type that does not match is refused, and a web-session rule round-trips with its checksum.
 * Baseline rules: rules of two kinds share one table, come back as their own kinds, and their
 * child rows go with them when the rule is deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelvatraDataCommon;
using PelvatraGSO_DAL;
using PelvatraGSO_DATA.Models;
using PelvatraOmega_DAL;
using PelvatraOmega_DATA.Models;
using PelvatraOmegaWebDefender_DAL;
using PelvatraOmegaWebDefender_DATA.Models;
using Xunit;

namespace Tables.Tests
{
    public class DataLayerTablesTests
    {
        [Fact]
        public void GsoDatabaseIsPreparedAndKeepsRowsAndSettingsOnRerun()
        {
            using (var db = new SqliteFile())
            {
                // Six tables are created in a fresh file.
                Assert.True(PelvatraGSO_COPIA.Initialize(CopiaDbType.SQLite, PelvatraGSO_COPIA.GetSqliteJson(db.Path)));
                Assert.Equal(6L, db.TableCount());
                var gso = new OmegaGSOTable { uuid = Guid.NewGuid(), name = "GSO_CUSTOM_1", read_only = "DOMAIN\\Operators" };
                gso.record_header.Initialize(true, null);
                gso.record_header.md5_checksum = gso.calculateCheckSum();
                using (var context = PelvatraGSO_COPIA.GetDbContext())
                {
                    context.omegagsos.Add(gso);
                    // The security row refers to the group both by uuid and by name.
                    context.omegasecuritys.Add(new OmegaSecurityTable { uuid = Guid.NewGuid(), object_guid = gso.uuid, gso = gso.name });
                    context.SaveChanges();
                }
                PelvatraGSOHelper.Helper.SetCommonMobarStringValue("SECURITY_USE_WINDOWS_GROUPS", "A");
                // Writing the same setting a second time replaces the first value and does not add
                // a row. Only one row is found later.
                PelvatraGSOHelper.Helper.SetCommonMobarStringValue("SECURITY_USE_WINDOWS_GROUPS", "A,B");

                Assert.True(PelvatraGSO_COPIA.Initialize(CopiaDbType.SQLite, PelvatraGSO_COPIA.GetSqliteJson(db.Path)));
                Assert.Equal(6L, db.TableCount());
                // Query filters with the predicate, and the row saved before the rerun is found.
                Assert.Equal("GSO_CUSTOM_1", PelvatraGSO_COPIA.Query<OmegaSecurityTable>(m => m.object_guid == gso.uuid).Single().gso);
                Assert.Equal("A,B", PelvatraGSOHelper.Helper.GetCommonMobarStringValue("SECURITY_USE_WINDOWS_GROUPS"));
                // A setting that was never written reads as null.
                Assert.Null(PelvatraGSOHelper.Helper.GetCommonMobarStringValue("NOT_SET"));
                Assert.Equal(1L, db.Scalar("SELECT COUNT(*) FROM VALNEVO_OMEGA_COMMON_SETTING"));
            }
        }

        [Fact]
        public void WebDefenderDatabaseIsPreparedAndKeepsWebSessionRulesOnRerun()
        {
            using (var db = new SqliteFile())
            {
                string json = PelvatraOmegaWebDefender_COPIA.GetSqliteJson(db.Path, false);
                // The json describes a SQLite file, so asking for SqlServer returns false instead
                // of throwing.
                Assert.False(PelvatraOmegaWebDefender_COPIA.Initialize(PelvatraOmegaWebDefender_DBType.SqlServer, json));
                Assert.True(PelvatraOmegaWebDefender_COPIA.Initialize(PelvatraOmegaWebDefender_DBType.SQLite, json));
                var rule = new OmegaSDKRuleWebSessionTable { uuid = Guid.NewGuid(), name = "RTP_1", rtp = "<rtp/>", timeout = 60, slow_mo = 250, incognito = true };
                rule.record_header.Initialize(true);
                rule.record_header.md5_checksum = rule.calculateCheckSum();
                using (var context = PelvatraOmegaWebDefender_COPIA.GetDbContext(null))
                {
                    context.omegasdkrules.Add(rule);
                    context.SaveChanges();
                }

                Assert.True(PelvatraOmegaWebDefender_COPIA.Initialize(PelvatraOmegaWebDefender_DBType.SQLite, json));
                // The web defender schema is a single table, and the rerun adds nothing.
                Assert.Equal(1L, db.TableCount());
                using (var context = PelvatraOmegaWebDefender_COPIA.GetDbContext(null))
                {
                    OmegaSDKRuleWebSessionTable read = context.omegasdkrules.OfType<OmegaSDKRuleWebSessionTable>().Single(m => m.name == "RTP_1");
                    Assert.Equal(250, read.slow_mo);
                    // Recomputing the checksum after reading gives the stored value, so every
                    // field in it came back unchanged.
                    Assert.Equal(rule.record_header.md5_checksum, read.calculateCheckSum());
                }
            }
        }

        [Fact]
        public void BaselineRuleIsSavedWithItsChildRowsAndReadBackAsItsKind()
        {
            using (var db = new SqliteFile())
            {
                Assert.True(PelvatraOmega_COPIA.Initialize(CopiaDbType.SQLite, PelvatraOmega_COPIA.GetSqliteJson(db.Path)));
                var ps = new OmegaRulePSTable { uuid = Guid.NewGuid(), name = "PS_1", script = "Get-Date", timeout = 30 };
                ps.omegarulepsparams = new List<OmegaRulePSParamTable> { new OmegaRulePSParamTable { uuid = Guid.NewGuid(), mother_uuid = ps.uuid, name = "a", value = "1" } };
                // Another kind with a column of the same name, stored in the same table.
                var unix = new OmegaRuleUnixTable { uuid = Guid.NewGuid(), name = "UX_1", script = "df -k", timeout = 60, category = 1 };
                // Each rule's header is initialized before its checksum is computed.
                foreach (OmegaBaselineRuleTable rule in new OmegaBaselineRuleTable[] { ps, unix })
                {
                    rule.record_header.Initialize(true);
                    rule.record_header.md5_checksum = rule.calculateCheckSum();
                }
                using (var context = PelvatraOmega_COPIA.GetDbContext())
                {
                    context.omegabaselinerules.Add(ps);
                    context.omegabaselinerules.Add(unix);
                    context.SaveChanges();
                }

                using (var context = PelvatraOmega_COPIA.GetDbContext())
                {
                    // OfType picks the PS rule out of the shared table by its discriminator. Its
                    // parameter row comes back with it.
                    OmegaRulePSTable read = context.omegabaselinerules.OfType<OmegaRulePSTable>().Single();
                    Assert.Equal("PS_1", read.name);
                    Assert.Equal("Get-Date", read.script);
                    Assert.Equal(30, read.timeout);
                    Assert.Equal("1", read.omegarulepsparams.Single().value);
                    // The checksum recomputed after reading equals the one stored, so the PS
                    // fields round-trip through the shared table.
                    Assert.Equal(ps.record_header.md5_checksum, read.calculateCheckSum());
                    // Read through the base set, the Unix rule still comes back as its own type,
                    // with its own timeout.
                    Assert.Equal(60, Assert.IsType<OmegaRuleUnixTable>(context.omegabaselinerules.Single(m => m.name == "UX_1")).timeout);

                    // Removing the PS rule also removes its parameter rows, which leaves that
                    // table empty.
                    context.omegabaselinerules.Remove(read);
                    context.SaveChanges();
                }
                Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM VALNEVO_OMEGA_BASELINE_RULE_PS_PARAM"));
                // Only the Unix rule remains in the shared table.
                Assert.Equal("OmegaRuleUnixTable", db.Scalar("SELECT DISCRIMINATOR FROM VALNEVO_OMEGA_BASELINE_RULE"));
            }
        }
    }
}
