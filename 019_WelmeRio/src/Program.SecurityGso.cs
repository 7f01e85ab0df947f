/*
 * Reads exported security, folder and GSO XML files from the work folder and turns them into GSO
 * rows and per-object or per-folder security rows in the GSO database. ReadSecurity and
 * ReadFolderGSO fill the shared g_dictObjectGSO and g_dictFolderUuid dictionaries and collect
 * custom rights per object into a caller-owned dictionary. ReadExistingGSO or ImportGSO load
 * g_dictExistingGSO with sorted, comma-joined rights lists, which SaveCustomGSO then matches
 * against to reuse or create a GSO. UpdateObjectGSO reads the two lookup dictionaries, so they
 * must be filled first. In simulation mode rows are built but SaveChanges is not called.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Linq;

using log4net;

using PelvatraCommon;
using PelvatraAtlasHelper;
using PelvatraAtlas_DATA.Helpers;
using PelvatraAtlas_DATA.Models;
using PelvatraAtlas_DAL;
using PelvatraRTCore;
using PelvatraOmegaHelperCPP;
using PelvatraOmega_DATA.DALHelpers;
using PelvatraOmega_DATA.Models;
using PelvatraOmega_DAL;
using PelvatraOmegaCommon;
using PelvatraGSOHelper;
using PelvatraGSO_DATA;
using PelvatraGSO_DATA.Models;
using PelvatraGSO_DAL;
using PelvatraDataCommon;
using System.Data.Entity;
using PelvatraOmegaDataLink;
using PelvatraDbAudit;

namespace WelmeRio
{
	partial class Program
	{
		static string StripGroup(string group)
		{
			if (string.IsNullOrEmpty(group))
				return group;
			int i = group.IndexOf('\\');
			if (i >= 0)
			{
				group = group.Substring(i + 1);
			}
			else
			{
				i = group.IndexOf('@');
				if (i >= 0)
				{
					group = group.Substring(0, i);
				}
			}
			return group;
		}

		/// <summary>
		/// Reads one security file and sorts each row three ways: $SYSADMIN$ and accounts under the
		/// fixed GUID prefix are stored as a named GSO in g_dictObjectGSO, and later files
		/// overwrite earlier ones. All other accounts become custom rights, collected per object in
		/// dictCustomGSO.
		/// </summary>
		static void ReadSecurityHelper(string prefix, ref Dictionary<Guid, CustomGSOValue> dictCustomGSO)
		{
			try
			{
				Guid default_gso_guid = new Guid("21cc6798-2d8e-4056-ab36-b66aa9800812");

				// An empty or null prefix selects the AT file, otherwise the prefix is placed in
				// the name, e.g. "AAC" gives VALNEVO_AAC_SECURITY.xml.
				var filename = string.IsNullOrEmpty(prefix) ? "VALNEVO_AT_SECURITY.xml" : string.Format("VALNEVO_{0}_SECURITY.xml", prefix);

				foreach (var item in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, filename), null, null, null))
				{
					try
					{
						var uuid = item.uuid;
						// A missing or malformed OBJECT_ID throws here, and the empty catch at the
						// end of the loop skips only that row.
						Guid object_id = Guid.Parse(item.GetStringValue("OBJECT_ID"));
						if (object_id == default_gso_guid)
							continue;
						var gso = item.GetStringValue("ACCOUNT");
						if (gso == "$SYSADMIN$")
						{
							GlobalVariables.g_dictObjectGSO[object_id] = gso;
							continue;
						}
						// A null account throws on ToLower and the row is skipped. An empty
						// account passes and still creates the object's entry with no rights.
						if (!gso.ToLower().StartsWith("{89c53f19-beb1-4e0c-b0e3-c97fb4600f72}\\"))
						{
							CustomGSOValue v;
							// The first time an object is seen, the indexer throws
							// KeyNotFoundException, and the catch creates and stores a new empty
							// entry.
							try
							{
								v = dictCustomGSO[object_id];
							}
							catch
							{
								v = new CustomGSOValue() { objectId = object_id };
								dictCustomGSO[object_id] = v;
							}
							if (!string.IsNullOrEmpty(gso))
							{
								gso = StripGroup(gso);
								// Null RIGHTS and codes other than 1 to 3 add nothing. Duplicates
								// are checked case-insensitively, so "Admins" and "ADMINS" are
								// stored once.
								var rights = item.GetIntValue("RIGHTS");
								if (rights != null)
								{
									switch (rights)
									{
										case 1:   // Denied
											if (!v.denied.Any(m => string.Compare(m, gso, true) == 0))
												v.denied.Add(gso);
											break;
										case 2:   // Read Only
											if (!v.read_only.Any(m => string.Compare(m, gso, true) == 0))
												v.read_only.Add(gso);
											break;
										case 3:   // Full Access
											if (!v.full_access.Any(m => string.Compare(m, gso, true) == 0))
												v.full_access.Add(gso);
											break;
									}
								}
							}
							continue;
						}
						// Only the prefix is removed, and the rest keeps its case, e.g.
						// "{89c53f19-...}\Operators" stores "Operators".
						gso = gso.Substring("{89c53f19-beb1-4e0c-b0e3-c97fb4600f72}\\".Length);
						GlobalVariables.g_dictObjectGSO[object_id] = gso;
					}
					catch
					{
					}
				}
			}
			catch (Exception x)
			{
				log.ErrorFormat("*** FAILED *** Reading Security Objects ({0})", x.ExceptionSimpleToString());
			}
		}

		/// <summary>
		/// Reads the AT, AAC and prefix-specific security files in that order, so for the same
		/// object the last file wins in g_dictObjectGSO, while custom rights from all three files
		/// are merged. Only the returned prefix from GetATPrefix is used here.
		/// </summary>
		static void ReadSecurity(ref Dictionary<Guid, CustomGSOValue> dictCustomGSO)
		{
			try
			{
				log.InfoFormat("Reading Security Objects...");
				string new_prefix, old_prefix, old_master_prefix, file_prefix;
				bool bGSWEB_V15;
				string ATPrefix = GlobalVariables.GetATPrefix(out new_prefix, out old_prefix, out old_master_prefix, out file_prefix, out bGSWEB_V15);

				ReadSecurityHelper(null, ref dictCustomGSO);
				ReadSecurityHelper("AAC", ref dictCustomGSO);
				ReadSecurityHelper(ATPrefix, ref dictCustomGSO);
			}
			catch (Exception x)
			{
				log.ErrorFormat("*** FAILED *** Reading Security Objects ({0})", x.ExceptionSimpleToString());
			}
		}

		/// <summary>
		/// Maps each lowercased folder NAME to its uuid in g_dictFolderUuid, and a later file
		/// overwrites a repeated name. Unlike the security reader, there is no per-row catch, so
		/// one bad row ends the rest of this file.
		/// </summary>
		static void ReadFolderGSOHelper(string prefix)
		{
			try
			{
				var filename = string.IsNullOrEmpty(prefix) ? "VALNEVO_AT_FOLDER.xml" : string.Format("VALNEVO_{0}_FOLDER.xml", prefix);
				foreach (var item in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, filename), null, null, null))
				{
					var uuid = item.uuid;
					var name = item.GetStringValue("NAME");
					GlobalVariables.g_dictFolderUuid[name.ToLower()] = uuid;
				}
			}
			catch (Exception x)
			{
				log.ErrorFormat("*** FAILED *** Reading Security Objects ({0})", x.ExceptionSimpleToString());
			}
		}

		/// <summary>
		/// Uses the same AT, AAC, prefix file order as ReadSecurity, so a folder name in the prefix
		/// file wins.
		/// </summary>
		static void ReadFolderGSO()
		{
			try
			{
				log.InfoFormat("Reading Folder GSOs...");
				string new_prefix, old_prefix, old_master_prefix, file_prefix;
				bool bGSWEB_V15;
				string ATPrefix = GlobalVariables.GetATPrefix(out new_prefix, out old_prefix, out old_master_prefix, out file_prefix, out bGSWEB_V15);

				ReadFolderGSOHelper(null);
				ReadFolderGSOHelper("AAC");
				ReadFolderGSOHelper(ATPrefix);
			}
			catch (Exception x)
			{
				log.ErrorFormat("*** FAILED *** Reading Security Objects ({0})", x.ExceptionSimpleToString());
			}
		}

		/// <summary>
		/// Loads every GSO row into g_dictExistingGSO keyed by upper-case name. Each list is split,
		/// trimmed, sorted and re-joined, e.g. "b, a" becomes "a,b", so comparisons do not depend
		/// on stored order. Empty columns leave the field null.
		/// </summary>
		static void ReadExistingGSO()
		{
			using (var ctx = PelvatraGSO_COPIA.GetDbContext())
			{
				foreach (var row in ctx.omegagsos.ToList())
				{
					InternalCustomGSOValue item = new InternalCustomGSOValue();
					GlobalVariables.g_dictExistingGSO[row.name.ToUpper()] = item;
					if (!string.IsNullOrEmpty(row.denied))
					{
						var denied = Array.ConvertAll<string, string>(row.denied.Split(','), p => p.Trim()).ToList();
						denied.Sort();
						item.denied = string.Join(",", denied);
					}
					if (!string.IsNullOrEmpty(row.read_only))
					{
						var read_only = Array.ConvertAll<string, string>(row.read_only.Split(','), p => p.Trim()).ToList();
						read_only.Sort();
						item.read_only = string.Join(",", read_only);
					}
					if (!string.IsNullOrEmpty(row.read_write))
					{
						var read_write = Array.ConvertAll<string, string>(row.read_write.Split(','), p => p.Trim()).ToList();
						read_write.Sort();
						item.full_access = string.Join(",", read_write);
					}
				}
			}
		}

		/// <summary>
		/// Gives each object in dictCustomGSO a GSO name. Its three lists are sorted and joined the
		/// same way as in ReadExistingGSO, and an empty list gives "". The first existing GSO whose
		/// three strings match exactly, with case counting, is reused. Otherwise a new GSO_CUSTOM_n
		/// is created.
		/// </summary>
		static void SaveCustomGSO(Dictionary<Guid, CustomGSOValue> dictCustomGSO)
		{
			Dictionary<Guid, InternalCustomGSOValue> dictT = new Dictionary<Guid, InternalCustomGSOValue>();
			foreach (var kvp in dictCustomGSO)
			{
				var denied = kvp.Value.denied.ToList();
				var read_only = kvp.Value.read_only.ToList();
				var full_access = kvp.Value.full_access.ToList();

				denied.Sort();
				read_only.Sort();
				full_access.Sort();

				dictT[kvp.Key] = new InternalCustomGSOValue()
				{
					denied = string.Join(",", denied),
					read_only = string.Join(",", read_only),
					full_access = string.Join(",", full_access),
				};
			}
			foreach (var objid in dictT.Keys)
			{
				InternalCustomGSOValue item = dictT[objid];
				bool bMatched = false;
				foreach (var gso in GlobalVariables.g_dictExistingGSO.Keys)
				{
					InternalCustomGSOValue val = GlobalVariables.g_dictExistingGSO[gso];
					// Existing null fields are compared as "", so a GSO with no denied groups
					// matches an object whose denied list is empty.
					if (item.denied == (val.denied == null ? "" : val.denied))
					{
						if (item.read_only == (val.read_only == null ? "" : val.read_only))
						{
							if (item.full_access == (val.full_access == null ? "" : val.full_access))
							{
								dictCustomGSO[objid].gso = gso;
								bMatched = true;
								break;
							}
						}
					}
				}
				if (!bMatched)
				{
					var name = string.Empty;
					int i = 1;
					// Picks the lowest free number: if GSO_CUSTOM_1 and GSO_CUSTOM_2 exist, the
					// name is GSO_CUSTOM_3. The name is already upper case, so it matches the
					// upper-case keys.
					while (true)
					{
						name = string.Format("GSO_CUSTOM_{0}", i);
						if (!GlobalVariables.g_dictExistingGSO.ContainsKey(name))
						{
							break;
						}
						i++;
					}
					dictCustomGSO[objid].gso = name;
					// The new GSO is registered before saving, so later objects with the same
					// rights reuse it, even in simulation or when the save fails.
					GlobalVariables.g_dictExistingGSO[name] = new InternalCustomGSOValue()
					{
						denied = item.denied,
						read_only = item.read_only,
						full_access = item.full_access
					};

					using (var mictx = PelvatraGSO_COPIA.GetDbContext())
					{
						OmegaGSOTable ogs = new OmegaGSOTable()
						{
							uuid = Guid.NewGuid(),
							name = name,
							denied = item.denied,
							read_only = item.read_only,
							read_write = item.full_access,
						};
						// The checksum is computed only after every column and the header are set.
						ogs.record_header.Initialize(true, null);
						ogs.record_header.md5_checksum = ogs.calculateCheckSum();

						mictx.omegagsos.Add(ogs);
						try
						{
							if (GlobalVariables.g_option.simulate)
							{
								log.InfoFormat("(Simulation) ADDED - {0}", name);
							}
							else
							{
								mictx.SaveChanges();
								log.InfoFormat("ADDED - {0}", name);
							}
						}
						catch (Exception x)
						{
							// A failed save is only logged. The object keeps the new name, and the
							// in-memory entry stays.
							log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, x.ExceptionSimpleToString());
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates or updates one GSO row per name in VALNEVO_AT_GSO.xml, taking its rights only
		/// from VALNEVO_AT_SECURITY.xml. Returns the number of GSOs attempted, counting failures
		/// but not excluded or skipped ones, or -1 when an unexpected exception ends the import.
		/// The summary is reported in both cases.
		/// </summary>
		static int ImportGSO()
		{
			var summary = new ImportBKUSummary();
			var iCount = 0;
			try
			{
				log.InfoFormat("Reading GSO...");
				Dictionary<Guid, string> GSONames = new Dictionary<Guid, string>();
				var lst = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, "VALNEVO_AT_GSO.xml"), null, null, null);
				foreach (var item in lst)
				{
					Guid objuuid = item.uuid;
					// A row without NAME throws here and aborts the whole import through the outer
					// catch.
					var name = item.dictCol2Val["NAME"];
					GSONames[objuuid] = name;
				}

				ReadExistingGSO();
				using (var ctx = PelvatraGSO_COPIA.GetDbContext())
				{
					lst = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, "VALNEVO_AT_SECURITY.xml"), null, null, null);
					foreach (var objuuid in GSONames.Keys.ToList())
					{
						var name = GSONames[objuuid];
						bool redefined;
						// A false result means the name is excluded. The redefined flag decides
						// below whether an existing row may be kept.
						var exclusion = TestExplicitObjects(name, out redefined);
						if (exclusion == false)
						{
							summary.excluded++;
							log.InfoFormat("IGNORED - {0}", name);
							continue;
						}

						var row = ctx.omegagsos.Where(m => m.name == name).FirstOrDefault();
						var isInsert = row == null;
						if (isInsert)
						{
							row = new OmegaGSOTable()
							{
								uuid = Guid.NewGuid(),
								name = name,
							};
						}
						else
						{
							// Existing rows are kept only when overwrite is off and the name is
							// redefined. Otherwise they are rebuilt from the file.
							if (!GlobalVariables.g_option.overwrite && redefined)
							{
								summary.skipped++;
								log.InfoFormat("SKIPPED - {0} (Existing)", name);
								continue;
							}
						}

						List<string> lstD = new List<string>();
						List<string> lstR = new List<string>();
						List<string> lstW = new List<string>();
						// Rescans the whole security list for each GSO. Unlike ReadSecurityHelper,
						// duplicates are not removed, and a null or unknown RIGHTS value falls
						// through the switch.
						foreach (var item in lst)
						{
							Guid? objid = item.GetGuidValue("OBJECT_ID");
							if (objid != objuuid)
								continue;
							var group = item.GetStringValue("ACCOUNT");
							if (string.IsNullOrEmpty(group))
								continue;
							group = StripGroup(group);
							var rights = item.GetIntValue("RIGHTS");
							switch (rights)
							{
								case 1:   // Denied
									lstD.Add(group);
									break;
								case 2:   // Read Only
									lstR.Add(group);
									break;
								case 3:   // Full Access
									lstW.Add(group);
									break;
							}
						}
						lstD.Sort();
						lstR.Sort();
						lstW.Sort();

						// The cache keeps "" for empty lists while the row stores null, and
						// SaveCustomGSO treats both as "", so the two still match.
						GlobalVariables.g_dictExistingGSO[name.ToUpper()] = new InternalCustomGSOValue()
						{
							denied = string.Join(",", lstD),
							read_only = string.Join(",", lstR),
							full_access = string.Join(",", lstW)
						};
						row.read_write = lstW.Count > 0 ? string.Join(",", lstW) : null;
						row.read_only = lstR.Count > 0 ? string.Join(",", lstR) : null;
						row.denied = lstD.Count > 0 ? string.Join(",", lstD) : null;
						// The header is initialized as an insert or an update, and then the
						// checksum is taken from the final column values.
						row.record_header.Initialize(isInsert, null);
						row.record_header.md5_checksum = row.calculateCheckSum();
						if (isInsert)
							ctx.omegagsos.Add(row);

						try
						{
							if (GlobalVariables.g_option.simulate)
							{
								if (isInsert)
								{
									summary.added++;
									log.InfoFormat("(Simulation) ADDED - {0}", name);
								}
								else
								{
									summary.updated++;
									log.InfoFormat("(Simulation) UPDATED - {0}", name);
								}
							}
							else
							{
								ctx.SaveChanges();
								if (isInsert)
								{
									summary.added++;
									log.InfoFormat("ADDED - {0}", name);
								}
								else
								{
									summary.updated++;
									log.InfoFormat("UPDATED - {0}", name);
								}
							}
						}
						catch (Exception x)
						{
							summary.failed++;
							log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, x.ExceptionSimpleToString());
							// Every GSO is saved through this one context, so it is reset after a
							// failure before the next GSO is processed.
							PelvatraDataCommon.Helper.Utilities.ResetContext(ctx);
						}
						iCount++;
					}
				}
				return iCount;
			}
			catch (Exception x)
			{
				log.ErrorFormat("*** FAILED *** Importing GSO ({0})", x.ExceptionSimpleToString());
			}
			finally
			{
				GlobalVariables.ReportSummary("GSO", summary);
			}
			return -1;
		}

		/// <summary>
		/// First writes the object's own security row, keyed by Omega_object_uuid, with its GSO
		/// from g_dictObjectGSO. Then it walks the object's AT folder chain and writes folder-level
		/// rows under Omega_folder_uuid. processedGSOFolders is shared across calls, so each folder
		/// path is handled at most once.
		/// </summary>
		static void UpdateObjectGSO(string name, Guid AT_object_uuid, string AT_object_folderPath, string AT_top_folderPath, Guid Omega_object_uuid, Guid Omega_folder_uuid, ref List<string> processedGSOFolders, bool bRuleObject = false)
		{
			try
			{
				if (AT_object_uuid != Guid.Empty && GlobalVariables.g_dictObjectGSO.ContainsKey(AT_object_uuid))
				{
					string gso = GlobalVariables.g_dictObjectGSO[AT_object_uuid];
					using (var ctx = PelvatraGSO_COPIA.GetDbContext())
					{
						var row = ctx.omegasecuritys.Where(m => m.object_guid == Omega_object_uuid).FirstOrDefault();
						if (row == null)
						{
							row = new OmegaSecurityTable()
							{
								uuid = Guid.NewGuid(),
								object_guid = Omega_object_uuid,
								gso = gso,
							};
							ctx.omegasecuritys.Add(row);
						}
						else
						{
							row.gso = gso;
						}
						if (!GlobalVariables.g_option.simulate)
							ctx.SaveChanges();
					}
				}

				if (string.IsNullOrEmpty(AT_top_folderPath) || Omega_folder_uuid == Guid.Empty)
					return;

				// Rule objects use the matching rules folder, e.g. "Servers" becomes "Servers
				// Rules", unless the path already ends with " rules".
				if (bRuleObject && !AT_top_folderPath.ToLower().EndsWith(" rules"))
				{
					AT_top_folderPath += " Rules";
				}

				List<string> lst = new List<string> { AT_top_folderPath };
				if (!string.IsNullOrEmpty(AT_object_folderPath))
				{
					var arr = Array.ConvertAll<string, string>(AT_object_folderPath.Split('\\'), p => p.Trim());
					// Top "Top" with object path "A\B" gives the order "Top", "Top\A\B", "Top\A",
					// so the deepest path comes before its parents.
					for (var i = arr.Length; i > 0; i--)
					{
						string[] tarr = arr.Take(i).ToArray();
						lst.Add(AT_top_folderPath + "\\" + string.Join("\\", tarr));
					}
				}

				foreach (var effective_AT_object_folderPath in lst)
				{
					if (processedGSOFolders.Any(m => string.Compare(m, effective_AT_object_folderPath, true) == 0))
						continue;
					// A path is marked as processed before the lookup, so a path with no known
					// folder or GSO is not tried again on later calls.
					processedGSOFolders.Add(effective_AT_object_folderPath);
					string effective_AT_object_folderPath_lower = effective_AT_object_folderPath.ToLower();
					// A key matches when it equals the path or ends with a backslash plus the
					// path. With several matches, the first in dictionary order is used.
					var key = GlobalVariables.g_dictFolderUuid.Keys.Where(m => (m == effective_AT_object_folderPath_lower || m.EndsWith("\\" + effective_AT_object_folderPath_lower))).FirstOrDefault();
					if (!string.IsNullOrEmpty(key))
					{
						var objuuid = GlobalVariables.g_dictFolderUuid[key];
						if (GlobalVariables.g_dictObjectGSO.ContainsKey(objuuid))
						{
							string gso = GlobalVariables.g_dictObjectGSO[objuuid];
							string subfolder;
							// The subfolder is relative to the top folder, e.g. "Top\A\B" gives
							// "A\B". The top folder itself gives null.
							if (string.Compare(effective_AT_object_folderPath, AT_top_folderPath, true) == 0)
								subfolder = null;
							else
								subfolder = effective_AT_object_folderPath.Substring(AT_top_folderPath.Length + 1);
							using (var ctx = PelvatraGSO_COPIA.GetDbContext())
							{
								// All rows of the folder are loaded, and the subfolder is matched
								// in memory without regard to case.
								var lstFolderGSO = ctx.omegasecuritys.Where(m => m.object_guid == Omega_folder_uuid).ToList();
								OmegaSecurityTable subrow;
								if (string.IsNullOrEmpty(subfolder))
								{
									subrow = lstFolderGSO.Where(m => string.IsNullOrEmpty(m.folderPath)).FirstOrDefault();
								}
								else
								{
									subrow = lstFolderGSO.Where(m => string.Compare(m.folderPath, subfolder, true) == 0).FirstOrDefault();
								}
								if (subrow == null)
								{
									subrow = new OmegaSecurityTable()
									{
										uuid = Guid.NewGuid(),
										object_guid = Omega_folder_uuid,
										folderPath = subfolder,
										gso = gso,
									};
									ctx.omegasecuritys.Add(subrow);
								}
								else
								{
									subrow.gso = gso;
								}

								if (!GlobalVariables.g_option.simulate)
									ctx.SaveChanges();
							}
						}
					}
				}
			}
			catch (Exception x)
			{
				// Any exception ends the work for this object, and rows already saved stay in
				// place.
				log.ErrorFormat("*** FAILED *** Set GSO for object '{0}' ({1})", name, x.ExceptionSimpleToString());
			}
		}

		/// <summary>
		/// Builds a map from uuid to ALERT name across 19 alert and action files, and a later file
		/// overwrites a repeated uuid. Unlike the other readers, these reads pass the suffix option
		/// and the old-to-new name map. There is no catch here, so a read error reaches the caller.
		/// </summary>
		static Dictionary<Guid, string> GetATAlerts()
		{
			Dictionary<Guid, string> objnames = new Dictionary<Guid, string>();
			foreach (var filename in new string[]{"VALNEVO_AAC_EVENTLOGALERT.xml",
				"VALNEVO_AAC_BEEPALERT.xml",
				"VALNEVO_AAC_SERVICENOWALERT.xml",
				"VALNEVO_AAC_AS400ALERT.xml",
				"VALNEVO_AAC_EMAILALERT.xml",
				"VALNEVO_AAC_PSACTION.xml",
				"VALNEVO_AAC_MESSAGEALERT.xml",
				"VALNEVO_AAC_OPSGENIEALERT.xml",
				"VALNEVO_AAC_HELPDESKALERT.xml",
				"VALNEVO_AAC_TWEET.xml",
				"VALNEVO_AAC_COMMANDALERT.xml",
				"VALNEVO_AAC_SERVICEALERT.xml",
				"VALNEVO_AAC_SNMPALERT.xml",
				"VALNEVO_AAC_WMIACTION.xml",
				"VALNEVO_AAC_SMSALERT.xml",
				"VALNEVO_AAC_UNIXACTION.xml",
				"VALNEVO_AAC_PAGERALERT.xml",
				"VALNEVO_AAC_REBOOTALERT.xml",
				"VALNEVO_AAC_SQLALERT.xml",
			})
			{
				var lst = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, filename), GlobalVariables.g_option.suffix, "ALERT", GlobalVariables.g_dictOld2NewName);
				foreach (var item in lst)
				{
					objnames[item.uuid] = item.dictCol2Val.GetStringValue("ALERT");
				}
			}
			return objnames;
		}

	}
}
