using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using PelvatraComplianceAutomator_DATA.Models;
using PelvatraOmegaCommon;
using Xunit;

namespace Plugin.Tests
{
    public class ImportTests
    {
        [Fact]
        public void ComplianceBackupRulesAreWrittenByKindAndCounted()
        {
            using (var site = new PluginSite())
            {
                string xml = site.WriteComplianceRules();
                Assert.True(site.Api.ImportATRules(xml, false, false, null, null, null, null, null));

                ImportBKUSummary bku = site.Host.bku;
                Assert.Equal(6, bku.added);
                Assert.Equal(0, bku.skipped);
                Assert.Equal(0, bku.failed);
                Assert.Equal(new[] { "WMI_DISK" }, bku.wmi);
                Assert.Equal("EVT_LOGON_APPLICATION,EVT_LOGON_SECURITY", bku.definedRules["EVT_LOGON"]);
                Assert.Equal("Server=SQL01;Database=ARC\tlogs", bku.repository["ARC_SQL01_ARC_LOGS"]);
                Assert.Equal(6, bku.gso.Count);
                Assert.Equal("Windows Event Log", bku.gso.First(g => g.name == "EVT_LOGON_SECURITY").AT_top_folderPath);

                var names = site.Api.GetList("*").Select(r => r.name + ":" + r.type);
                Assert.Equal(new[] { "EVT_LOGON_APPLICATION:WINDOWSEVENTLOG", "EVT_LOGON_SECURITY:WINDOWSEVENTLOG", "PS_CHECK:PS", "SHR_DATA:WINDOWSNETWORKSHARE", "SYS_AUTH:SYSLOG", "WCP_LOGON:WINDOWSCOMPLIANCE" }, names);

                using (var db = site.OpenDatabase())
                {
                    var evt = db.omegasdkrules.OfType<OmegaSDKRuleWindowsEventLogTable>().Single(r => r.name == "EVT_LOGON_SECURITY");
                    Assert.Equal(new object[] { "Security", "Audit Failure,Error,Critical", "4625", "logon failure", 2, true, "09:00:00", "18:00:00", 2, 1, 5, "Security" },
                        new object[] { evt.log_name, evt.severity, evt.event_id, evt.event_message, evt.event_message_if_condition, evt.event_message_match_case, evt.StartTime, evt.EndTime, evt.ignore_past, evt.past_unit, evt.alert_if_more_than, evt.folderPath });
                    var wcp = db.omegasdkrules.OfType<OmegaSDKRuleWindowsComplianceTable>().Single();
                    Assert.Equal(new object[] { "logon", 2, "logon", 2, 0, true, "ARC_SQL01_ARC_LOGS", 3, "//Data" },
                        new object[] { wcp.archive_event_message, wcp.archive_event_message_if_condition, wcp.archive_event_source, wcp.archive_event_source_if_condition, wcp.archive_event_user_if_condition, wcp.archive_audit_failure, wcp.repository, wcp.method, wcp.use_data_xpath });
                    var sys = db.omegasdkrules.OfType<OmegaSDKRuleSYSLOGTable>().Single();
                    Assert.Equal(new object[] { "Security/Authorization,Cron", "Error,Warning", "denied", 2 }, new object[] { sys.message_facility, sys.message_priority, sys.alert_contain_value, sys.alert_if_condition });
                    var ps = db.omegasdkrules.OfType<OmegaSDKRulePSTable>().Include(r => r.omegasdkrulepsparams).Single();
                    Assert.Equal(new[] { "Mode=Full", "Name=Spooler" }, ps.omegasdkrulepsparams.Select(p => p.name + "=" + p.value).OrderBy(p => p));
                    Assert.Equal(ps.calculateCheckSum(), ps.record_header.md5_checksum);
                }

                Assert.True(site.Api.ImportATRules(xml, false, false, null, null, null, null, null));
                Assert.Equal(0, site.Host.bku.added);
                Assert.Equal(6, site.Host.bku.skipped);
            }
        }

        [Fact]
        public void SimulationCountsAndRenamesWithTheSuffixButWritesNone()
        {
            using (var site = new PluginSite())
            {
                Assert.True(site.Api.ImportATRules(site.WriteComplianceRules(), false, true, null, null, null, null, "_B"));

                Assert.Equal(6, site.Host.bku.added);
                Assert.Equal("SYS_AUTH_B", site.Host.bku.dictOld2NewRules["SYS_AUTH"]);
                Assert.Contains(site.Host.bku.gso, g => g.name == "WCP_LOGON_B");
                Assert.Empty(site.Api.GetList("*"));
            }
        }

        [Fact]
        public void GuardianEventLogRulesAreImportedOnePerLogWhenNamed()
        {
            using (var site = new PluginSite())
            {
                string xml = site.Write("VALNEVO_GUARDIAN_MONITOR_RULE.xml", @"<ROWS>
<ROW><NAME>GEV_DISK</NAME><RULE_DEF_1>0	0	0	1	1	0	0	1</RULE_DEF_1><RULE_DEF_2>Event With ID Greater Than 10 to Less Than 20</RULE_DEF_2></ROW>
<ROW><NAME>GEV_MULTI</NAME><RULE_DEF_1>0	0	0	1	0	1	0	1</RULE_DEF_1><RULE_DEF_2>Event With ID &lt;&gt; 7</RULE_DEF_2></ROW>
<ROW><NAME>GEV_OTHER</NAME><RULE_DEF_1>0	0	0	1	0	1</RULE_DEF_1></ROW>
</ROWS>");
                Assert.True(site.Api.ImportWindowsEventRules(xml, false, false, new List<string> { "GEV_DISK", "GEV_MULTI_SYSTEM" }));

                Assert.Equal(2, site.Host.bku.added);
                using (var db = site.OpenDatabase())
                {
                    var rules = db.omegasdkrules.OfType<OmegaSDKRuleWindowsEventLogTable>().OrderBy(r => r.name).ToList();
                    Assert.Equal(new[] { "GEV_DISK:System:11-19:Warning,Error", "GEV_MULTI_SYSTEM:System:-7:Warning" },
                        rules.Select(r => r.name + ":" + r.log_name + ":" + r.event_id + ":" + r.severity));
                }
            }
        }
    }
}
