using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

namespace PelvatraCommon
{
    public static class RunspaceExtensions
    {
        /// <summary>
        /// Runs the script in the runspace; results gets what it outputs. Errors that the script
        /// writes make it fail with their text as the reason (results is still set); an exception
        /// (a script that does not parse, a broken runspace) makes it fail with its message.
        /// </summary>
        public static bool RunScript(this Runspace runspace, string script, ref Collection<PSObject> results, ref string reason)
        {
            try
            {
                using (Pipeline pipeline = runspace.CreatePipeline())
                {
                    pipeline.Commands.AddScript(script);
                    results = pipeline.Invoke();

                    if (pipeline.Error != null && pipeline.Error.Count > 0)
                    {
                        reason = string.Join(Environment.NewLine, pipeline.Error.ReadToEnd().Select(o => o.ToString()));
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                reason = ex.Message;
                return false;
            }
        }
    }
}
