// Stand-in for the Windows PowerShell commands that the scripts run (Join-Path, Add-Type,
// New-Object, ConvertTo-SecureString), and for remote sessions (New-PSSession, Import-PSSession,
// Remove-PSSession) to a WinRM endpoint, a host this machine lacks: a session keeps the settings
// it was made with, and importing it brings no remote commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management.Automation.Runspaces;
using System.Reflection;
using System.Security;

namespace System.Management.Automation
{
    /// <summary>
    /// One run of a command: its runspace and the arguments it was given.
    /// </summary>
    internal class Invocation
    {
        public Invocation(Runspace runspace)
        {
            Runspace = runspace;
        }

        public Runspace Runspace { get; }

        public Dictionary<string, object> Named { get; } = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public List<object> Positional { get; } = new List<object>();

        /// <summary>
        /// The argument given by name, else the one at that position.
        /// </summary>
        public object Get(string name, int position = -1)
        {
            object value;
            if (Named.TryGetValue(name, out value))
                return value is PSObject o ? o.BaseObject : value;
            return position >= 0 && position < Positional.Count ? Positional[position] : null;
        }

        public bool Switch(string name)
        {
            return Get(name) is bool b && b;
        }

        /// <summary>
        /// A parameter that must be given and not empty, as PowerShell's validation reports it.
        /// </summary>
        public string Required(string name, int position = -1)
        {
            string value = Get(name, position)?.ToString();
            if (string.IsNullOrEmpty(value))
                throw new RuntimeException(string.Format("Cannot validate argument on parameter '{0}'. The argument is null or empty. Provide an argument that is not null or empty, and then try the command again.", name));
            return value;
        }
    }

    internal sealed class PSSession
    {
        public string ConnectionUri, ConfigurationName, Authentication;
        public PSCredential Credential;
        public bool UseSSL, Opened = true;
    }

    internal static partial class Cmdlets
    {
        private static readonly object[] None = new object[0];

        private static readonly Dictionary<string, Func<Invocation, IEnumerable<object>>> All =
            BuiltIn().Concat(Microsoft365()).ToDictionary(e => e.Key, e => e.Value, StringComparer.OrdinalIgnoreCase);

        private static KeyValuePair<string, Func<Invocation, IEnumerable<object>>> Entry(string name, Func<Invocation, IEnumerable<object>> run)
        {
            return new KeyValuePair<string, Func<Invocation, IEnumerable<object>>>(name, run);
        }

        internal static IEnumerable<object> Invoke(string name, Invocation invocation)
        {
            Func<Invocation, IEnumerable<object>> run;
            // An unknown name throws a plain RuntimeException in this stub, unlike PowerShell,
            // which raises CommandNotFoundException, so a handler for that type never sees it.
            if (!All.TryGetValue(name, out run))
                throw new RuntimeException(string.Format("The term '{0}' is not recognized as the name of a cmdlet, function, script file, or operable program.", name));
            try
            {
                return run(invocation).ToList();
            }
            catch (Exception ex) when (!(ex is RuntimeException))
            {
                throw new RuntimeException(ex.Message, ex);
            }
        }

        private static PSSession Session(Invocation a)
        {
            PSSession session = a.Get("Session", 0) as PSSession;
            if (session == null)
            {
                throw new RuntimeException("Cannot validate argument on parameter 'Session'. The argument is null.");
            }
            return session;
        }

        private static IEnumerable<KeyValuePair<string, Func<Invocation, IEnumerable<object>>>> BuiltIn()
        {
            // Path.Combine returns ChildPath alone when it is rooted, unlike Join-Path, which
            // always appends it to Path with a separator.
            yield return Entry("Join-Path", a => new object[] { Path.Combine(a.Required("Path", 0), a.Required("ChildPath", 1)) });
            yield return Entry("Add-Type", a =>
            {
                // Only -Path is read, so the -AssemblyName and -TypeDefinition forms of Add-Type
                // fail here on a missing Path.
                Assembly.LoadFrom(a.Required("Path"));
                return None;
            });
            yield return Entry("New-Object", a =>
            {
                object[] args = (a.Get("ArgumentList", 1) as object[]) ?? new[] { a.Get("ArgumentList", 1) }.Where(x => x != null).ToArray();
                return new[] { Activator.CreateInstance(ScriptRunner.FindType(a.Required("TypeName", 0)), args) };
            });
            yield return Entry("ConvertTo-SecureString", a =>
            {
                // The string is copied as plain text whether or not -AsPlainText is given, unlike
                // PowerShell, which without it reads an encrypted standard string.
                var secure = new SecureString();
                foreach (char c in a.Get("String", 0)?.ToString() ?? string.Empty)
                    secure.AppendChar(c);
                return new object[] { secure };
            });
            yield return Entry("New-PSSession", a => new object[]
            {
                new PSSession
                {
                    ConnectionUri = a.Required("ConnectionUri"),
                    ConfigurationName = a.Get("ConfigurationName")?.ToString(),
                    Credential = a.Get("Credential") as PSCredential,
                    Authentication = a.Get("Authentication")?.ToString(),
                    UseSSL = a.Switch("UseSSL"),
                }
            });
            yield return Entry("Import-PSSession", a =>
            {
                if (!Session(a).Opened)
                    throw new RuntimeException("The session state is Closed, which is not valid for this operation.");
                return None;
            });
            yield return Entry("Remove-PSSession", a =>
            {
                Session(a).Opened = false;
                return None;
            });
        }
    }
}
