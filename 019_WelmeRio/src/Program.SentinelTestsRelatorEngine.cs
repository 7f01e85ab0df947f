/*
 * Imports test relators and restores relator engine settings from cached XML exports into the
 * Omega database through Entity Framework contexts. ImportTEST filters each exported test row,
 * creates or updates a per-site monitoring group in the Atlas database, then creates or rebuilds
 * the matching relator with its rules and a single group link. RestoreRelatorEngine only edits
 * relators that already exist, rewriting the engine fields on their group links. Both methods save
 * row by row unless simulating, tally outcomes in an ImportBKUSummary that is reported in a
 * finally block, and return the processed count or -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelvatraCommon;
using PelvatraDataCommon.Helper;
using Utilities = PelvatraDataCommon.Helper.Utilities;
using System.IO;
using PelvatraOmegaCommon;
using PelvatraAtlas_DAL;
using PelvatraOmega_DAL;
using PelvatraAtlas_DATA;
using PelvatraOmega_DATA;
using PelvatraAtlas_DATA.Models;
using PelvatraOmega_DATA.Models;
using System.Data;
using System.Data.Entity.Validation;
using nsoftware.IPWorksZip;
using CAL_DAL;

namespace WelmeRio
{
	partial class Program
	{
		/// <summary>
		/// Returns the number of rows that reached the save step, including simulated and failed
		/// saves, or -1 when an exception escapes the outer block.
		/// </summary>
		static int ImportTEST()
		{
			int untie = 0;
			ImportBKUSummary s = new ImportBKUSummary();
			try
			{
				log.InfoFormat("Reading Relators...");
				string prefix, assembly_prefix, suffix, sys_suffix;
				bool x64;
				GlobalVariables.GetATPrefix(out prefix, out assembly_prefix, out suffix, out sys_suffix, out x64);
				// The cached schedules, macros and alert map are passed to FillRelatorCommon for
				// every relator row.
				var cachedServerGroups = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, @"VALNEVO_AT_SERVER_GROUP.xml"));
				var cachedSchedules = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, @"VALNEVO_AAC_ADVSCALENDAR.xml"));
				var cachedMacros = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, @"VALNEVO_AAC_MACRO.xml"));
				var dictUid2Alert = GetATAlerts();
				using (var db = PelvatraOmega_COPIA.GetDbContext())
				{
					string relatorXmlFileName = "VALNEVO_AD_TEST.xml";
					List<Guid> listExcludeRelatorUid = null;
					// With exclude_samples on, this gathers the uuids from each sample subfolder's
					// copy of the same XML file, so rows that also ship as samples can be dropped
					// below.
					if (GlobalVariables.g_option.exclude_samples)
					{
						listExcludeRelatorUid = new List<Guid>();
						var dirs = Directory.GetDirectories(GlobalVariables.g_ATSampleFolder);
						foreach (var dir in dirs)
						{
							var path = Path.Combine(dir, relatorXmlFileName);
							if (File.Exists(path))
							{
								var cachedRtps = RSCache.ReadXml(path);
								listExcludeRelatorUid.AddRange(cachedRtps.Select(m => m.uuid).ToList());
							}
						}
					}

                    foreach (var x in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, relatorXmlFileName), GlobalVariables.g_option.suffix, "NAME", GlobalVariables.g_dictOld2NewName))
					{
						var uuid = x.uuid;
						var name = x.dictCol2Val.GetStringValue("NAME");

						bool is_explicit;
						// A false result ignores the row outright; only a null result lets the
						// sample-exclusion check run, and a true result skips that check entirely.
						var exclude = TestExplicitObjects(name, out is_explicit);
						if (exclude == false)
						{
							s.excluded++;
							log.InfoFormat("IGNORED - {0}", name);
							continue;
						}
						if (exclude == null)
						{
							// Both conditions must hold: the uuid must be in the sample list and
							// TESTMODE must be above zero, with a missing TESTMODE counted as 0.
							// When the list is null the comparison is false, so nothing is
							// excluded here.
							if (listExcludeRelatorUid?.IndexOf(uuid) >= 0 && (x.dictCol2Val.GetIntValue("TESTMODE") ?? 0) > 0)
							{
								s.excluded++;
								log.InfoFormat("EXCLUDED - {0}", name);
								continue;
							}
						}

						var targetSiteUuid = x.dictCol2Val.GetGuidValue("TARGET_SITE");
						// The row must carry a target site uuid that is present in
						// g_Uid2TargetSite; otherwise it is counted as excluded before any
						// database work happens.
						if (!targetSiteUuid.HasValue || !GlobalVariables.g_Uid2TargetSite.ContainsKey(targetSiteUuid.Value))
						{
							s.excluded++;
							log.InfoFormat("EXCLUDED - {0} *** Orphan Target Site ***", name);
							continue;
						}
						string targetSite = GlobalVariables.g_Uid2TargetSite[targetSiteUuid.Value];
						// For example, target site "site1" yields the group name "&MG_SITE1".
						string mgName = "&MG_" + targetSite.ToUpper();
						// The monitoring group is upserted and saved in its own Atlas context
						// before the relator is touched. A later relator failure therefore does
						// not undo it.
						using (var dbAtlas = PelvatraAtlas_COPIA.GetDbContext())
						{
							var mg = dbAtlas.monitoringgroups.Where(m => m.name == mgName).FirstOrDefault();
							bool bNew = false;
							if (mg == null)
							{
								bNew = true;
								mg = new MonitoringGroupTable()
								{
									uuid = Guid.NewGuid(),
									name = mgName
								};
								dbAtlas.monitoringgroups.Add(mg);
							}
							mg.include_nodes_string = targetSite;
							mg.record_header.Initialize(bNew);
							// The checksum is computed after include_nodes_string and the header
							// are set, so it covers the final field values.
							mg.record_header.md5_checksum = mg.calculateCheckSum();
							if (GlobalVariables.g_option.simulate)
							{
								if (bNew)
									log.InfoFormat("(Simulation) ADDED - {0}", mgName);
								else
									log.InfoFormat("(Simulation) UPDATED - {0}", mgName);
							}
							else
							{
								dbAtlas.SaveChanges();
								if (bNew)
									log.InfoFormat("ADDED - {0}", mgName);
								else
									log.InfoFormat("UPDATED - {0}", mgName);
							}
						}

						// For example, "TEST_ABC" becomes "REL_TEST_ABC". Both the lookup and any
						// new record use the renamed name.
						if (name.StartsWith("TEST_"))
						{
							name = "REL_" + name;
						}
						var relator = db.omegarelators.Where(m => m.name == name).FirstOrDefault();
						bool bRelatorNew = (relator == null);
						if (bRelatorNew)
						{
							relator = new OmegaRelatorTable()
							{
								uuid = Guid.NewGuid(),
								name = name
							};
							relator.description = x.dictCol2Val.GetStringValue("DESCRIPTION");
							// Leading and trailing backslashes are trimmed; an empty result falls
							// back to GetDefaultRelatorFolder before FixFolderPath runs.
							// Description and folder are set only on new relators.
							relator.folderPath = x.dictCol2Val.GetStringValue("FOLDER")?.Trim(new[] { '\\' });
							if (string.IsNullOrEmpty(relator.folderPath))
							{
								relator.folderPath = GetDefaultRelatorFolder(name);
							}
							relator.folderPath = FixFolderPath(relator.folderPath);
						}
						else if (GlobalVariables.g_option.overwrite == false || is_explicit == true)
						{
							// An existing relator is rebuilt only when overwrite is on and the
							// name is not explicit; in every other case it is left untouched.
							s.skipped++;
							log.InfoFormat("SKIPPED - {0} (Existing)", name);
							continue;
						}

						if (relator.omegarelatorrules == null)
						{
							relator.omegarelatorrules = new List<OmegaRelatorRuleTable>();
						}
						else
						{
							// Existing rule rows are marked Deleted, iterating over a ToList
							// snapshot of the collection, and are then replaced by the rules
							// parsed from RTPS.
							foreach (var rtp in relator.omegarelatorrules.ToList()) db.Entry(rtp).State = System.Data.Entity.EntityState.Deleted;
						}
						var rtps = x.dictCol2Val.GetStringValue("RTPS");
						if (!string.IsNullOrEmpty(rtps))
						{
							var lines = rtps.ParseStringByNewLine();
							for (int i = 0; i < lines.Length; i++)
							{
								var va = lines[i].Split(new[] { '\u0001' }).Select(p => p.Trim()).ToArray();
								var rtpUid = va.GetGuidValue(0);
								if (rtpUid.HasValue)
								{
									if (GlobalVariables.g_Uid2RTP.ContainsKey(rtpUid.Value))
									{
										string ruleName = GlobalVariables.g_Uid2RTP[rtpUid.Value];
										if (!string.IsNullOrEmpty(GlobalVariables.g_option.suffix))
										{
											// When a suffix is set, the rule name is remapped
											// through the rename map for the uppercased assembly
											// prefix, if that map holds it.
											var dictOld2New = GlobalVariables.g_dictOld2NewRules[assembly_prefix.ToUpper()];
											if (dictOld2New.ContainsKey(ruleName))
											{
												ruleName = dictOld2New[ruleName];
											}
										}
										var dictRules = GlobalVariables.g_dictDefinedRules[assembly_prefix.ToUpper()];
										// The rule must exist in the defined rules for this
										// prefix, compared without regard to case; otherwise it is
										// logged and skipped.
										if (!dictRules.Keys.Any(m => string.Compare(m, ruleName, true) == 0))
										{
											log.WarnFormat("*** IGNORED Rule '{0}' in Relator '{1}'. Reason: Rule is not defined", ruleName, name);
											continue;
										}
										OmegaRelatorRuleTable rr = new OmegaRelatorRuleTable()
										{
											uuid = Guid.NewGuid(),
											mother_uuid = relator.uuid,
											rule = ruleName,
											assembly_prefix = assembly_prefix,
											prerequisite = false
										};
										relator.omegarelatorrules.Add(rr);
									}
								}
							}
						}

						if (relator.omegarelatormgroups == null)
						{
							relator.omegarelatormgroups = new List<OmegaRelatorMGroupTable>();
						}
						else
						{
							// The old group links are deleted and replaced by exactly one link to
							// this site's group, with engine "{Dynamic}".
							foreach (var rmg in relator.omegarelatormgroups.ToList()) db.Entry(rmg).State = System.Data.Entity.EntityState.Deleted;
						}
						var mgroup = new OmegaRelatorMGroupTable()
						{
							uuid = Guid.NewGuid(),
							mother_uuid = relator.uuid,
							mgroup = mgName,
							engine = "{Dynamic}"
						};
						relator.omegarelatormgroups.Add(mgroup);

						FillRelatorCommon(relator, x, cachedSchedules, cachedMacros, dictUid2Alert, db);

						// testmode is set after FillRelatorCommon, so every relator imported here
						// ends up flagged as a test regardless of the row's contents.
						relator.testmode = true;

						// The header and checksum come last so they reflect all the fields set
						// above. Only new relators need Add, since existing ones are already
						// tracked by the context.
						relator.record_header.Initialize(bRelatorNew);
						relator.record_header.md5_checksum = relator.calculateCheckSum();
						if (bRelatorNew) db.omegarelators.Add(relator);

						try
						{
							// In simulation the counters and logs behave as for a real run, but
							// SaveChanges is never called.
							if (GlobalVariables.g_option.simulate)
							{
								if (bRelatorNew)
								{
									s.added++;
									log.InfoFormat("(Simulation) ADDED - {0}", name);
								}
								else
								{
									s.updated++;
									log.InfoFormat("(Simulation) UPDATED - {0}", name);
								}
							}
							else
							{
								db.SaveChanges();
								if (bRelatorNew)
								{
									s.added++;
									log.InfoFormat("ADDED - {0}", name);
								}
								else
								{
									s.updated++;
									log.InfoFormat("UPDATED - {0}", name);
								}
							}
						}
						catch (Exception e)
						{
							s.failed++;
							log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, e.ExceptionSimpleToString());
							// The shared context is reset after a failed save before the loop
							// moves on to the next row.
							Utilities.ResetContext(db);
						}
						// Rows that were ignored, excluded or skipped leave this counter
						// unchanged.
						untie++;
					}
					return untie;
				}
			}
			catch (Exception ex)
			{
				log.ErrorFormat("*** FAILED *** Importing Relators ({0})", ex.ExceptionSimpleToString());
			}
			finally
			{
				GlobalVariables.ReportSummary("Relator", s);
			}
			return -1;
		}

		/// <summary>
		/// Returns the number of rows that reached the save step, or -1 on an outer exception; no
		/// relators or group links are created.
		/// </summary>
		static int RestoreRelatorEngine()
		{
			int ass = 0;
			ImportBKUSummary s = new ImportBKUSummary();
			// This global option is set at entry and is not restored afterwards.
			GlobalVariables.g_option.keep_explicit_engine = true;
			try
			{
				log.InfoFormat("Reading Relators...");
				string prefix, assembly_prefix, suffix, sys_suffix;
				bool x64;
				var at_prefix = GlobalVariables.GetATPrefix(out prefix, out assembly_prefix, out suffix, out sys_suffix, out x64);
				var cachedServerGroups = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, @"VALNEVO_AT_SERVER_GROUP.xml"));
				using (var db = PelvatraOmega_COPIA.GetDbContext())
				{
					// The file name is built from the prefix returned by GetATPrefix.
					string relatorXmlFileName = $@"VALNEVO_{at_prefix}_RELATOR.xml";
					foreach (var x in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, relatorXmlFileName)))
					{
						var name = x.dictCol2Val.GetStringValue("NAME");
						bool is_explicit;
						var exclude = TestExplicitObjects(name, out is_explicit);
						if (exclude == false)
						{
							s.excluded++;
							log.InfoFormat("IGNORED - {0}", name);
							continue;
						}

						var relator = db.omegarelators.Where(m => m.name == name).FirstOrDefault();
						if (relator == null)
						{
							s.excluded++;
							log.InfoFormat("NOT EXISTING AND IGNORED - {0}", name);
							continue;
						}
						// Relators without any group links are skipped, because the engine data
						// can only be written onto existing links.
						if (relator.omegarelatormgroups == null || relator.omegarelatormgroups.Count <= 0)
						{
							s.excluded++;
							log.InfoFormat("EMPTY AND IGNORED - {0}", name);
							continue;
						}

						var nodes = x.dictCol2Val.GetStringValue("NODES");
						if (!string.IsNullOrEmpty(nodes))
						{
							var lines = nodes.ParseStringByNewLine();
							for (int i = 0; i < lines.Length; i++)
							{
								var va = lines[i].Split(new[] { '\u0001' }).Select(p => p.Trim()).ToArray();
								if (va.Length == 4)
								{
									Guid mg_uuid;
									if (Guid.TryParse(va[0], out mg_uuid))
									{
										var mg = cachedServerGroups.Where(m => m.uuid == mg_uuid).FirstOrDefault();
										if (mg != null)
										{
											var engines = new List<string>();
											if (!string.IsNullOrEmpty(va[2]))
											{
												foreach (var engine in va[2].Split(new[] { ';' }).ToList())
												{
													engines.Add(GlobalVariables.GetMappedEngine(engine));
												}
											}
											var use_local_engine = va.GetIntValue(3) > 0;
											// The link is matched by the cached group's NAME;
											// lines whose group is absent from the cache or the
											// relator's links change nothing.
											var relatormg = relator.omegarelatormgroups?.Where(m => m.mgroup == mg.dictCol2Val.GetStringValue("NAME")).FirstOrDefault();
											if (relatormg != null)
											{
												relatormg.engine = GlobalVariables.GetMappedEngine(va[1]);
												relatormg.backup_engines = string.Join(",", engines);
												relatormg.use_local_engine = use_local_engine;
											}
										}
									}
								}
							}
						}

						try
						{
							if (GlobalVariables.g_option.simulate)
							{
								// The row is counted as updated even when no link matched.
								s.updated++;
								log.InfoFormat("(Simulation) UPDATED - {0}", name);
							}
							else
							{
								db.SaveChanges();
								s.updated++;
								log.InfoFormat("UPDATED - {0}", name);

							}
						}
						catch (Exception e)
						{
							s.failed++;
							log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, e.ExceptionSimpleToString());
							// The shared context is reset after a failed save so the loop can
							// continue with the next row.
							Utilities.ResetContext(db);
						}
						ass++;
					}
					return ass;
				}
			}
			catch (Exception ex)
			{
				log.ErrorFormat("*** FAILED *** Importing Relators ({0})", ex.ExceptionSimpleToString());
			}
			finally
			{
				GlobalVariables.ReportSummary("Relator", s);
			}
			return -1;
		}
	}
}
