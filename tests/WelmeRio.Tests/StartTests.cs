using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

namespace WelmeRio.Tests
{
    public class StartTests
    {
        private static string[] ReadCsv(string path) => File.ReadAllLines(path).Skip(1).ToArray();

        [Fact]
        public void UsagePrintsEachFormOfTheCommandLine()
        {
            using (var site = new ImportSite())
            {
                Assert.Equal(0, site.Run(null, "/?"));
                Assert.Contains("Usage: WelmeRio.exe /bku=xxxx [/overwrite] [/simulate] [/objects=xxxxx] [/engine_alias=xxxx] [/relator] [/production | /test_mode] [/csv=xxxxx]", site.Output);
                Assert.Equal(7, site.Output.Split('\n').Count(l => l.StartsWith("Usage: ")));
            }
        }

        [Theory]
        [InlineData("/production", new[] { "REL_DISK_SPACE,0", "REL_SERVICES,0" })]
        [InlineData("/test_mode", new[] { "REL_CPU_BUSY,1", "REL_EVENT_LOG,1" })]
        [InlineData(null, new[] { "REL_DISK_SPACE,0", "REL_CPU_BUSY,1", "REL_SERVICES,0", "REL_EVENT_LOG,1" })]
        public void RelatorListWritesTheRelatorsOfTheModeAsked(string mode, string[] rows)
        {
            using (var site = new ImportSite())
            {
                string bku = site.MakeBackup("GUARDIAN", "GUARDIAN_SITE.BKU");
                string csv = site.PathOf("relators.csv");
                string[] args = { "/bku=" + bku, "/relator", mode, "/csv=" + csv };
                Assert.Equal(0, site.Run(null, args.Where(a => a != null).ToArray()));
                Assert.Equal(rows, ReadCsv(csv));
            }
        }

        [Fact]
        public void TheMagicWordExpandsTheRowFilesOfItsProductOnly()
        {
            using (var site = new ImportSite())
            {
                string csv = site.PathOf("relators.csv");
                Assert.Equal(0, site.Run(null, "/bku=" + site.MakeBackup("GUARDIAN", "SQL_SITE.BKU"), "/relator", "/csv=" + csv));
                Assert.Equal(new[] { "REL_SQL_JOBS,0" }, ReadCsv(csv));

                string other = "EXCHANGE_" + Guid.NewGuid().ToString("N") + ".BKU";
                Assert.Equal(1, site.Run(null, "/bku=" + site.MakeBackup("GUARDIAN", other), "/relator", "/csv=" + csv));
                Assert.Contains(other + " is not a backup of this product", File.ReadAllText(ImportSite.ImportantLog));
            }
        }

        [Fact]
        public void ABackupNamedForNoKnownProductIsRefused()
        {
            using (var site = new ImportSite())
            {
                string name = "SITE_" + Guid.NewGuid().ToString("N") + ".BKU";
                string csv = site.PathOf("relators.csv");
                Assert.Equal(1, site.Run(null, "/bku=" + site.MakeBackup("GUARDIAN", name), "/relator", "/csv=" + csv));
                Assert.Contains("Unrecognized BKU file: " + name.ToUpper(), File.ReadAllText(ImportSite.ImportantLog));
                Assert.False(File.Exists(csv));
            }
        }

        [Fact]
        public void AFileThatIsNoArchiveIsReported()
        {
            using (var site = new ImportSite())
            {
                string bku = site.PathOf("GUARDIAN_" + Guid.NewGuid().ToString("N") + ".BKU");
                File.WriteAllText(bku, "not an archive");
                Assert.Equal(1, site.Run(null, "/bku=" + bku, "/relator", "/csv=" + site.PathOf("relators.csv")));
                Assert.Contains(bku + " is not a backup file", File.ReadAllText(ImportSite.ImportantLog));
            }
        }

        [Fact]
        public void AWorkOrderFileAndStandardInputGiveTheSameRun()
        {
            using (var site = new ImportSite())
            {
                string options = JsonConvert.SerializeObject(new { bku = site.MakeBackup("GUARDIAN", "GUARDIAN_SITE.BKU"), magic = -6007 });
                string workOrder = site.PathOf("import.wo");
                File.WriteAllText(workOrder, options);

                Assert.Equal(0, site.Run(null, "/wo:" + workOrder, "/relator", "/test_mode", "/csv=" + site.PathOf("wo.csv")));
                Assert.False(File.Exists(workOrder));
                Assert.Equal(0, site.Run(options, "/relator", "/test_mode", "/csv=" + site.PathOf("stdin.csv")));

                Assert.Equal(new[] { "REL_CPU_BUSY,1", "REL_EVENT_LOG,1" }, ReadCsv(site.PathOf("wo.csv")));
                Assert.Equal(ReadCsv(site.PathOf("wo.csv")), ReadCsv(site.PathOf("stdin.csv")));
            }
        }

        [Fact]
        public void OptionsOnStandardInputThatAreNoJsonAreRefused()
        {
            using (var site = new ImportSite())
            {
                int before = File.Exists(ImportSite.ImportantLog) ? File.ReadAllLines(ImportSite.ImportantLog).Length : 0;
                Assert.Equal(1, site.Run("bku=GUARDIAN.BKU", "/relator", "/csv=" + site.PathOf("relators.csv")));
                string[] logged = File.ReadAllLines(ImportSite.ImportantLog).Skip(before).ToArray();
                Assert.Contains(logged, l => l.EndsWith("FATAL WelmeRio.Program - Invalid data read from standard input"));
                Assert.Contains(logged, l => l.EndsWith("ERROR WelmeRio.Program - Invalid data read from standard input"));
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AWorkOrderNamesTheObjectsInAListOrAFile(bool inFile)
        {
            using (var site = new ImportSite())
            {
                string objects = "REL_SERVICES; rel_cpu_*";
                if (inFile)
                {
                    File.WriteAllLines(site.PathOf("objects.txt"), new[] { "REL_SERVICES", "", "  rel_cpu_*  " });
                    objects = "@" + site.PathOf("objects.txt");
                }
                string workOrder = site.PathOf("import.wo");
                File.WriteAllText(workOrder, JsonConvert.SerializeObject(new { bku = site.MakeBackup("GUARDIAN", "GUARDIAN_SITE.BKU"), magic = -6007, explicit_objects = objects }));

                Assert.Equal(0, site.Run(null, "/wo=" + workOrder, "/relator", "/csv=" + site.PathOf("relators.csv")));
                Assert.Equal(new[] { "REL_CPU_BUSY,1", "REL_SERVICES,0" }, ReadCsv(site.PathOf("relators.csv")));
            }
        }
    }
}
