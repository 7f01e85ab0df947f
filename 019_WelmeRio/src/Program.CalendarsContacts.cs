/*
 * Imports calendar and contact definitions from exported XML files into two database contexts.
 * ImportCalendar filters each calendar row, turns its include list into one calendar option, and
 * creates extra helper calendars when one record cannot hold the list. ImportContact copies
 * contact fields from location rows into contact records. Both methods look up a record by name,
 * create or update it, set its header and checksum, and save unless simulating. They count each
 * outcome in a summary that is reported in finally, and return the processed count, or -1 when an
 * exception escapes the loop.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Data;
using Newtonsoft.Json.Linq;
using PelvatraCommon;
using PelvatraCommon.Resource;
using PelvatraDataCommon.Helper;
using PelvatraDbAudit;
using PelvatraOmegaCommon;
using CAL_DATA;
using CAL_DATA.Models;
using CAL_DAL;
using PelvatraGSO_DATA;
using PelvatraGSO_DATA.Models;
using PelvatraGSO_DAL;
using AAM_DATA;
using AAM_DATA.Models;
using AAM_DAL;
using PelvatraAtlas_DATA;
using PelvatraAtlas_DATA.Models;
using PelvatraAtlas_DAL;
using PelvatraOmega_DAL;
using PelvatraOmega_DATA;
using PelvatraSIEM_DATA;
using PelvatraSIEM_DATA.Models;
using PelvatraOmegaWebDefender_DATA;
using PelvatraOmegaWebDefender_DATA.Models;
using PelvatraOmegaWebDefender_DAL;
using log4net;
using log4net.Config;

namespace WelmeRio
{
    partial class Program
    {
		// ------------------------------------------------
		// Import Calendar
		// ------------------------------------------------
		private static int ImportCalendar()
		{
			// Counts rows that reached the final save step, whether the save worked, failed or was
			// simulated. Rows sent down the manual-definition path leave through continue and are
			// not counted.
			int n = 0;
			ImportBKUSummary summary = new ImportBKUSummary();

			try
			{
				log.InfoFormat("Reading Calendars...");

				using (CAL_DataContext context = CAL_COPIA.GetDbContext())
				{
					string fileName = "VALNEVO_AAC_ADVSCALENDAR.xml";

					// Stays null unless sample exclusion is on, so the later
					// rcSample?.IndexOf(...) >= 0 test is false. Otherwise it holds the sample
					// calendar UUIDs minus those in g_UsedCalendars.
					List<Guid> rcSample = null;
					if (GlobalVariables.g_option.exclude_samples)
					{
						// The sample file name is the work file name with the "VALNEVO_" prefix
						// removed, read from the AAC subfolder of the sample folder.
						rcSample = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + @"\AAC", fileName.Substring("VALNEVO_".Length)), null, null, null).Select(m => m.uuid).Except(GlobalVariables.g_UsedCalendars).ToList();
					}

					// Passed by ref to UpdateObjectGSO for every imported calendar, so it gathers
					// values across the whole loop.
					var dictEnValue = new List<string>();

					List<RSCache> l_cache = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, fileName), GlobalVariables.g_option.suffix, "NAME", GlobalVariables.g_dictOld2NewName);
					// Built in full before the main loop, so a "{uuid}" reference in an include or
					// exclude list can be resolved to any calendar in the file, whatever its
					// position. A repeated uuid keeps the last name.
					var dictCalendarNames = new Dictionary<Guid, string>();
					foreach (var m in l_cache)
					{
						dictCalendarNames[m.uuid] = m.dictCol2Val["NAME"];
					}

					foreach (var m in l_cache)
					{
						// Only TYPE 0 or 4 is imported. A null TYPE matches neither value and is
						// skipped without being counted in the summary.
						int? type = DictEx.GetIntValue(m.dictCol2Val, "TYPE");
						if (type != 4 && type != 0)
						{
							continue;
						}
						Guid rcUUID = m.uuid;

						var name = m.dictCol2Val["NAME"];

						bool overwrite;
						// A false result means the name is explicitly ignored. A true result skips
						// the sample check below. The out overwrite flag is used with the global
						// overwrite option.
						bool? b_exp = TestExplicitObjects(name, out overwrite);
						if (b_exp != null && b_exp == false)
						{
							summary.excluded++;
							log.InfoFormat("IGNORED - {0}", name);
							continue;
						}

						if (b_exp != true && rcSample?.IndexOf(rcUUID) >= 0)
						{
							summary.excluded++;
							log.InfoFormat("EXCLUDED - {0}", name);
							continue;
						}

						// Matching is by target name, not by source uuid, so a rerun updates the
						// calendar with the same name.
						CalendarTable record = context.calendars.Where(m0 => m0.name == name).FirstOrDefault();
						bool is_new = (record == null);
						if (is_new)
						{
							record = new CalendarTable() { uuid = Guid.NewGuid(), name = name};
						}
						else if (GlobalVariables.g_option.overwrite == false && overwrite == true)
						{
							// An existing record is skipped only when the global overwrite option
							// is off and this object's overwrite flag is true.
							summary.skipped++;
							log.InfoFormat("SKIPPED - {0} (Existing)", name);
							continue;
						}

						// Always replaced, even when the source has no DESCRIPTION.
						record.description = m.dictCol2Val.GetStringValue("DESCRIPTION");
						string strListEncv = m.dictCol2Val.GetStringValue("INCLUDE_LIST");
						if (!String.IsNullOrEmpty(strListEncv))
						{
							// Escape values
							var listNewEncv = new List<string>();
							// Each line of INCLUDE_LIST has every "{uuid}" placeholder replaced by
							// that calendar's name. The inner loop does not stop at the first hit,
							// so one line may hold several placeholders.
							foreach (var m0 in strListEncv.ParseStringByNewLine(true, false))
							{
								var calName = m0;
								foreach (var n0 in dictCalendarNames)
								{
									string newName = calName.Replace("{" + n0.Key + "}", n0.Value);
									if (newName != calName)
									{
										calName = newName;
									}
								}
								listNewEncv.Add(calName);
							}

							bool has_LENS = false;
							foreach (var m0 in listNewEncv)
							{
								// One matching entry is enough to send the whole calendar to the
								// manual path. For example "PRD_X" matches, but "MONDAY" does not.
								if (Regex.IsMatch(m0, @"^((EVR_.+)|(PRD_.+)|(EVR_.+)*(PRD_.+)|FIRST\((EVR_.+)\)*(PRD_.+)|LAST\((EVR_.+)\)*(PRD_.+))$"))
								{
									has_LENS = true;
									break;
								}
							}

							if (has_LENS)
							{
								// The record is saved at once as Option 7 with bExclude set and a
								// warning placed before its description. The continue below skips
								// the exclude list, the GSO update and the n counter.
								record.Option = 7;
								record.bExclude = true;
								record.description = "*** MANUAL DEFINITION IS REQUIRED ***" + System.Environment.NewLine + System.Environment.NewLine + record.description;

								// The checksum is computed after all field assignments, including
								// the changed description.
								record.record_header.Initialize(is_new);
								record.record_header.md5_checksum = record.calculateCheckSum();
								if (is_new)
								{
									context.calendars.Add(record);
								}
								try
								{
									if (GlobalVariables.g_option.simulate)
									{
										if (is_new)
										{
											summary.added++;
											log.WarnFormat("(Simulation) ADDED - {0} *** MANUAL DEFINITION IS REQUIRED ***", name);
										}
										else
										{
											summary.updated++;
											log.WarnFormat("(Simulation) UPDATED - {0} *** MANUAL DEFINITION IS REQUIRED ***", name);
										}
									}
									else
									{
										context.SaveChanges();
										if (is_new)
										{
											summary.added++;
											log.WarnFormat("ADDED - {0} *** MANUAL DEFINITION IS REQUIRED ***", name);
										}
										else
										{
											summary.updated++;
											log.WarnFormat("UPDATED - {0} *** MANUAL DEFINITION IS REQUIRED ***", name);
										}
									}
								}
								catch (Exception ex)
								{
									summary.failed++;
									log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());

									// The context is reset after a failed save, before the loop
									// moves on to the next row.
									context.ResetContext();
								}
								continue;
							}

							string[] s_days = { "SUNDAY","MONDAY","TUESDAY","WEDNESDAY","THURSDAY","FRIDAY","SATURDAY" };

							// A one-entry list picks its option directly. A date gives Option 0
							// with a zero-based Month, so month 12 is stored as 11. A weekday
							// gives Option 2 with one flag. "$HOLIDAY$" or "HOLIDAY" gives Option
							// 4, with a case-sensitive match. Any other name gives Option 5, which
							// refers to that calendar.
							if (listNewEncv.Count == 1)
							{
								var value = listNewEncv.First();
								if (IsCalendarSpecificDate(value, out int month, out int day, out int? year))
								{
									record.Option = 0;
									record.Month = month-1;
									record.Day = day;
									record.Year = year;
								}
								else if (s_days.Any(m0 => value.ToUpper() == m0))
								{
									record.Option = 2;
									switch (value.ToUpper())
									{
										case "SUNDAY":
											record.Sunday = true;
											break;
										case "MONDAY":
											record.Monday = true;
											break;
										case "TUESDAY":
											record.Tuesday = true;
											break;
										case "WEDNESDAY":
											record.Wednesday = true;
											break;
										case "THURSDAY":
											record.Thursday = true;
											break;
										case "FRIDAY":
											record.Friday = true;
											break;
										case "SATURDAY":
											record.Saturday = true;
											break;
									}
								}
								else
								{
									if (value == "$HOLIDAY$" || value == "HOLIDAY")
									{
										record.Option = 4;
									}
									else
									{
										record.Option = 5;
										record.OtherCalendars = value;
									}
								}
							}
							else
							{
								// Starts as null, becomes true if every entry is a weekday name in
								// any case, and becomes false at the first other entry. For
								// example MONDAY,FRIDAY gives true, while MONDAY,HOLIDAY gives
								// false. An empty list leaves it null and goes to the else branch.
								bool? all_days = null;
								foreach (var value in listNewEncv)
								{
									if (s_days.Any(m0 => value.ToUpper() == m0))
									{
										all_days = all_days ?? true;
									}
									else
									{
										all_days = false;
										break;
									}
								}
								if (all_days == true)
								{
									// The exclude list is only applied to Option 5 records. When
									// one exists, the weekdays go into a "<name>_BASE" helper
									// calendar with Option 2, and this record becomes Option 5
									// pointing at the helper.
									if (!String.IsNullOrEmpty(m.dictCol2Val.GetStringValue("EXCLUDE_LIST")))
									{
										string sname = String.Format("{0}_BASE", name);
										bool one_more = false;
										CalendarTable record1 = context.calendars.Where(m0 => m0.name == sname).FirstOrDefault();
										if (record1 == null)
										{
											one_more = true;
											record1 = new CalendarTable() { uuid = Guid.NewGuid(), name = sname };
										}
										// Weekday flags are only ever set to true here. A _BASE
										// record that already exists keeps any flags it had
										// before.
										record1.Option = 2;
										foreach (var value in listNewEncv)
										{
											switch (value.ToUpper())
											{
												case "SUNDAY":
													record1.Sunday = true;
													break;
												case "MONDAY":
													record1.Monday = true;
													break;
												case "TUESDAY":
													record1.Tuesday = true;
													break;
												case "WEDNESDAY":
													record1.Wednesday = true;
													break;
												case "THURSDAY":
													record1.Thursday = true;
													break;
												case "FRIDAY":
													record1.Friday = true;
													break;
												case "SATURDAY":
													record1.Saturday = true;
													break;
											}
										}
										// The helper's description names the calendar it was made
										// for. It is queued with Add but saved with the parent's
										// SaveChanges later in this iteration.
										record1.description = String.Format("Created by Pelvatra AT Migration Tool (Calendar: {0})", name);
										record1.record_header.Initialize(one_more);
										record1.record_header.md5_checksum = record1.calculateCheckSum();
										if (one_more)
										{
											context.calendars.Add(record1);
										}
										record.Option = 5;
										record.OtherCalendars = sname;
									}
									else
									{
										record.Option = 2;
										foreach (var value in listNewEncv)
										{
											switch (value.ToUpper())
											{
												case "SUNDAY":
													record.Sunday = true;
													break;
												case "MONDAY":
													record.Monday = true;
													break;
												case "TUESDAY":
													record.Tuesday = true;
													break;
												case "WEDNESDAY":
													record.Wednesday = true;
													break;
												case "THURSDAY":
													record.Thursday = true;
													break;
												case "FRIDAY":
													record.Friday = true;
													break;
												case "SATURDAY":
													record.Saturday = true;
													break;
											}
										}
									}
								}
								else
								{
									// For a mixed list, each date or weekday becomes its own
									// helper calendar. Other entries pass through as calendar
									// names. This list also keeps any helper name from being
									// created twice.
									var listExcvoCalendars = new List<string>();
									foreach (var value in listNewEncv)
									{
										int month, day;
										int? year;
										if (IsCalendarSpecificDate(value, out month, out day, out year))
										{
											string sname;
											if (year == null)
											{
												// For a calendar named CAL1 and an entry for month
												// 3, day 7 with no year, the name is
												// "CAL1_ANY_03_07". With a year, it is padded to
												// four digits. The name uses the one-based month,
												// while Month stores month-1.
												sname = String.Format("{0}_ANY_{1:D2}_{2:D2}", name, month, day);
											}
											else
											{
												sname = String.Format("{0}_{1:D4}_{2:D2}_{3:D2}", name, year, month, day);
											}
											if (!listExcvoCalendars.Contains(sname))
											{
												bool one_more = false;
												CalendarTable record1 = context.calendars.Where(m0 => m0.name == sname).FirstOrDefault();
												if (record1 == null)
												{
													one_more = true;
													record1 = new CalendarTable() { uuid = Guid.NewGuid(), name = sname };
												}
												record1.Option = 0;
												record1.Month = month-1;
												record1.Day = day;
												record1.Year = year;
												record1.description = String.Format("Created by Pelvatra AT Migration Tool (Calendar: {0})", name);
												record1.record_header.Initialize(one_more);
												record1.record_header.md5_checksum = record1.calculateCheckSum();
												if (one_more)
												{
													context.calendars.Add(record1);
												}
												listExcvoCalendars.Add(sname);
											}
										}
										else if (s_days.Any(m0 => value.ToUpper() == m0))
										{
											// The weekday part of the name keeps the entry's
											// original case, so "Monday" gives "CAL1_Monday".
											string sname = String.Format("{0}_{1}", name, value);
											if (!listExcvoCalendars.Contains(sname))
											{
												bool one_more = false;
												CalendarTable record1 = context.calendars.Where(m0 => m0.name == sname).FirstOrDefault();
												if (record1 == null)
												{
													one_more = true;
													record1 = new CalendarTable() { uuid = Guid.NewGuid(), name = sname };
												}
												record1.Option = 2;
												switch (value.ToUpper())
												{
													case "SUNDAY":
														record1.Sunday = true;
														break;
													case "MONDAY":
														record1.Monday = true;
														break;
													case "TUESDAY":
														record1.Tuesday = true;
														break;
													case "WEDNESDAY":
														record1.Wednesday = true;
														break;
													case "THURSDAY":
														record1.Thursday = true;
														break;
													case "FRIDAY":
														record1.Friday = true;
														break;
													case "SATURDAY":
														record1.Saturday = true;
														break;
												}
												record1.description = String.Format("Created by Pelvatra AT Migration Tool (Calendar: {0})", name);
												record1.record_header.Initialize(one_more);
												record1.record_header.md5_checksum = record1.calculateCheckSum();
												if (one_more)
												{
													context.calendars.Add(record1);
												}
												listExcvoCalendars.Add(sname);
											}
										}
										else if (value.ToUpper() == "HOLIDAY")
										{
											// Only a case-insensitive "HOLIDAY" maps to
											// CAL_HOLIDAY here. "$HOLIDAY$" falls to the else
											// branch and passes through as written.
											listExcvoCalendars.Add("CAL_HOLIDAY");
										}
										else
										{
											// Plain names are not checked with Contains, so a
											// repeated name appears more than once in
											// OtherCalendars.
											listExcvoCalendars.Add(value);
										}
									}
									record.Option = 5;
									// The record refers to all helpers and names as one
									// comma-separated list.
									record.OtherCalendars = String.Join(",", listExcvoCalendars);
								}
							}
						}

						if (record.Option == 5)
						{
							// Exclusions come from the source EXCLUDE_LIST and are only attached
							// to Option 5 records.
							string strListExc = m.dictCol2Val.GetStringValue("EXCLUDE_LIST");
							if (!String.IsNullOrEmpty(strListExc))
							{
								// Escape values
								var listNewExcv = new List<string>();
								// Unlike the include loop, this loop stops after the first
								// placeholder it replaces, so only one "{uuid}" per line is
								// resolved. "$HOLIDAY$" and "HOLIDAY" both map to CAL_HOLIDAY.
								foreach (var m0 in strListExc.ParseStringByNewLine(true, false))
								{
									var calName = m0;
									foreach (var n0 in dictCalendarNames)
									{
										var newName = calName.Replace("{" + n0.Key + "}", n0.Value);
										if (newName != calName)
										{
											calName = newName;
											break;
										}
									}
									if (calName == "$HOLIDAY$" || calName == "HOLIDAY")
									{
										listNewExcv.Add("CAL_HOLIDAY");
									}
									else
									{
										listNewExcv.Add(calName);
									}
								}
								record.ExcludeCalendars = String.Join(",", listNewExcv);
							}
						}

						// The header and checksum are set again here, after every option and list
						// field has reached its final value.
						record.record_header.Initialize(is_new);
						record.record_header.md5_checksum = record.calculateCheckSum();
						if (is_new)
						{
							context.calendars.Add(record);
						}

						Guid objectUUID = new Guid("42c9bc75-1424-486b-a632-b8e443113269"); // Calendar
						// Runs before the save and in simulation mode too. It passes both the
						// source uuid and the target record's uuid.
						UpdateObjectGSO(name, rcUUID, record.folderPath, "Base Definition", record.uuid, objectUUID, ref dictEnValue, false);
						try
						{
							if (GlobalVariables.g_option.simulate)
							{
								if (is_new)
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
								// This single save also writes any helper calendars added during
								// this iteration.
								context.SaveChanges();
								if (is_new)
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
						catch (Exception ex)
						{
							summary.failed++;
							log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());

							context.ResetContext();
						}
						// Counted after both a successful and a failed save.
						n++;
					}
				}
				// The finally block still reports the summary after this return.
				return n;
			}
			catch (Exception ex)
			{
				log.ErrorFormat("*** FAILED *** Importing Holidayss ({0})", ex.ExceptionSimpleToString());
			}
			finally
			{
				GlobalVariables.ReportSummary("Calendar", summary);

			}

			// Reached only when an exception escapes the per-row handling, for example while
			// reading the XML.
			return -1;
		}
		/// <summary>
		/// Builds one contact record per location row that has any contact data, named after the
		/// location. Unlike calendars, there is no type filter or sample exclusion. It returns the
		/// processed count, or -1 on an outer failure.
		/// </summary>
		private static int ImportContact()
		{
			int n = 0;
			ImportBKUSummary summary = new ImportBKUSummary();

			try
			{
				log.InfoFormat("Reading Contacts...");

				using (PelvatraGSO_DataContext gso_context = PelvatraGSO_COPIA.GetDbContext())
				{
					// The three null arguments mean no suffix, rename column or rename map is
					// applied, so location names are used as read.
					List<RSCache> rcCompany = RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, "VALNEVO_AT_LOCATION.xml"), null, null, null);

					foreach (var m in rcCompany)
					{
						string POC = m.dictCol2Val.GetStringValue("POINT_OF_CONTACT");
						string SYO = m.dictCol2Val.GetStringValue("SYSTEM_OWNER");
						string SEO = m.dictCol2Val.GetStringValue("SECURITY_OFFICER");
						string EMAIL = m.dictCol2Val.GetStringValue("CONTACT_EMAIL");
						string PHONE = m.dictCol2Val.GetStringValue("CONTACT_PHONE");
						string RDP = m.dictCol2Val.GetStringValue("REMOTE_DESKTOP");
						string URL = m.dictCol2Val.GetStringValue("SUPPORT_URL");
						// A row with all seven fields empty is skipped without a summary count or
						// log line.
						if (!String.IsNullOrEmpty(POC) || !String.IsNullOrEmpty(SYO) || !String.IsNullOrEmpty(SEO) || !String.IsNullOrEmpty(EMAIL) || !String.IsNullOrEmpty(PHONE) || !String.IsNullOrEmpty(RDP) || !String.IsNullOrEmpty(URL))
						{
							var name = m.dictCol2Val["NAME"];
							bool overwrite;
							bool? b_exp = TestExplicitObjects(name, out overwrite);
							if (b_exp != null && b_exp == false)
							{
								summary.excluded++;
								log.InfoFormat("IGNORED - {0}", name);
								continue;
							}
							// Matching is by name, so a rerun updates the contact that has the
							// location's name.
							OmegaContactTable record = gso_context.omegacontacts.Where(m0 => m0.name == name).FirstOrDefault();
							bool is_new = (record == null);
							if (is_new)
							{
								record = new OmegaContactTable() { uuid = Guid.NewGuid(), name = name };
							}
							else if (GlobalVariables.g_option.overwrite == false && overwrite == true)
							{
								summary.skipped++;
								log.InfoFormat("SKIPPED - {0} (Existing)", name);
								continue;
							}


							// Every field is overwritten with the source value, even when that
							// value is empty.
							record.description = m.dictCol2Val.GetStringValue("DESCRIPTION");
							record.PointOfContact = POC;
							record.SystemOwner = SYO;
							record.SecurityOfficer = SEO;
							record.ContactEmail = EMAIL;
							record.ContactPhone = PHONE;
							record.RDP = RDP;
							record.SupportUrl = URL;

							record.record_header.Initialize(is_new);
							// The checksum is computed after all contact fields are assigned.
							record.record_header.md5_checksum = record.calculateCheckSum();
							if (is_new)
							{
								gso_context.omegacontacts.Add(record);
							}

							try
							{
								if (GlobalVariables.g_option.simulate)
								{
									if (is_new)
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
									// Each contact is saved on its own, so one failed save does
									// not roll back contacts already written.
									gso_context.SaveChanges();
									if (is_new)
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
							catch (Exception ex)
							{
								summary.failed++;
								log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());

								// The context is reset after a failed save, before the next
								// location is processed.
								gso_context.ResetContext();
							}
							// Counted after both a successful and a failed save, but not for
							// skipped or ignored rows.
							n++;
						}
					}

					return n;
				}
			}
			catch (Exception ex)
			{
				log.ErrorFormat("*** FAILED *** Importing Contacts ({0})", ex.ExceptionSimpleToString());
			}
			finally
			{
				GlobalVariables.ReportSummary("Contact", summary);
			}
			// Reached only when an exception escapes the loop. The summary has already been
			// reported by finally.
			return -1;
		}
	}
}
