/*
 * Exercises the Microsoft 365 helpers, which are extension methods on a CMDB node entity, its
 * Azure credential and a PowerShell Runspace. They build quoted script variables, check a node's
 * settings, connect Exchange Online and SharePoint Online, list Teams channels and post a Teams
 * message to a workflow URL. Each test builds its node from Azure() and Node(), and opens and
 * disposes its own runspace through Open(), so no session state is shared. One test runs the
 * example program under mono and reads its stdout. Others move or create files beside the program
 * and restore them in finally blocks, so a failed assert cannot affect later tests.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using PelvatraAtlasWebApiData;
using PelvatraCommon;
using PelvatraCommonWebApiData;
using TeamsWorkflow;
using Xunit;

namespace BelvaNix.Tests
{
    /// <summary>
    /// The program's folder (Utilities.GetCurrentAssemblyDirectory) is this test's output folder:
    /// it holds the example's EXTRA\MSGraphEmail.dll and the stand-in tenant's Microsoft365.json.
    /// </summary>
    public class BelvaNixTests
    {
        /// <summary>
        /// A credential with every field set. Tests blank one field at a time to reach each check.
        /// The AzureCloudInstance of 2 is expected to appear as the quoted string '2' in the script
        /// variables.
        /// </summary>
        private static OmegaCredentialAzure Azure() => new OmegaCredentialAzure { ApplicationId = "app-1", DirectoryId = "tenant-1", CertificateThumbPrint = "AB12", AzureCloudInstance = 2 };

        /// <summary>
        /// Passing null for azure gives a node with no credentials at all, which the node check
        /// reports as a missing Azure credential. organization and spUrl can be set to null or
        /// empty to reach the other checks.
        /// </summary>
        private static OmegaCMDBXEntity Node(OmegaCredentialAzure azure, string organization = "contoso.onmicrosoft.com", string spUrl = "contoso.sharepoint.com")
        {
            return new OmegaCMDBXEntity
            {
                name = "CONTOSO",
                office365 = new OmegaCMDBXEntityPropOffice365 { Organization = organization, SPUrl = spUrl },
                credentials = azure == null ? null : new List<OmegaCredential> { new OmegaCredential { kind = "azure", azure = azure } },
            };
        }

        /// <summary>
        /// A runspace must be opened before scripts or SessionStateProxy can use it. The caller
        /// owns the runspace and disposes it.
        /// </summary>
        private static Runspace Open()
        {
            Runspace runspace = RunspaceFactory.CreateRunspace();
            runspace.Open();
            return runspace;
        }

        [Fact]
        public void ExampleDoesTheCallersPartFromItsStart()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BelvaNixExample.exe");
            // The exe path is quoted so a base directory containing spaces stays one argument.
            // Only stdout is redirected, and it is read to the end before WaitForExit, so the
            // child cannot block on a full pipe.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            // MONO_IOMAP=all lets Mono resolve backslash separators and case-insensitive file
            // names used by the program.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            string output;
            using (Process process = Process.Start(start))
            {
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }

            Assert.Contains("$SharePointURL = 'https://contoso.sharepoint.com/sites/O''Neil'", output);
            Assert.Contains("Node 'SRV01' is not a Windows Server", output);
            Assert.Contains("Exchange Online: connected", output);
            Assert.Contains("SharePoint Online: connected", output);
            Assert.Contains("Teams channel: Operations / General (19:general-operations@thread.tacv2)", output);
            Assert.Contains("Teams channel: Operations / Alerts (19:alerts-operations@thread.tacv2)", output);
            // Thirty-six characters of hex digits and dashes is the length of a GUID in its
            // default format.
            Assert.Matches("Teams message posted: [0-9a-f-]{36}", output);
        }

        [Fact]
        public void ScriptVariablesQuoteEveryValueAndDefineItInTheRunspace()
        {
            OmegaCredentialAzure azure = Azure();
            azure.CertificateThumbPrint = null;
            OmegaCMDBXEntity node = Node(azure, "O'Neil \u2019Traders", "http://o.sharepoint.com");

            string variables = node.GetMicrosoft365ScriptVariables();
            // Both the apostrophe and the right single quotation mark are doubled, because
            // PowerShell treats both as quote characters inside single-quoted strings. The
            // runspace read below gets the original text back.
            Assert.Contains("$organization = 'O''Neil \u2019\u2019Traders'", variables);
            // A null thumbprint becomes an empty quoted string rather than being left out.
            Assert.Contains("$thumbprint = ''", variables);
            Assert.Contains("$cloudinstance = '2'", variables);
            Assert.Contains("$SharePointURL = 'http://o.sharepoint.com'", variables);
            Assert.Contains("$SharePointURL = 'https://x.sharepoint.com'", node.GetMicrosoft365ScriptVariables("x.sharepoint.com"));
            // The credential alone yields no organization variable, because that value comes from
            // the node.
            Assert.DoesNotContain("$organization", azure.GetMicrosoft365ScriptVariables());

            using (Runspace runspace = Open())
            {
                string reason = null;
                // reason is passed by ref: it receives the explanation when the call fails, and
                // here it doubles as the assert message.
                Assert.True(runspace.GetMicrosoft365ScriptVariables(node, ref reason), reason);
                Assert.Equal("O'Neil \u2019Traders", runspace.SessionStateProxy.GetVariable("organization"));
                Assert.Equal("app-1", runspace.SessionStateProxy.GetVariable("applicationID"));
            }
        }

        [Fact]
        public void NodeCheckReportsTheFirstMissingSetting()
        {
            string result;
            // The checks stop at the first failure, taken in this order: entity type, then Azure
            // credential, then tenant id. Each failure gets its own message.
            Assert.False(new OmegaCMDBXEntity { name = "SRV01", entity_type = "Windows Server" }.TestMicrosoft365Node(out result));
            Assert.Equal("Node 'SRV01' is not a Windows Server", result);

            Assert.False(Node(null).TestMicrosoft365Node(out result));
            Assert.Equal("Missing Azure credential for Node 'CONTOSO'", result);

            OmegaCredentialAzure azure = Azure();
            azure.DirectoryId = "";
            Assert.False(Node(azure).TestMicrosoft365Node(out result));
            Assert.Equal("Microsoft 365 Unit 'CONTOSO' is not configured (Missing Directory/Tenant Id)", result);

            // A null organization still passes the node check and leaves result empty. Connecting
            // Exchange Online is what requires it, as the next test shows.
            Assert.True(Node(Azure(), organization: null).TestMicrosoft365Node(out result));
            Assert.Equal("", result);
        }

        [Fact]
        public void ConnectingReportsMissingSettingsAndTheScriptsErrors()
        {
            using (Runspace runspace = Open())
            {
                string reason = null;
                Assert.False(runspace.ConnectExchangeOnline(Node(Azure(), organization: ""), ref reason));
                Assert.Equal("Microsoft 365 Unit 'CONTOSO' is not configured (Missing Organization Name)", reason);

                // Passing a host argument does not stand in for the node's own SharePoint URL. The
                // node's setting is still required.
                Assert.False(runspace.ConnectSharePointOnline(Node(Azure(), spUrl: null), "x.sharepoint.com", ref reason));
                Assert.Equal("Microsoft 365 Unit 'CONTOSO' is not configured (Missing SharePoint URL)", reason);

                OmegaCredentialAzure azure = Azure();
                azure.CertificateThumbPrint = null;
                // Every setting is present except the thumbprint, so the failure comes from the
                // connection script itself. Only the false return is asserted.
                Assert.False(runspace.ConnectExchangeOnline(Node(azure), ref reason));
            }
        }

        [Fact]
        public void TeamChannelsDisconnectTeamsAfterwardsAndStayEmptyWhenTeamsDoesNotConnect()
        {
            using (Runspace runspace = Open())
            {
                string reason = null;
                List<TeamChannel> channels;
                // Channels come back in the order General then Alerts, and both belong to the
                // Operations team.
                Assert.True(runspace.GetTeamChannels(Azure(), out channels, ref reason), reason);
                Assert.Equal(new[] { "General", "Alerts" }, channels.Select(c => c.ChannelName));
                Assert.All(channels, c => Assert.Equal("Operations", c.TeamName));

                Collection<PSObject> results = null;
                // After GetTeamChannels returns, the runspace no longer holds a Teams connection,
                // so Get-Team fails with a message naming Connect-MicrosoftTeams.
                Assert.False(runspace.RunScript("Get-Team", ref results, ref reason));
                Assert.Contains("Connect-MicrosoftTeams", reason);

                OmegaCredentialAzure azure = Azure();
                azure.DirectoryId = null;
                // When the call fails, channels is an empty list rather than null, so callers can
                // enumerate it without a check.
                Assert.False(runspace.GetTeamChannels(azure, out channels, ref reason));
                Assert.Empty(channels);
            }
        }

        [Fact]
        public void PostedMessageIdIsTheWorkflowsAndAMissingMSGraphEmailIsReported()
        {
            using (Runspace runspace = Open())
            using (var workflow = new Workflow())
            {
                string reason = null, messageId;
                var payload = new Dictionary<string, string> { { "text", "Disk C: is full" } };
                Assert.True(runspace.PostTeamsMessage(Azure(), workflow.Url, payload, out messageId, ref reason, "scope/.default"), reason);
                // The returned id is the one the workflow gave for its single recorded post. The
                // recorded body is the payload serialized as a JSON object.
                Assert.Equal(workflow.Messages.Single().Value, messageId);
                Assert.Equal("{\"text\":\"Disk C: is full\"}", workflow.Messages.Single().Key);

                string dll = Path.Combine(Utilities.GetCurrentAssemblyDirectory(), "EXTRA", "MSGraphEmail.dll");
                // The DLL is moved aside, and the finally block moves it back even if the assert
                // fails.
                File.Move(dll, dll + ".away");
                try
                {
                    // A missing DLL raises MyUserException rather than returning false with a
                    // reason.
                    var ex = Assert.Throws<MyUserException>(() => runspace.PostTeamsMessage(Azure(), workflow.Url, payload, out messageId, ref reason, "scope/.default"));
                    Assert.Equal("Missing MSGraphEmail.dll", ex.Message);
                }
                finally
                {
                    File.Move(dll + ".away", dll);
                }
            }
        }

        [Fact]
        public void MissingScriptIsReportedAndAScriptBesideTheProgramComesFirst()
        {
            // An unknown resource name throws, and the message names the resource.
            var ex = Assert.Throws<MyUserException>(() => PSExtensions.GetPSResource("ConnectIntune.ps"));
            Assert.Equal("Could not load resource: ConnectIntune.ps", ex.Message);

            bool embedded;
            // The out flag reports where the text came from: true for the embedded resource, false
            // for a file in the PS folder beside the program.
            Assert.StartsWith("# Connects Exchange Online", PSExtensions.GetPSResource("ConnectExchange.ps", out embedded));
            Assert.True(embedded);

            string folder = Path.Combine(Utilities.GetCurrentAssemblyDirectory(), "PS");
            Directory.CreateDirectory(folder);
            try
            {
                // A file in the PS folder takes precedence over the embedded copy. The folder is
                // deleted in the finally block so later lookups see the embedded text again.
                File.WriteAllText(Path.Combine(folder, "ConnectExchange.ps"), "Connect-ExchangeOnline -AppId $applicationID");
                Assert.Equal("Connect-ExchangeOnline -AppId $applicationID", PSExtensions.GetPSResource("ConnectExchange.ps", out embedded));
                Assert.False(embedded);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
