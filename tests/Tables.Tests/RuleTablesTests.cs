/*
 * Creates each product's SDK rule tables in a fresh SQLite file through its Prepare…Table classes,
 * saves a row through that product's data context, then runs the creation again and checks that
 * the table count holds and the row is still read back. CreateTwiceKeepingRows carries that
 * sequence for every test, taking the creation chain, the context factory and the add and check
 * steps as delegates. Settings builds the one connection string that both the Prepare classes and
 * the context use. The creation chains join their checks with &&, so the first table whose check
 * returns false stops the rest and fails the assert.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SQLite;
using System.Linq;
using PelvatraComplianceAutomator_DATA;
using PelvatraComplianceAutomator_DATA.Models;
using PelvatraDataCommon;
using PelvatraOmegaforActiveDirectory_DATA;
using PelvatraOmegaforActiveDirectory_DATA.Models;
using PelvatraOmegaforMicrosoft365_DATA;
using PelvatraOmegaforMicrosoft365_DATA.Models;
using PelvatraOmegaforSQLServer_DATA;
using TormeZa_DATA;
using TormeZa_DATA.Models;
using Xunit;

namespace Tables.Tests
{
    /// <summary>
    /// The rule databases of the SDK products: each database's tables, created parents first, pass
    /// their structure check and take rows through its context, and a second run keeps both.
    /// </summary>
    public class RuleTablesTests
    {
        /// <summary>
        /// 009's rule table declares its ROWVERSION NOT NULL, which SQLite never fills, so the rows
        /// go into 014's child tables, with foreign keys off.
        /// </summary>
        [Fact]
        public void OracleRuleTableOf009AndItsChildrenOf014ShareOneDatabase()
        {
            using (var db = new SqliteFile())
            {
                // The child rows point at this GUID, which never gets a rule row of its own, and
                // the check step finds them again by it.
                Guid mother = Guid.NewGuid();
                string cs = Settings(db, false);
                // Five tables in all: the rule table from DraraNor and four child tables from
                // DraleBex, each check run without a message callback.
                CreateTwiceKeepingRows(db, 5, () => new DraraNor.ADO.PrepareOmegaSDKRuleTable(cs).TestSqlTable(null)
                        && new DraleBex.ADO.PrepareOmegaSDKRulePSParamTable(cs).TestSqlTable(null)
                        && new DraleBex.ADO.PrepareOmegaSDKRuleOneCounterTable(cs).TestSqlTable(null)
                        && new DraleBex.ADO.PrepareOmegaSDKRuleOneServiceTable(cs).TestSqlTable(null)
                        && new DraleBex.ADO.PrepareOmegaSDKRuleQueryParamTable(cs).TestSqlTable(null),
                    () => new TormeZa_DataContext(cs, false),
                    context => context.Set<OmegaSDKRuleQueryParamTable>().Add(new OmegaSDKRuleQueryParamTable { uuid = Guid.NewGuid(), mother_uuid = mother, name = ":p", direction = 1 }),
                    context => Assert.Equal(":p", context.Set<OmegaSDKRuleQueryParamTable>().Single(p => p.mother_uuid == mother).name));
            }
        }

        [Fact]
        public void ActiveDirectoryRuleTables()
        {
            using (var db = new SqliteFile())
            {
                // Foreign keys stay on here because the rule row is saved together with its child,
                // so each reference has a row to point at.
                string cs = Settings(db, true);
                CreateTwiceKeepingRows(db, 4, () => new SelsaTec.ADO.PrepareOmegaSDKRuleTable(cs).TestSqlTable(null)
                        && new SelsaTec.ADO.PrepareOmegaSDKRuleOneCounterTable(cs).TestSqlTable(null)
                        && new SelsaTec.ADO.PrepareOmegaSDKRuleOneServiceTable(cs).TestSqlTable(null)
                        && new SelsaTec.ADO.PrepareOmegaSDKRulePSParamTable(cs).TestSqlTable(null),
                    () => new PelvatraOmegaforActiveDirectory_DataContext(cs, false),
                    context => context.omegasdkrules.Add(NewRule(new OmegaSDKRuleActiveDirectoryTable
                    {
                        ldap_container = "OU=Servers",
                        omegasdkruleoneservices = new List<OmegaSDKRuleOneServiceTable> { new OmegaSDKRuleOneServiceTable { uuid = Guid.NewGuid(), service_name = "NTDS" } },
                    })),
                    context =>
                    {
                        // OfType picks the OmegaSDKRuleActiveDirectoryTable rows out of the shared
                        // omegasdkrules set, and Include loads their services in the same query.
                        OmegaSDKRuleActiveDirectoryTable rule = context.omegasdkrules.OfType<OmegaSDKRuleActiveDirectoryTable>().Include(r => r.omegasdkruleoneservices).Single();
                        Assert.Equal("OU=Servers", rule.ldap_container);
                        Assert.Equal("NTDS", rule.omegasdkruleoneservices.Single().service_name);
                    });
            }
        }

        [Fact]
        public void Microsoft365RuleTables()
        {
            using (var db = new SqliteFile())
            {
                string cs = Settings(db, true);
                // This product has only the rule table and its PS parameter table, so the count
                // after the rerun is two.
                CreateTwiceKeepingRows(db, 2, () => new SyviZa.ADO.PrepareOmegaSDKRuleTable(cs).TestSqlTable(null)
                        && new SyviZa.ADO.PrepareOmegaSDKRulePSParamTable(cs).TestSqlTable(null),
                    () => new PelvatraOmegaforMicrosoft365_DataContext(cs, false),
                    context => context.omegasdkrules.Add(NewRule(new OmegaSDKRuleMicrosoft365Table
                    {
                        ps_script = "Get-MsolUser",
                        omegasdkrulepsparams = new List<OmegaSDKRulePSParamTable> { new OmegaSDKRulePSParamTable { uuid = Guid.NewGuid(), name = "Tenant", type = 1 } },
                    })),
                    context =>
                    {
                        OmegaSDKRuleMicrosoft365Table rule = context.omegasdkrules.OfType<OmegaSDKRuleMicrosoft365Table>().Include(r => r.omegasdkrulepsparams).Single();
                        Assert.Equal("Get-MsolUser", rule.ps_script);
                        Assert.Equal("Tenant", rule.omegasdkrulepsparams.Single().name);
                    });
            }
        }

        /// <summary>
        /// Neither part creates the rule table that its children refer to, so their rows go in with
        /// foreign keys off.
        /// </summary>
        [Fact]
        public void SqlServerAndComplianceAutomatorChildTables()
        {
            // Two files, one per product, since each product's tables are counted on their own and
            // both expect two.
            using (var sql = new SqliteFile())
            using (var compliance = new SqliteFile())
            {
                Guid mother = Guid.NewGuid();
                string cs = Settings(sql, false);
                CreateTwiceKeepingRows(sql, 2, () => new SolroZa.ADO.PrepareOmegaSDKRuleOneCounterTable(cs).TestSqlTable(null)
                        && new SolroZa.ADO.PrepareOmegaSDKRulePSParamTable(cs).TestSqlTable(null),
                    () => new PelvatraOmegaforSQLServer_DataContext(cs, false),
                    context => context.omegasdkruleonecounters.Add(new OmegaSDKRuleOneCounterTable { uuid = Guid.NewGuid(), mother_uuid = mother, perf_object = "SQLServer:Locks" }),
                    context => Assert.Equal("SQLServer:Locks", context.omegasdkruleonecounters.Single(c => c.mother_uuid == mother).perf_object));

                // cs now points at the second file; the same mother GUID serves both products, as
                // nothing checks it with foreign keys off.
                cs = Settings(compliance, false);
                CreateTwiceKeepingRows(compliance, 2, () => new SydaLin.ADO.PrepareOmegaSDKRulePSParamTable(cs).TestSqlTable(null)
                        && new SydaLin.ADO.PrepareOmegaSDKRuleWindowsEventLogCommentTable(cs).TestSqlTable(null),
                    () => new PelvatraComplianceAutomator_DataContext(cs, false),
                    context => context.omegasdkrulewindowseventlogcomments.Add(new OmegaSDKRuleWindowsEventLogCommentTable { uuid = Guid.NewGuid(), mother_uuid = mother, event_id = "4625" }),
                    context => Assert.Equal("4625", context.omegasdkrulewindowseventlogcomments.Single(c => c.mother_uuid == mother).event_id));
            }
        }

        /// <summary>
        /// The connection string that the data libraries' SQLite settings give (GUIDs as text).
        /// </summary>
        private static string Settings(SqliteFile db, bool foreignKeys)
        {
            // ForeignKeys sets SQLite's foreign key enforcement for every connection opened with
            // this string.
            return new SQLiteConnectionStringBuilder { DataSource = db.Path, ForeignKeys = foreignKeys, BinaryGUID = false }.ConnectionString;
        }

        /// <summary>
        /// Fills the fields every rule row needs in a fixed order: identity and name first, then
        /// the record header, and the checksum last so it is computed over the values set before
        /// it, including any children the caller's object initializer already attached.
        /// </summary>
        private static T NewRule<T>(T rule) where T : OmegaSDKRuleTable
        {
            rule.uuid = Guid.NewGuid();
            rule.name = typeof(T).Name;
            rule.record_header.Initialize(true);
            rule.record_header.md5_checksum = rule.calculateCheckSum();
            return rule;
        }

        /// <summary>
        /// Runs the creation, saves the added row in one context and disposes it, runs the creation
        /// again on the same file, then checks the table count and reads the row in a new context,
        /// so the check sees what the file holds rather than what the first context tracked. Both
        /// creation runs must return true, and the count, taken after the second, shows the rerun
        /// added or dropped no table.
        /// </summary>
        private static void CreateTwiceKeepingRows<TContext>(SqliteFile db, long tables, Func<bool> prepare, Func<TContext> open, Action<TContext> add, Action<TContext> check)
            where TContext : DbContext
        {
            Assert.True(prepare());
            using (TContext context = open())
            {
                add(context);
                context.SaveChanges();
            }

            Assert.True(prepare());
            Assert.Equal(tables, db.TableCount());
            using (TContext context = open())
                check(context);
        }
    }
}
