/*
 * Runs the demo-site program on a fresh DemoSite and checks its effects. These include the
 * DEMO_SITE switch in the engine config, the template it writes, the rows it loads into the
 * shared, forecaster and Omega databases, and the work orders it writes for history. Alert work
 * orders are read with ReadWO and flattened into fire events. Performance work orders are
 * XML-deserialized and sorted by request time, so the first one is the earliest tick. Times are
 * compared after ToUniversalTime, so values of local and UTC kind compare alike.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using AAM_DAL;
using AAM_DATA.Models;
using AAMCommon;
using AAMWO;
using AOF_DAL;
using AOF_DATA.Models;
using AOFWO;
using PelvatraAtlas_DAL;
using PelvatraDataCommon;
using PelvatraGSO_DAL;
using PelvatraOmega_DAL;
using Xunit;

namespace DemoSite.Tests
{
    public class DemoSiteTests
    {
        private static string DemoSiteSetting(DemoSite site)
        {
            // Opens the engine's config file by its path rather than this test process's own
            // configuration, to read the DEMO_SITE value the program sets.
            var map = new ExeConfigurationFileMap { ExeConfigFilename = site.EngineConfig };
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).AppSettings.Settings["DEMO_SITE"].Value;
        }

        private static List<FireEventReq> ReadAlertWorkOrders(DemoSite site)
        {
            var events = new List<FireEventReq>();
            foreach (string wo in site.WorkOrders(site.AamHome))
            {
                // Every entry is cast to FireEventReq, so any other entry type in an alert work
                // order would make Cast throw.
                Assert.True(AAMWorkOrder.ReadWO(wo, false, AAMWorkOrder.AAMWorkOrderType.MIXED_REQ, out string vendor, out _, out string server, out List<WOBase> list, out string err, out _), err);
                Assert.Equal(Environment.MachineName, server);
                events.AddRange(list.Cast<FireEventReq>());
            }
            return events;
        }

        private static List<WorkOrder> ReadPerformanceWorkOrders(DemoSite site)
        {
            var serializer = new XmlSerializer(typeof(WorkOrder));
            // The sort on request_datetime_utc lets callers take First() as the earliest tick.
            return site.WorkOrders(site.AofHome).Select(wo =>
            {
                using (var stream = File.OpenRead(wo))
                    return (WorkOrder)serializer.Deserialize(stream);
            }).OrderBy(m => m.request_datetime_utc).ToList();
        }

        [Fact]
        public void FillsTheSiteWithTheDemoData()
        {
            using (var site = new DemoSite())
            {
                // A second run replaces what the first one loaded (and goes on to the rules).
                Assert.Equal(0, site.Run());
                // The template is deleted between the runs so the check below sees the file
                // written by the second run.
                File.Delete(site.Template);
                Assert.Equal(0, site.Run());

                Assert.Equal("YES", DemoSiteSetting(site));
                Assert.Contains("\"PRF_CPU_OVERLOAD\"", File.ReadAllText(site.Template));
                // A plain run without switches leaves no work orders in either folder.
                Assert.Empty(site.WorkOrders(site.AamHome));
                Assert.Empty(site.WorkOrders(site.AofHome));

                string shared = CopiaSettings.SqliteJson(site.SharedDatabase, false);
                Assert.True(AAM_COPIA.Initialize(CopiaDbType.SQLite, shared));
                Assert.True(PelvatraAtlas_COPIA.Initialize(PelvatraAtlas_DBType.SQLITE, shared, null));
                Assert.True(AOF_COPIA.Initialize(CopiaDbType.SQLite, CopiaSettings.SqliteJson(site.AofDatabase, false)));
                // The GSO context still points at the Omega database set up by the DemoSite
                // constructor.
                Assert.Equal(new[] { "COLDSPRING", "NYC", "YONKER" }, PelvatraGSO_COPIA.GetDbContext().omegalocations.Select(m => m.name).OrderBy(m => m).ToArray());
                using (var context = PelvatraAtlas_COPIA.GetDbContext())
                {
                    Assert.Equal(6, context.networkgroups.Count());
                    Assert.Equal(49 + 2 + 6, context.entitys.Count());
                    Assert.Equal(4, context.monitoringgroups.Count());
                }
                using (var context = AAM_COPIA.GetDbContext())
                {
                    Assert.Equal(2, context.alerts.OfType<AlertEmailTable>().Count());
                    Assert.Equal("BACKBONE NETWORK", context.maps.OfType<TopologyMapTable>().Single().name);
                }
                using (var context = AOF_COPIA.GetDbContext())
                {
                    Assert.Equal(1, context.bookmarks.OfType<BookmarkDashboardTable>().Count());
                    Assert.Equal(2, context.bookmarks.OfType<BookmarkPerfGraphTable>().Count());
                    Assert.Equal(1, context.bookmarks.OfType<BookmarkSLATable>().Count());
                    Assert.Equal(1, context.perfviewlayouts.Count());
                }
                using (var context = PelvatraOmega_COPIA.GetDbContext())
                {
                    // Two relators are expected, with 1 and 4 rules; sorting the counts makes the
                    // comparison independent of row order.
                    Assert.Equal(new[] { 1, 4 }, context.omegarelators.Select(m => m.omegarelatorrules.Count).OrderBy(m => m).ToArray());
                }
            }
        }

        [Fact]
        public void WritesHistoryAsWorkOrders()
        {
            using (var site = new DemoSite())
            {
                // With /lookback:1 and /interval:60, the ticks are an hour apart, starting at
                // midnight one day back.
                Assert.Equal(0, site.Run("/lookback:1", "/interval:60"));

                List<FireEventReq> events = ReadAlertWorkOrders(site);
                DateTime yesterday = DateTime.Now.Date.AddDays(-1);
                // The event at 04:00 yesterday is matched exactly, after both sides are converted
                // to UTC.
                FireEventReq cpu = events.Single(m => m.Rule == "PRF_CPU_OVERLOAD" && m.EventTime.ToUniversalTime() == yesterday.AddHours(4).ToUniversalTime());
                Assert.Equal("570_WASH_2ND_FLR_ANNEX_A_SERVER_0_3", cpu.Machine);
                Assert.Equal("DEMO SERVER HEALTH", cpu.Relator);
                // The count of 2 comes from the occurrence seeded on the performance rules.
                Assert.Equal(2, cpu.AlertAfterOccurTimes);
                FireEventReq down = events.Single(m => m.Machine == "192.168.2.1" && m.EventTime.ToUniversalTime() == yesterday.AddHours(8).ToUniversalTime());
                Assert.Equal("Failed to reach server 192.168.2.1", down.Summary);
                Assert.Equal("Check the network", down.ConsoleComment);
                // The summary and SLA flag come from the seeded connectivity rule, whose console
                // comment is carried into the event.
                Assert.True(down.SLA);

                // One performance work order a tick, from midnight a day ago up to now.
                List<WorkOrder> history = ReadPerformanceWorkOrders(site);
                Assert.Equal(yesterday.ToUniversalTime(), history.First().request_datetime_utc.ToUniversalTime());
                // Hourly ticks from yesterday's midnight up to now give at least 24 work orders.
                Assert.True(history.Count >= 24);
                Func<int, double> alive = hour => history.Single(m => m.request_datetime_utc.ToUniversalTime() == yesterday.AddHours(hour).ToUniversalTime())
                    .counters.Single(m => m.machine == "192.168.2.1").counters.Single(m => m.perf_instance == "192.168.2.1@SNMP").data.Single().metric;
                // The reachability metric is 1 at 07:00, 0 at 08:00 and 09:00, and 1 again at
                // 10:00, so the outage lines up with the down event at 08:00.
                Assert.Equal(new[] { 1.0, 0, 0, 1 }, new[] { alive(7), alive(8), alive(9), alive(10) });
            }
        }

        [Fact]
        public void TakesTheTestRulesOfTheFileGiven()
        {
            using (var site = new DemoSite())
            {
                string rules = Path.Combine(site.Folder, "rules.json");
                File.WriteAllText(rules, @"[ { ""vendor"": ""Pelvatra Omega Baseline"", ""rule"": ""PRF_RAM_SHORTAGE"", ""summary_broken"": ""Paging on $MACHINE$"", ""message_broken"": ""$VALUE$"",
                    ""events"": [ { ""machines"": [ ""570_WASH_BASEMENT_SERVER_0_2"" ], ""event_times"": [ { ""start_event_time"": ""22:00"", ""end_event_time"": ""02:00"" } ], ""value"": 99 } ] } ]");

                // Without the alert mechanism's WO folder the first alert work order fails, and the run ends there.
                string aamWO = Path.Combine(site.AamHome, "WO");
                Directory.Delete(aamWO);
                Assert.Equal(0, site.Run("/json:" + rules, "/lookback:1", "/interval:60"));
                // The log sits beside the test binaries and is shared across runs, so the test
                // checks that it contains the expected line.
                Assert.Contains("Failed to write out WO: " + site.AamHome + @"\WO\", File.ReadAllText(DemoSite.Log));
                // The run stopped at the failed alert work order, so no performance work orders
                // were written either.
                Assert.Empty(site.WorkOrders(site.AofHome));

                Directory.CreateDirectory(aamWO);
                Assert.Equal(0, site.Run("/json:" + rules, "/lookback:1", "/interval:60"));

                // The window runs across midnight: the 22:00 and 23:00 ticks of a day, the 0:00 and 1:00 ticks of the next.
                List<FireEventReq> events = ReadAlertWorkOrders(site);
                // Converting to UTC and then back to local time normalizes the DateTime kind
                // before the local hour is taken.
                Assert.Equal(new[] { 0, 1, 22, 23 }, events.Select(m => m.EventTime.ToUniversalTime().ToLocalTime().Hour).Distinct().OrderBy(h => h));
                Assert.All(events, m => Assert.Equal("Paging on 570_WASH_BASEMENT_SERVER_0_2", m.Summary));
                // A run given rules with /json does not write the template.
                Assert.False(File.Exists(site.Template));
            }
        }

        [Fact]
        public void StopsAtABadIntervalBeforeTouchingAnything()
        {
            using (var site = new DemoSite())
            {
                // A non-numeric interval still gives exit code 0, so the checks below must show
                // that nothing changed: DEMO_SITE is still NO, and there is no template, no shared
                // database and no locations.
                Assert.Equal(0, site.Run("/lookback:1", "/interval:hourly"));

                Assert.Equal("NO", DemoSiteSetting(site));
                Assert.False(File.Exists(site.Template));
                Assert.False(File.Exists(site.SharedDatabase));
                Assert.Empty(PelvatraGSO_COPIA.GetDbContext().omegalocations);
            }
        }
    }
}
