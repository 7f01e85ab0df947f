// Stand-in for Windows PowerShell's pipeline API (Pipeline, CommandCollection, PipelineReader),
// which does not run under Mono. Invoke runs the scripts added to it in their runspace: what they
// output comes back, and the errors they write are kept in Error, as PowerShell does; a script
// that cannot be parsed throws a ParseException.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.Management.Automation.Runspaces
{
    public class Pipeline : IDisposable
    {
        private readonly Runspace runspace;

        internal Pipeline(Runspace runspace)
        {
            this.runspace = runspace;
        }

        public CommandCollection Commands { get; } = new CommandCollection();

        public PipelineReader<object> Error { get; private set; } = new PipelineReader<object>(new List<object>());

        public Collection<PSObject> Invoke()
        {
            var output = new List<object>();
            var errors = new List<object>();
            foreach (string script in Commands.Scripts)
            {
                ScriptRunner.Run(runspace, script, output, errors);
            }
            Error = new PipelineReader<object>(errors);

            var results = new Collection<PSObject>();
            foreach (object o in output)
            {
                results.Add(PSObject.AsPSObject(o));
            }
            return results;
        }

        public void Dispose()
        {
        }
    }

    public class CommandCollection
    {
        internal readonly List<string> Scripts = new List<string>();

        public void AddScript(string scriptContents)
        {
            Scripts.Add(scriptContents);
        }
    }

    public class PipelineReader<T>
    {
        private readonly List<T> items;

        internal PipelineReader(List<T> items)
        {
            this.items = items;
        }

        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        public Collection<T> ReadToEnd()
        {
            var all = new Collection<T>(new List<T>(items));
            items.Clear();
            return all;
        }
    }
}
