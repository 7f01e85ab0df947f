using System;
using System.Collections.Generic;
using System.Linq;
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
                Assert.Equal(1, bku.skipped);
                Assert.Equal(0, bku.failed);
                Assert.Equal("EVT_LOGON_APPLICATION,EVT_LOGON_SECURITY", bku.definedRules["EVT_LOGON"]);
                Assert.Equal("Server=SQL01;Database=ARC\tlogs", bku.repository["ARC_SQL01_ARC_LOGS"]);
                Assert.Equal(6, bku.gso.Count);
                Assert.Equal("Windows Event Log", bku.gso.First(g => g.name == "EVT_LOGON_SECURITY").AT_top_folderPath);

                var names = site.Api.GetList("*").Select(r => r.name + ":" + r.type);
                Assert.Equal(new[] { "EVT_LOGON_APPLICATION:WINDOWSEVENTLOG", "EVT_LOGON_SECURITY:WINDOWSEVENTLOG", "PS_CHECK:PS", "SHR_DATA:WINDOWSNETWORKSHARE", "SYS_AUTH:SYSLOG", "WCP_LOGON:WINDOWSCOMPLIANCE" }, names);

                Assert.True(site.Api.ImportATRules(xml, false, false, null, null, null, null, null));
                Assert.Equal(0, site.Host.bku.added);
                Assert.Equal(7, site.Host.bku.skipped);
            }
        }
    }
}
