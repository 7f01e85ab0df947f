// Stand-in for Windows PowerShell's runspaces (System.Management.Automation.Runspaces), which do
// not run under Mono. A runspace keeps the variables set on it or by its scripts, and the
// Microsoft 365 services its scripts connected to; its pipelines run scripts through ScriptRunner.
using System;
using System.Collections.Generic;

namespace System.Management.Automation.Runspaces
{
    public static class RunspaceFactory
    {
        public static Runspace CreateRunspace()
        {
            return new Runspace();
        }
    }

    public class Runspace : IDisposable
    {
        internal readonly Dictionary<string, object> Variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        internal readonly HashSet<string> Connections = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        internal Runspace()
        {
            SessionStateProxy = new SessionStateProxy(this);
        }

        public SessionStateProxy SessionStateProxy { get; }

        public void Open()
        {
        }

        public void Close()
        {
            Variables.Clear();
            Connections.Clear();
        }

        public void Dispose()
        {
            Close();
        }

        public Pipeline CreatePipeline()
        {
            return new Pipeline(this);
        }
    }

    public class SessionStateProxy
    {
        private readonly Runspace runspace;

        internal SessionStateProxy(Runspace runspace)
        {
            this.runspace = runspace;
        }

        public void SetVariable(string name, object value)
        {
            runspace.Variables[name] = value;
        }

        public object GetVariable(string name)
        {
            object value;
            return runspace.Variables.TryGetValue(name, out value) ? value : null;
        }
    }
}
