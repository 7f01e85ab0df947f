/*
 * Opens and closes an Exchange Online session in a PowerShell runspace by running a bundled
 * script. The connect script receives its inputs as prepended PowerShell variable assignments
 * built from the node.
 */
using System;
using System.Collections.ObjectModel;
using PelvatraCommon;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using PelvatraAtlasWebApiData;
using PelvatraCommonWebApiData;

namespace BelvaNix
{
	public static class ExchangeOnlineExtensions
	{
		/// <summary>
		/// Fails early with a readable reason when the node has no Organization, before any script
		/// is loaded or run.
		/// </summary>
		public static bool ConnectExchangeOnline(this Runspace runspace, OmegaCMDBXEntity node, ref string reason)
		{
            if (String.IsNullOrEmpty(node.office365?.Organization))
            {
                reason = String.Format("{1} '{0}' is not configured (Missing Organization Name)", node.name, Constants.Microsoft365Unit);
                return false;
            }

            string sScript = PSExtensions.GetPSResource("ConnectExchange.ps");

            // The assignments go first so that $organization, $tenantID and the other variables
            // already exist when the connect script's own lines run.
            sScript = PSExtensions.GetMicrosoft365ScriptVariables(node) + sScript;

			Collection<PSObject> results = null;
			return runspace.RunScript(sScript, ref results, ref reason);
		}

		public static void DisconnectExchangeOnline(this Runspace runspace)
		{
			string sScript = PSExtensions.GetPSResource("DisconnectExchange.ps");
			string reason = null;
			Collection<PSObject> results = null;
            // The outcome and any error text are discarded, so a failed disconnect is never
            // reported to the caller.
            runspace.RunScript(sScript, ref results, ref reason);
		}
	}
}
