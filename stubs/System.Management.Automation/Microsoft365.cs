// Stand-in for the Microsoft 365 modules (ExchangeOnlineManagement, PnP.PowerShell, AzureAD,
// MicrosoftTeams) and the tenant behind them, hosts this machine lacks. Connecting as an Azure
// application needs the parameters of the cmdlet's certificate sign-in and marks the service
// connected in the runspace; disconnecting clears it. The tenant's teams and their channels are
// read from Microsoft365.json beside the program:
// { "Teams": [ { "GroupId": "...", "DisplayName": "...", "Channels": [ { "Id": "...", "DisplayName": "..." } ] } ] }
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;

namespace System.Management.Automation
{
    internal static partial class Cmdlets
    {
        public class Tenant
        {
            public List<Team> Teams { get; set; } = new List<Team>();
        }

        public class Team
        {
            public string GroupId { get; set; }
            public string DisplayName { get; set; }
            public List<Channel> Channels { get; set; } = new List<Channel>();
        }

        public class Channel
        {
            public string Id { get; set; }
            public string DisplayName { get; set; }
        }

        private static KeyValuePair<string, Func<Invocation, IEnumerable<object>>> Connect(string name, string service, params string[] required)
        {
            return Entry(name, a =>
            {
                // Each listed parameter must be given, so the modules' other sign-in forms, such
                // as interactive or credential sign-in, fail in this stub.
                foreach (string parameter in required)
                    a.Required(parameter);
                a.Runspace.Connections.Add(service);
                return None;
            });
        }

        private static KeyValuePair<string, Func<Invocation, IEnumerable<object>>> Disconnect(string name, string service)
        {
            return Entry(name, a =>
            {
                a.Runspace.Connections.Remove(service);
                return None;
            });
        }

        private static List<Team> Teams(Invocation a)
        {
            if (!a.Runspace.Connections.Contains("MicrosoftTeams"))
                throw new RuntimeException("You must call the Connect-MicrosoftTeams cmdlet before calling any other cmdlets.");
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Microsoft365.json");
            return File.Exists(file) ? new JavaScriptSerializer().Deserialize<Tenant>(File.ReadAllText(file)).Teams : new List<Team>();
        }

        private static IEnumerable<KeyValuePair<string, Func<Invocation, IEnumerable<object>>>> Microsoft365()
        {
            yield return Connect("Connect-ExchangeOnline", "ExchangeOnline", "AppId", "CertificateThumbprint", "Organization");
            yield return Disconnect("Disconnect-ExchangeOnline", "ExchangeOnline");
            yield return Connect("Connect-PnPOnline", "SharePointOnline", "Url", "ClientId", "Thumbprint", "Tenant");
            yield return Disconnect("Disconnect-PnPOnline", "SharePointOnline");
            yield return Connect("Connect-AzureAD", "AzureAD", "TenantId", "ApplicationId", "CertificateThumbprint");
            yield return Disconnect("Disconnect-AzureAD", "AzureAD");
            yield return Connect("Connect-MicrosoftTeams", "MicrosoftTeams", "TenantId", "ApplicationId", "CertificateThumbprint");
            yield return Disconnect("Disconnect-MicrosoftTeams", "MicrosoftTeams");
            // Filters such as -GroupId or -DisplayName are ignored and every team is returned,
            // unlike Get-Team, which filters on them.
            yield return Entry("Get-Team", a => Teams(a));
            yield return Entry("Get-TeamChannel", a =>
            {
                string groupId = a.Required("GroupId");
                Team team = Teams(a).FirstOrDefault(t => string.Equals(t.GroupId, groupId, StringComparison.OrdinalIgnoreCase));
                if (team == null)
                {
                    throw new RuntimeException(string.Format("Team not found: {0}", groupId));
                }
                return team.Channels;
            });
        }
    }
}
