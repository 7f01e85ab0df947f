/*
 * Loads bundled PowerShell scripts and runs them in a runspace against Microsoft 365 services,
 * remote sessions and Teams. Connection data reaches each script as single-quoted variable
 * assignments prepended to the script text. Remote sessions work differently: values are set as
 * runspace variables, and the script refers to them by name. The connect, query and disconnect
 * steps share state through the runspace, such as the $session variable. ImportRemoteSession must
 * therefore run before RemoveRemoteSession, and GetTeamChannels runs the Teams connect and
 * disconnect around its query itself.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using PelvatraCommon;
using System.IO;
using System.Collections.ObjectModel;
using log4net;
using System.Reflection;
using System.Text;
using PelvatraAtlasWebApiData;
using PelvatraCommonWebApiData;

namespace BelvaNix
{
	public static class PSExtensions
	{
		/// <summary>
		/// A loose file next to the assembly takes priority over the embedded copy. bEmbeded
		/// reports which source was used, and a script can be replaced on disk without rebuilding.
		/// </summary>
		public static StreamReader GetPSStreamReader(string ps, Assembly assembly, string module, out bool bEmbeded)
		{
            bEmbeded = true;
            try
            {
                // For "ConnectExchange.ps", the result is the assembly directory followed by
                // "\PS\ConnectExchange.ps".
                string psPath = Utilities.GetCurrentAssemblyDirectory() + String.Format("\\PS\\{0}", ps);

                if (File.Exists(psPath))
                {
                    bEmbeded = false;
                    return new StreamReader(psPath);
                }
            }
            catch
            {
            }

            // Resource names follow "{module}.PS.{file}", for example
            // "BelvaNix.PS.ConnectExchange.ps".
            Stream stream = assembly.GetManifestResourceStream(String.Format("{1}.PS.{0}", ps, module));
            // Returns null when there is no file and no embedded resource. Any exception raised
            // while probing the file path was swallowed above, so control falls through to the
            // embedded lookup.
            return stream == null ? null : new StreamReader(stream);
		}

        public static string GetPSResource(string ps, out bool bEmbeded)
        {
            StreamReader sr = GetPSStreamReader(ps, Assembly.GetExecutingAssembly(), "BelvaNix", out bEmbeded);
            if (sr == null)
            {
                // A missing script is turned into a user-facing error here, so callers can use the
                // returned text without a null check.
                throw new MyUserException("Could not load resource: {0}", ps);
            }

            return sr.ReadToEnd();
        }

		public static string GetPSResource(string ps)
        {
			bool bEmbeded;
			return PSExtensions.GetPSResource(ps, out bEmbeded);
        }        

		/// <summary>
		/// The result contains only assignment lines, each followed by a blank line. Callers
		/// prepend it to a script that reads these variables. Every value goes through QuotePS, so
		/// a missing credential or Office 365 section produces '' rather than breaking the script.
		/// </summary>
		public static string GetMicrosoft365ScriptVariables(this OmegaCMDBXEntity node, string SPUrl = null)
		{
            string sScript = String.Empty;		

			OmegaCredential azureCredential = node.GetCredential("azure");
			// AzureCloudInstance may be null, in which case it is written as '0'.
			sScript +=$"$applicationID = {QuotePS(azureCredential?.azure?.ApplicationId)}{Environment.NewLine}{Environment.NewLine}" +
					$"$tenantID = {QuotePS(azureCredential?.azure?.DirectoryId)}{Environment.NewLine}{Environment.NewLine}" +
					$"$thumbprint = {QuotePS(azureCredential?.azure?.CertificateThumbPrint)}{Environment.NewLine}{Environment.NewLine}" +
					$"$cloudinstance = {QuotePS($"{azureCredential?.azure?.AzureCloudInstance ?? 0}")}{Environment.NewLine}{Environment.NewLine}" +

					$"$organization = {QuotePS(node.office365?.Organization)}{Environment.NewLine}{Environment.NewLine}";

			// An empty value or the literal "{default}" both select the node's own SharePoint URL.
			if (String.IsNullOrEmpty(SPUrl) || SPUrl == "{default}") SPUrl = node.office365?.SPUrl;
			
			if (!String.IsNullOrEmpty(SPUrl) && !SPUrl.ToLower().StartsWith("https://") && !SPUrl.ToLower().StartsWith("http://"))
			{
				SPUrl = "https://" + SPUrl;
			}

			sScript += $"$SharePointURL = {QuotePS(SPUrl)}{Environment.NewLine}{Environment.NewLine}";
			return sScript;
		}

		/// <summary>
		/// Produces a PowerShell single-quoted literal, in which no variables or subexpressions are
		/// expanded. Null becomes ''.
		/// </summary>
		private static string QuotePS(string value)
		{
			StringBuilder sb = new StringBuilder("'");
			foreach (char c in value ?? String.Empty)
			{
				// PowerShell treats the curly single quotes like an ASCII apostrophe, so each of
				// them is doubled as well. For example, O'Neil becomes 'O''Neil'.
				if (c == '\'' || c == '\u2018' || c == '\u2019' || c == '\u201A' || c == '\u201B')
				{
					sb.Append(c);
				}
				sb.Append(c);
			}
			sb.Append('\'');
			return sb.ToString();
		}

		/// <summary>
		/// Gives only the four credential variables, with no $organization or $SharePointURL. It
		/// suits scripts that need just the Azure app identity.
		/// </summary>
		public static string GetMicrosoft365ScriptVariables(this OmegaCredentialAzure azure)
		{
			string sScript = String.Empty;

			sScript += $"$applicationID = {QuotePS(azure?.ApplicationId)}{Environment.NewLine}{Environment.NewLine}" +
					$"$tenantID = {QuotePS(azure?.DirectoryId)}{Environment.NewLine}{Environment.NewLine}" +
					$"$thumbprint = {QuotePS(azure?.CertificateThumbPrint)}{Environment.NewLine}{Environment.NewLine}" +
					$"$cloudinstance = {QuotePS($"{azure?.AzureCloudInstance ?? 0}")}{Environment.NewLine}{Environment.NewLine}";

			return sScript;
		}

		/// <summary>
		/// Checks run in this order: the Office 365 section, the azure credential, the application
		/// id, the directory id and the thumbprint. The first one missing sets result and stops.
		/// Organization and SharePoint URL are not checked here; the Exchange and SharePoint
		/// connect methods check those themselves.
		/// </summary>
		public static bool TestMicrosoft365Node(this OmegaCMDBXEntity node, out string result)
		{
			if (node.office365 == null)
			{
				result = String.Format("Node '{0}' is not a {1}", node.name, node.GetTypeString());
				return false;
			}

			OmegaCredential azureCredential = node.GetCredential("azure");
			if (azureCredential == null)
			{
				result = String.Format("Missing Azure credential for Node '{0}'", node.name);
				return false;
			}

			if (String.IsNullOrEmpty(azureCredential?.azure?.ApplicationId))
			{
				result = String.Format("{1} '{0}' is not configured (Missing Application Id)", node.name, Constants.Microsoft365Unit);
				return false;
			}

			if (String.IsNullOrEmpty(azureCredential?.azure?.DirectoryId))
			{
				result = String.Format("{1} '{0}' is not configured (Missing Directory/Tenant Id)", node.name, Constants.Microsoft365Unit);
				return false;
			}

			if (String.IsNullOrEmpty(azureCredential?.azure?.CertificateThumbPrint))
			{
				result = String.Format("{1} '{0}' is not configured (Missing Certificate Thumbprint)", node.name, Constants.Microsoft365Unit);
				return false;
			}

			result = String.Empty;
			return true;
		}

		public static bool GetMicrosoft365ScriptVariables(this Runspace runspace, OmegaCMDBXEntity node, ref string reason)
		{
			// Runs the variable assignments by themselves, with no connection script appended.
			string sScript = node.GetMicrosoft365ScriptVariables();
			sScript = node.GetMicrosoft365ScriptVariables() + sScript;

			Collection<PSObject> results = null;
			return runspace.RunScript(sScript, ref results, ref reason);
		}

        public static bool ConnectAzureAD(this Runspace runspace, OmegaCMDBXEntity node, ref string reason)
        {
            string sScript = GetPSResource("ConnectAzureAD.ps");

            sScript = node.GetMicrosoft365ScriptVariables() + sScript;

            Collection<PSObject> results = null;
            return runspace.RunScript(sScript, ref results, ref reason);
        }

        /// <summary>
        /// Runs the cmdlet directly rather than a bundled script. The error text is discarded and
        /// only the success flag is returned.
        /// </summary>
        public static bool DisconnectAzureAD(this Runspace runspace)
        {
            string sScript = "Disconnect-AzureAD";

            Collection<PSObject> results = null;
            string reason = null;
            return runspace.RunScript(sScript, ref results, ref reason);
        }

		/// <summary>
		/// This overload takes a bare credential, so the connect script gets no $organization or
		/// $SharePointURL.
		/// </summary>
		public static bool ConnectMicrosoftTeam(this Runspace runspace, OmegaCredentialAzure azure, ref string reason)
		{
			string sScript = PSExtensions.GetPSResource("ConnectMicrosoftTeam.ps");

			sScript = azure.GetMicrosoft365ScriptVariables() + sScript;

			Collection<PSObject> results = null;
			return runspace.RunScript(sScript, ref results, ref reason);
		}

        public static bool ConnectMicrosoftTeam(this Runspace runspace, OmegaCMDBXEntity node, ref string reason)
        {
            string sScript = PSExtensions.GetPSResource("ConnectMicrosoftTeam.ps");

            sScript = node.GetMicrosoft365ScriptVariables() + sScript;

            Collection<PSObject> results = null;
            return runspace.RunScript(sScript, ref results, ref reason);
        }

        public static bool DisconnectMicrosoftTeam(this Runspace runspace)
        {
            string sScript = "Disconnect-MicrosoftTeams";

            Collection<PSObject> results = null;
            string reason = null;
            return runspace.RunScript(sScript, ref results, ref reason);
        }

        /// <summary>
        /// A single logger keyed by this class, shared by the remote-session methods.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Creates a remote PowerShell session, stores it in the runspace variable $session and
		/// imports its commands into the runspace. Errors written by either step are appended to
		/// sError and the method returns false. A thrown exception instead replaces sError with its
		/// message.
		/// </summary>
		public static bool ImportRemoteSession(this Runspace runspace, string sWindowsLogon, string sLogonPassword, string sConnectionUri, string sSchema, int iAuthentication, bool bSSL, ref string sError)
		{
			bool bRet = false;

			try
			{
				log.Info("About to connect to remote Exchange server");

				// Values are passed as runspace variables and referenced by name in the script.
				// Logon and password text are therefore never spliced into the script source.
				runspace.SessionStateProxy.SetVariable("sessionConnectionUri", sConnectionUri);
				runspace.SessionStateProxy.SetVariable("sessionConfigurationName", sSchema);
				runspace.SessionStateProxy.SetVariable("sessionLogon", sWindowsLogon);
				runspace.SessionStateProxy.SetVariable("sessionPassword", sLogonPassword);

				using (Pipeline pipeline = runspace.CreatePipeline())
				{
					string sScript;

					// With no logon, the session is opened with no credential, no authentication
					// switch and no -UseSSL.
					if (String.IsNullOrEmpty(sWindowsLogon))
					{
						sScript = "$session = new-pssession -connectionURI $sessionConnectionUri -ConfigurationName $sessionConfigurationName";
					}
					else
					{
						string sCredSSP = string.Empty;
						// Values 1 to 4 choose Basic, CredSSP, Kerberos or Negotiate. Any other
						// value adds no -Authentication switch, and the default mechanism applies.
						switch (iAuthentication)
						{
							case 1:
								sCredSSP = "-Authentication Basic";
								break;
							case 2:
								sCredSSP = "-Authentication Credssp";
								break;
							case 3:
								sCredSSP = "-Authentication Kerberos";
								break;
							case 4:
								sCredSSP = "-Authentication Negotiate";
								break;
						}

						if (String.IsNullOrEmpty(sWindowsLogon) || String.IsNullOrEmpty(sLogonPassword))
						{
							sScript = "$session = new-pssession -connectionURI $sessionConnectionUri -ConfigurationName $sessionConfigurationName {0}";
							sScript = String.Format(sScript, sCredSSP);
						}
						else
						{
							// The password is turned into a SecureString inside the runspace to
							// build the PSCredential that New-PSSession expects.
							sScript =
								@"$secpasswd = ConvertTo-SecureString $sessionPassword -AsPlainText -Force" + Environment.NewLine +
								@"$user = New-Object System.Management.Automation.PSCredential ($sessionLogon, $secpasswd)" + Environment.NewLine +
								@"$session = new-pssession -connectionURI $sessionConnectionUri -ConfigurationName $sessionConfigurationName -Credential $user {0}";
							sScript = String.Format(sScript, sCredSSP);
						}
						// The switch is appended at the end, after the optional authentication
						// switch.
						if (bSSL)
						{
							sScript = sScript + " -UseSSL";
						}
					}

					pipeline.Commands.AddScript(sScript);
					pipeline.Invoke();

					// Non-terminating errors do not throw from Invoke, so the error stream is read
					// explicitly. If any are present, the import step is skipped.
					PipelineReader<Object> reader = pipeline.Error;
					if (reader != null && reader.Count > 0)
					{
						foreach (Object o in reader.ReadToEnd())
						{
							sError += o.ToString() + Environment.NewLine;
						}
						return bRet;
					}
				}

				// A second pipeline in the same runspace sees the $session variable created by the
				// first one.
				using (Pipeline pipeline = runspace.CreatePipeline())
				{
					pipeline.Commands.AddScript("Import-PSSession $session -WarningAction SilentlyContinue -DisableNameChecking");
					pipeline.Invoke();

					PipelineReader<Object> reader = pipeline.Error;
					if (reader != null && reader.Count > 0)
					{
						foreach (Object o in reader.ReadToEnd())
						{
							sError += o.ToString() + Environment.NewLine;
						}
						return bRet;
					}

					bRet = true;
				}
			}
			catch (Exception ex)
			{
				string sMessage = String.Format("{0} (PowerShell General Exception)", ex.Message);
				log.Error(sMessage);

				sError = ex.Message;
			}

			return bRet;
		}

		/// <summary>
		/// Relies on $session left by ImportRemoteSession in the same runspace. Errors are logged
		/// but not returned, and the result is false.
		/// </summary>
		public static bool RemoveRemoteSession(this Runspace runspace)
		{
			bool bRet = false;

			try
			{
				log.Info("About to remove to remote session");

				using (Pipeline pipeline = runspace.CreatePipeline())
				{
					pipeline.Commands.AddScript("Remove-PSSession $session");
					pipeline.Invoke();

					PipelineReader<Object> reader = pipeline.Error;
					if (reader != null && reader.Count > 0)
					{
						string sErrors = string.Empty;

						foreach (Object o in reader.ReadToEnd())
						{
							sErrors += o.ToString() + Environment.NewLine;
						}

                        log.ErrorFormat("*** {0}", sErrors);

						return bRet;
					}

					bRet = true;
				}
			}
			catch (Exception ex)
			{
				string sMessage = String.Format("{0} (PowerShell General Exception)", ex.Message);
				log.Error(sMessage);
			}

			return bRet;
		}

		/// <summary>
		/// Connects to Teams, runs the channel query and then disconnects. channels is always a
		/// list, and it stays empty when the connect or the query fails.
		/// </summary>
		public static bool GetTeamChannels(this Runspace runspace, OmegaCredentialAzure azure, out List<TeamChannel> channels, ref string reason)
		{
			channels = new List<TeamChannel>();

			bool teamConnected = false;
			try
			{
				if(!ConnectMicrosoftTeam(runspace, azure, ref reason))
				{
					return false;
				}
				// Set only after a successful connect, so the finally block disconnects exactly
				// when a connection was made. This includes the early return after a failed query.
				teamConnected = true;

				string scriptGetChannel = GetPSResource("GetTeamChannel.ps");
				Collection<PSObject> results = null;
				if (!runspace.RunScript(scriptGetChannel, ref results, ref reason))
				{
					return false;
				}

				// Rows without a TeamId are skipped. A row that throws while its properties are
				// read, for example because one of the named members is absent, is silently
				// dropped instead of failing the whole call.
				foreach (var result in results)
                {
					if (result != null)
                    {
                        try
                        {
							var members = result.Members;
							var teamId = members["TeamId"].Value?.ToString();
							if(string.IsNullOrEmpty(teamId))
                            {
								continue;
                            }
							var teamName = members["TeamName"].Value?.ToString();
							var ChannelName = members["ChannelName"].Value?.ToString();
							var ChannelId = members["ChannelId"].Value?.ToString();

							channels.Add(new TeamChannel { TeamId = teamId, TeamName = teamName, ChannelId = ChannelId, ChannelName = ChannelName});
                        }
						catch
                        {
                        }
                    }
				}
				return true;
			}
			finally
            {
				if (teamConnected)
				{
					DisconnectMicrosoftTeam(runspace);
				}
			}
		}

		/// <summary>
		/// Sends a Teams message through PostTeamsMessage.ps and returns its id. It throws, rather
		/// than returning false, when the helper DLL is missing or the script returns no non-null
		/// result.
		/// </summary>
		public static bool PostTeamsMessage(this Runspace runspace, OmegaCredentialAzure azure, string url, Dictionary<string, string> payload, out string messageId, ref string reason, string scope)
		{
			messageId = string.Empty;

			string scriptPost = PSExtensions.GetMicrosoft365ScriptVariables(azure) + PSExtensions.GetPSResource("PostTeamsMessage.ps");
			Collection<PSObject> results = null;

			// The DLL is checked before anything is set or run, so a missing file leaves the
			// runspace untouched.
			string dllPath = Path.Combine(Utilities.GetCurrentAssemblyDirectory(), "EXTRA");
			if (!File.Exists(dllPath + "\\MSGraphEmail.dll"))
			{
				throw new MyUserException("Missing MSGraphEmail.dll");
			}
			// The script reads these by name. OmegaHome points at the folder with the DLL, and
			// payload is passed as the dictionary object itself.
			runspace.SessionStateProxy.SetVariable("OmegaHome", dllPath);
			runspace.SessionStateProxy.SetVariable("flowUrl", url);
			runspace.SessionStateProxy.SetVariable("scope", scope);
			runspace.SessionStateProxy.SetVariable("payload", payload);

			if (!runspace.RunScript(scriptPost, ref results, ref reason))
			{
				return false;
			}

			// Only the first non-null result is used, and its string form becomes the message id.
			foreach (var result in results)
			{
				if (result != null)
				{
					messageId = result.ToString(); 
					return true;
				}
			}

			throw new MyUserException("No message Id is returned");
		}
	}
}
