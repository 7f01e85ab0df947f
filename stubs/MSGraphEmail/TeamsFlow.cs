// Stand-in for MSGraphEmail.dll, the Microsoft Graph helper that PostTeamsMessage.ps loads from the
// EXTRA folder, which no registry serves. It posts the payload as JSON to the Teams workflow's URL
// and gives back the "id" of the message that the workflow answers with. The token of the Azure
// application for the scope comes from a sign-in service this machine lacks: the post goes
// without one.
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Web.Script.Serialization;

namespace MSGraphEmail
{
    public static class TeamsFlow
    {
        public static string Post(string applicationId, string tenantId, string thumbprint, string cloudInstance, string scope, string flowUrl, IDictionary payload)
        {
            var json = new JavaScriptSerializer();
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                var answer = json.Deserialize<Dictionary<string, object>>(client.UploadString(flowUrl, "POST", json.Serialize(payload)));
                object id;
                return answer != null && answer.TryGetValue("id", out id) ? id?.ToString() : null;
            }
        }
    }
}
