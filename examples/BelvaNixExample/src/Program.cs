/*
 * Builds an Azure credential and a Microsoft 365 node in memory, prints the script variables of
 * each, and checks the node with TestMicrosoft365Node, ending with exit code 1 if it fails. It
 * then opens one PowerShell runspace and runs the BelvaNix calls on it in turn. Exchange Online
 * and SharePoint Online are each connected and then disconnected, the Teams channels for the
 * credential are listed, and a message is posted to a workflow URL. A single reason string is
 * passed by reference to every call, and its text is printed for any step that returns false.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation.Runspaces;
using BelvaNix;
using PelvatraAtlasWebApiData;
using PelvatraCommon;
using PelvatraCommonWebApiData;
using TeamsWorkflow;

namespace BelvaNixExample
{
    /// <summary>
    /// The caller's part of BelvaNix, on a Microsoft 365 node and an Azure credential that it builds:
    /// the script variables of both, the check of a node without Microsoft 365 settings, Exchange
    /// Online and SharePoint Online connected and disconnected, the Teams channels, a Teams message
    /// posted to a workflow, and a script that is missing.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // The credential is kept in its own variable because its script variables are printed
            // and it is passed alone to the Teams calls, besides sitting in the node's credential
            // list.
            var azure = new OmegaCredentialAzure
            {
                ApplicationId = "3f2b8c1d-5e6a-4b7c-9d0e-1f2a3b4c5d6e",
                DirectoryId = "a1b2c3d4-e5f6-4a7b-8c9d-0e1f2a3b4c5d",
                CertificateThumbPrint = "8E3B6F0C2D4A1B5C7E9F0A2B4C6D8E0F1A3B5C7D",
                AzureCloudInstance = 0,
            };
            // The node gets the Microsoft365Unit entity type, office365 settings and an azure-kind
            // credential, and only its check decides whether the program goes on.
            var node = new OmegaCMDBXEntity
            {
                name = "CONTOSO",
                entity_type = Constants.Microsoft365Unit,
                office365 = new OmegaCMDBXEntityPropOffice365 { Organization = "contoso.onmicrosoft.com", SPUrl = "contoso.sharepoint.com/sites/O'Neil" },
                credentials = new List<OmegaCredential> { new OmegaCredential { kind = "azure", azure = azure } },
            };

            Console.WriteLine("Script variables of node {0}:", node.name);
            Console.Write(node.GetMicrosoft365ScriptVariables());
            Console.WriteLine("Script variables of its Azure credential:");
            Console.Write(azure.GetMicrosoft365ScriptVariables());

            string result;
            // A server of another entity type and without office365 settings shows the message
            // TestMicrosoft365Node gives for such a node; its failure is only printed, unlike a
            // failure of the Microsoft 365 node below.
            var server = new OmegaCMDBXEntity { name = "SRV01", entity_type = "Windows Server" };
            if (!server.TestMicrosoft365Node(out result))
                Console.WriteLine(result);
            if (!node.TestMicrosoft365Node(out result))
            {
                Console.WriteLine(result);
                return 1;
            }

            // The runspace is opened once, so each connect, disconnect and Teams call runs in the
            // same PowerShell session; the using block closes it after the workflow is disposed.
            using (Runspace runspace = RunspaceFactory.CreateRunspace())
            {
                runspace.Open();
                string reason = null;

                Console.WriteLine(runspace.ConnectExchangeOnline(node, ref reason) ? "Exchange Online: connected" : "Exchange Online: " + reason);
                runspace.DisconnectExchangeOnline();
                Console.WriteLine("Exchange Online: disconnected");

                Console.WriteLine(runspace.ConnectSharePointOnline(node, null, ref reason) ? "SharePoint Online: connected" : "SharePoint Online: " + reason);
                runspace.DisconnectSharePointOnline();
                Console.WriteLine("SharePoint Online: disconnected");

                List<TeamChannel> channels;
                if (!runspace.GetTeamChannels(azure, out channels, ref reason))
                    Console.WriteLine("Teams channels: " + reason);
                foreach (TeamChannel channel in channels)
                    Console.WriteLine("Teams channel: {0} / {1} ({2})", channel.TeamName, channel.ChannelName, channel.ChannelId);

                // The Workflow is created here only to supply the Url the message is posted to,
                // and it is disposed as soon as the post returns.
                using (var workflow = new Workflow())
                {
                    var payload = new Dictionary<string, string> { { "title", "CONTOSO" }, { "text", "Exchange Online and SharePoint Online answer" } };
                    string messageId;
                    // The last argument is an OAuth scope ending in /.default; on success
                    // messageId receives the identifier that is printed.
                    if (runspace.PostTeamsMessage(azure, workflow.Url, payload, out messageId, ref reason, "https://service.flow.microsoft.com//.default"))
                        Console.WriteLine("Teams message posted: {0}", messageId);
                    else
                        Console.WriteLine("Teams message: " + reason);
                }
            }
            return 0;
        }
    }
}
