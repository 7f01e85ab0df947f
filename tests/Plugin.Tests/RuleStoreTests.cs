/*
 * Tests of the rule store of a plug-in that runs in an application domain of its own, reached
 * through the PluginSite fixture. Each test opens a site, imports the compliance rules that the
 * site writes, and then calls the store through site.Api, a remoting proxy into that domain. The
 * tests cover listing, lookup by name, deletion, renaming and export. They check the results both
 * through the API and directly in the site's database. The shell test reaches the same store
 * through OmegaDomainShell, which finds its database through registry settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using PelvatraCommon;
using PelvatraOmegaCommon;
using PelvatraOmegaDataCommon;
using Xunit;

namespace Plugin.Tests
{
    public class RuleStoreTests
    {
        [Fact]
        public void PluginRunsInADomainOfItsOwnAndAMissingOneIsReported()
        {
            using (var site = new PluginSite())
            {
                // A transparent proxy shows that calls go across into the plug-in's domain and do
                // not run in the test's own domain.
                Assert.True(RemotingServices.IsTransparentProxy(site.Api));
                var cfg = new SQLDbCfgInfo { SqlType = SQLType.SQLite, SqlDatabase = site.Database };
                // A product with no plug-in under PluginSite.Dir is refused with a
                // MyUserException, and the message names both the product and the folder.
                var e = Assert.Throws<MyUserException>(() => OmegaDomain.Get("PelvatraNoSuchProduct", cfg, site.Folder, PluginSite.Dir, "TEST"));
                Assert.Equal("The plug-in PelvatraNoSuchProduct is not in " + PluginSite.Dir, e.Message);
            }
        }

        [Fact]
        public void ShellOverTheSiteSettingsGetsARuleByName()
        {
            using (var site = new PluginSite())
            {
                // This file of rules is shared by every test below: six rules in all, two of them
                // of kind WindowsEventLog and one of kind PS.
                site.Api.ImportATRules(site.WriteComplianceRules(), false, false, null, null, null, null, null);
                // The machine's registry is a folder of the site (MONO_REGISTRY_PATH), which Mono
                // reads where the registry is first used in the domain, so before any use here.
                string registry = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(site.Folder, "registry"));
                try
                {
                    // These are the values the shell reads. They point it at the same SQLite file
                    // the site imported into, so PS_CHECK is already there.
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(OmegaDomainShell.OmegaRegKey))
                    {
                        key.SetValue("SQL_TYPE", "SQLite");
                        key.SetValue("SQL_DATABASE", site.Database);
                    }
                    using (var shell = new OmegaDomainShell(PluginSite.Prefix))
                    {
                        OmegaRuleBase rule = shell.api.GetByName("PS_CHECK");
                        // The three fields are compared as one array, so a failure shows all of
                        // them together.
                        Assert.Equal(new object[] { "spooler", true, 3 }, new object[] { rule.console_comment, rule.check_occurrence, rule.occurrence });
                        Assert.Equal("Rule 'NO_RULE' does not exist", Assert.Throws<MyUserException>(() => shell.api.GetByName("NO_RULE")).Message);
                    }
                }
                finally
                {
                    // Putting back the saved value restores the process for later tests. When the
                    // variable was unset, the saved value is null, and passing null removes the
                    // variable.
                    Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
                }
            }
        }

        [Fact]
        public void ListIsSortedByNameForAllOrOneKind()
        {
            using (var site = new PluginSite())
            {
                site.Api.ImportATRules(site.WriteComplianceRules(), false, false, null, null, null, null, null);

                // Two of the six rules are of this kind. They come back in ascending order of
                // name.
                Assert.Equal(new[] { "EVT_LOGON_APPLICATION", "EVT_LOGON_SECURITY" }, site.Api.GetList("WindowsEventLog").Select(r => r.name));
                // A null kind means every kind, so all six imported rules are listed.
                Assert.Equal(6, site.Api.GetList(null).Count);
                // A kind the store does not know is refused with a MyUserException. It does not
                // return an empty list.
                Assert.Equal("Rule type 'Wmi' is not supported", Assert.Throws<MyUserException>(() => site.Api.GetList("Wmi")).Message);
            }
        }

        [Fact]
        public void RulesAreDeletedOneOrSeveralAtOnce()
        {
            using (var site = new PluginSite())
            {
                site.Api.ImportATRules(site.WriteComplianceRules(), false, false, null, null, null, null, null);

                // The single-name overload accepts a null audit user. The array overload takes the
                // user who is recorded against the deletion.
                Assert.True(site.Api.Delete("PS_CHECK", null));
                Assert.True(site.Api.Delete(new[] { "SYS_AUTH", "EVT_LOGON_APPLICATION" }, new OmegaDbAuditUser { user = "admin" }));

                // Six rules minus the three deleted leaves three. "*" also lists every kind, in
                // name order.
                Assert.Equal(new[] { "EVT_LOGON_SECURITY", "SHR_DATA", "WCP_LOGON" }, site.Api.GetList("*").Select(r => r.name));
                // Deleting PS_CHECK also removed its parameter rows. The export test shows it has
                // two of them.
                using (var db = site.OpenDatabase())
                    Assert.Empty(db.omegasdkrulepsparams);
            }
        }

        [Fact]
        public void RenameKeepsTheRuleAndStampsTheUser()
        {
            using (var site = new PluginSite())
            {
                site.Api.ImportATRules(site.WriteComplianceRules(), false, false, null, null, null, null, null);
                // Only one PS rule is imported, so Single holds and its uuid can be kept for
                // comparison.
                Guid uuid = site.Api.GetList("PS").Single().uuid;

                // Rename returns the uuid of the renamed rule. The rule keeps its identity, so
                // this is the uuid it had before.
                Assert.Equal(uuid, site.Api.Rename("PS_CHECK", "PS_SPOOLER", new OmegaDbAuditUser { user = "admin" }));

                OmegaDbObject renamed = site.Api.GetList("PS").Single();
                Assert.Equal(new object[] { uuid, "PS_SPOOLER", "admin" }, new object[] { renamed.uuid, renamed.name, renamed.modify_user });
                using (var db = site.OpenDatabase())
                {
                    var rule = db.omegasdkrules.Single(r => r.name == "PS_SPOOLER");
                    // A stored checksum equal to a fresh one shows that the rename rewrote the
                    // record header for the new name and user.
                    Assert.Equal(rule.calculateCheckSum(), rule.record_header.md5_checksum);
                }
            }
        }

        [Fact]
        public void ExportWritesOneFileOfRulesPerKind()
        {
            using (var site = new PluginSite())
            {
                site.Api.ImportATRules(site.WriteComplianceRules(), false, false, null, null, null, null, null);
                string folder = Path.Combine(site.Folder, "export");

                site.Api.ExportRules(folder);

                // One file is written for each kind, eleven in all, even for kinds with no rules.
                Assert.Equal(11, Directory.GetFiles(folder, "*.json").Length);
                var events = JArray.Parse(File.ReadAllText(Path.Combine(folder, "windowseventlog.json")));
                Assert.Equal(new[] { "EVT_LOGON_APPLICATION", "EVT_LOGON_SECURITY" }, events.Select(r => (string)r["name"]));
                var ps = JArray.Parse(File.ReadAllText(Path.Combine(folder, "ps.json")));
                // The only PS rule is exported with its two parameter rows nested inside it.
                Assert.Equal(2, ps.Single()["omegasdkrulepsparams"].Count());
                // A kind with no rules still gets a file, holding an empty array.
                Assert.Empty(JArray.Parse(File.ReadAllText(Path.Combine(folder, "vmwareevent.json"))));
            }
        }
    }
}
