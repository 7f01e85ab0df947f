// Stand-in for a Teams workflow: the flow behind an HTTP URL that a message is posted to, a
// Microsoft 365 host this machine lacks. It listens on 127.0.0.1 (a free port), keeps the body of
// each post and answers with the id of the new message, as JSON: { "id": "..." }.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace TeamsWorkflow
{
    public sealed class Workflow : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public Workflow()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Url = string.Format("http://127.0.0.1:{0}/workflows/teams/", port);
            listener.Prefixes.Add(Url);
            listener.Start();
            listener.BeginGetContext(Answer, null);
        }

        public string Url { get; }

        /// <summary>
        /// The bodies of the posts received, each with the id it was answered with.
        /// </summary>
        public List<KeyValuePair<string, string>> Messages { get; } = new List<KeyValuePair<string, string>>();

        private void Answer(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
                listener.BeginGetContext(Answer, null);
            }
            catch (Exception)
            {
                return; // closed
            }

            string id = Guid.NewGuid().ToString();
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                lock (Messages)
                    Messages.Add(new KeyValuePair<string, string>(reader.ReadToEnd(), id));
            }
            byte[] body = Encoding.UTF8.GetBytes("{\"id\":\"" + id + "\"}");
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
