/*
 * Opens and closes a SharePoint Online connection in a PowerShell runspace using the bundled
 * ConnectSPO.ps and DisconnectSPO.ps scripts. Connection values are prepended to the script as
 * variable assignments. The target URL is the caller's, or the node's own when the caller passes
 * none or "{default}".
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
	public static class SharePointOnlineExtensions
	{
		public static bool ConnectSharePointOnline(this Runspace runspace, OmegaCMDBXEntity node, string SPUrl, ref string reason)
		{
            if (String.IsNullOrEmpty(node.office365?.Organization))
            {
                reason = String.Format("{1} '{0}' is not configured (Missing Organization Name)", node.name, Constants.Microsoft365Unit);
                return false;
            }

            // The node must have its own SharePoint URL even when the caller passes a different
            // SPUrl.
            if (String.IsNullOrEmpty(node.office365?.SPUrl))
            {
                reason = String.Format("{1} '{0}' is not configured (Missing SharePoint URL)", node.name, Constants.Microsoft365Unit);
                return false;
            }

            string sScript = PSExtensions.GetPSResource("ConnectSPO.ps");

            sScript = PSExtensions.GetMicrosoft365ScriptVariables(node, SPUrl) + sScript;

			Collection<PSObject> results = null;
			return runspace.RunScript(sScript, ref results, ref reason);
		}

		public static void DisconnectSharePointOnline(this Runspace runspace)
		{
			string sScript = PSExtensions.GetPSResource("DisconnectSPO.ps");
			string reason = null;
			Collection<PSObject> results = null;
            // The result is ignored, so a failed disconnect is never reported.
            runspace.RunScript(sScript, ref results, ref reason);
		}
	}
}
