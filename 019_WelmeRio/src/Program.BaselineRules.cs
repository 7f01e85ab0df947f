/*
 * Imports monitoring rules from an XML export into the database, one row at a time, as part of the
 * partial Program class. ImportBaselineRule reads the export file named after the install prefix
 * and decides for each row whether the rule is selected. It maps the source rule-type GUID to a
 * target row subtype and target type GUID, then creates a new row or reuses an existing row of the
 * same name and subtype. Type-specific settings come from tab-separated RULE_DEF fields or from
 * RuleEx importers; a checksum is then stamped, UpdateObjectGSO is called and the change is saved
 * unless simulation is on. Outcomes are counted in the ImportBKUSummary out parameter, and its
 * name maps are published to GlobalVariables at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelvatraCommon;
using PelvatraDataCommon;
using PelvatraDataCommon.Helper;
using PelvatraOmega_DATA.Models;
using PelvatraOmegaCommon;
using PelvatraSIEM_DATA.Models;
using PelvatraMarshal;
using PelvatraOmega_DAL;

namespace WelmeRio {

	partial class Program {
		/// <summary>
		/// Returns the number of rows that reached the save step or failed while their settings
		/// were filled, or -1 when an exception escapes the row loop. When explicit_objects is
		/// given, only rows whose NAME matches one of its entries (ignoring case) are imported;
		/// otherwise selection is left to TestExplicitObjects and the sample lists. All work shares
		/// one database context and one summary object, so every counter in bku describes this
		/// single call.
		/// </summary>
		static int ImportBaselineRule(out ImportBKUSummary bku, List<string> explicit_objects = null) {
			// Source rule types come in pairs: the plain GUID is read from a row's RULE_TYPE, and
			// the matching _S GUID is the target type passed to FillRuleBaseInfo and
			// UpdateObjectGSO. For example, an SLA row is created as an SLA row with type
			// GUID_BASELINE_RULE_SLA_S.
			Guid GUID_BASELINE_RULE_SLA =		new Guid("61b982d8-6049-4f6f-a983-0855d911597a");
			Guid GUID_BASELINE_RULE_SLA_S	=	new Guid("3f545be0-1d14-478e-a3d4-f32262bc6af0");
			Guid GUID_BASELINE_RULE_PS	=		new Guid("9555e9d5-8deb-480a-80c1-fb44b9bc10b3");
			Guid GUID_BASELINE_RULE_PS_S	=	new Guid("8070e14d-36ae-430d-a03a-b924ca6bada6");
			Guid GUID_BASELINE_RULE_WMI	=		new Guid("b6ff55fd-d2a9-4f71-9db3-ef96a2e1b671");
			Guid GUID_BASELINE_RULE_WMI_S	=	new Guid("2c149060-e3fe-4f19-861b-c61472a84b79");
			// The Unix source type has several targets: _S plus the four OS-specific GUIDs below,
			// chosen from the row's FOLDER column.
			Guid GUID_BASELINE_RULE_UNIX	=	new Guid("421e0b4e-ed71-41c9-b801-eb6b47ce5f08");
			Guid GUID_BASELINE_RULE_UNIX_S =	new Guid("8e43a9a3-c597-4a96-8c5e-d16975cdf450");
			Guid GUID_BASELINE_RULE_UNIX_SOLARIS = new Guid("979e9785-ff08-454f-8c62-e63231d47f1c");
			Guid GUID_BASELINE_RULE_UNIX_AIX =	new Guid("ba0dd8a3-8628-4d95-8386-dcbd7d5abaab");
			Guid GUID_BASELINE_RULE_UNIX_HPUX =	new Guid("ca6d257c-c047-4afb-bd70-ed9866512263");
			Guid GUID_BASELINE_RULE_UNIX_SCO =	new Guid("cbcdbe40-85ae-4cb0-a66e-bc9406ab071b");
			Guid GUID_BASELINE_RULE_DOWN	=	new Guid("359f6592-9566-4a47-86cc-6fb2c344587f");
			Guid GUID_BASELINE_RULE_DOWN_S =	new Guid("d5672581-4caa-4cb4-a58f-9e81e75ee956");
			Guid GUID_BASELINE_RULE_SERVICE =	new Guid("b69ca1e3-af4d-468c-a2af-0b4ee64c4323");
			Guid GUID_BASELINE_RULE_SERVICE_S = new Guid("91348a9c-b054-4646-b2fa-b9305cd30f64");
			Guid GUID_BASELINE_RULE_PROC	=	new Guid("63f2d85c-f728-42f9-8613-b70374b12f07");
			Guid GUID_BASELINE_RULE_PROC_S	=	new Guid("ad0b6b55-5492-4de2-b7a4-fa5df56f8ca9");
			Guid GUID_BASELINE_RULE_PERF	=	new Guid("fc81ccf8-b149-462b-86e1-33c2241c6b56");
			Guid GUID_BASELINE_RULE_PERF_S	=	new Guid("67a6a3ed-0c63-4312-b8a9-ee28ef35662b");
			Guid GUID_BASELINE_RULE_COMMAND =	new Guid("29c297a7-26df-4219-a7bb-5bd7a0a848c3");
			Guid GUID_BASELINE_RULE_COMMAND_S = new Guid("f7df3c12-ef01-4355-9184-7949a458ff73");
			Guid GUID_BASELINE_RULE_FILE	=	new Guid("2c252259-f24f-4439-833c-70e05c0263b6");
			Guid GUID_BASELINE_RULE_FILE_S	=	new Guid("a32022ad-007b-4bff-87d3-d69283ab852f");
			Guid GUID_BASELINE_RULE_CONNECT =	new Guid("e3c929e1-1dfb-4d54-b51f-ebcaa9b6a246");
			Guid GUID_BASELINE_RULE_CONNECT_S = new Guid("b43e4210-324c-4d89-977c-f77f4c42a188");
			Guid GUID_BASELINE_RULE_REGISTRY =	new Guid("cc693c72-7d03-4f57-a2be-926765592aba");
			Guid GUID_BASELINE_RULE_REGISTRY_S = new Guid("aa41b070-5991-4400-afd0-f6b5f10f7d1a");
			Guid GUID_BASELINE_RULE_PRINTER =	new Guid("e466d88c-7d48-479a-a47c-48daafe96d43");
			// Both printer source types map to the same printer row subtype and
			// GUID_BASELINE_RULE_PRINTER_S, but their settings are parsed in separate switch cases
			// further down.
			Guid GUID_BASELINE_RULE_PRINTER2 =	new Guid("3d9f5add-d84c-4890-94a5-c664c3988c03");
			Guid GUID_BASELINE_RULE_PRINTER_S =	new Guid("102b5530-cb31-4728-bdd5-ca3c07f0dbac");
			Guid GUID_BASELINE_RULE_WUS		=	new Guid("2ab2e2fb-6e3c-4605-b1b3-517147fe1a09");
			Guid GUID_BASELINE_RULE_WUS_S	=	new Guid("9d8743a1-6c7a-4395-84db-9068cf68bdee");
			Guid GUID_BASELINE_RULE_AS400_STATUS =	new Guid("683e4824-1004-4442-88f0-4b69faf2759b");
			Guid GUID_BASELINE_RULE_AS400_STATUS_S =new Guid("388398c6-4566-40ec-9fbf-7e121f2a22f6");
			// Rows of the AS400 source type are split into TEXT, MSGQ and PERF targets by the
			// first field of RULE_DEF_1, before any row is created or looked up.
			Guid GUID_BASELINE_RULE_AS400 =		new Guid("58b25ad3-4a3a-498c-ae22-adc7853e0147");
			Guid GUID_BASELINE_RULE_AS400_PERF =new Guid("3c26a713-434d-4ff3-bda9-df8ed46468ea");
			Guid GUID_BASELINE_RULE_AS400_TEXT =new Guid("25050975-788f-4726-947a-b2750bd8ee6f");
			Guid GUID_BASELINE_RULE_AS400_MSGQ = new Guid("388398c6-4566-40ec-9fbf-7e121f2a22f6");
			Guid GUID_BASELINE_RULE_ESX		=	new Guid("7d3397ac-0f81-4773-af8a-e7745d74d24f");
			Guid GUID_BASELINE_RULE_XEN		=	new Guid("473b78b6-c170-415e-8307-fdf1bcd19874");
			Guid GUID_BASELINE_RULE_AS400_SYSTEM =	new Guid("e305e0df-a81e-4368-af2d-e51791a0e77f");
			Guid GUID_BASELINE_RULE_HYPER_V =	new Guid("793a13f2-8d7f-4b06-a0c2-039d6a0a0586");
			Guid GUID_BASELINE_RULE_EXCHANGE =	new Guid("cf1f0439-2269-4d24-ac2c-d1daa7b1038b");
			Guid GUID_BASELINE_RULE_JSON =		new Guid("e9ceb9cb-d923-43e8-bdeb-ce315092e3e3");
			Guid GUID_BASELINE_RULE_EVENTLOG =	new Guid("a848a0e9-cd0a-4ce9-9b8f-cf42e112b2e9");
			Guid GUID_BASELINE_RULE_PROBE =		new Guid("cfb8421c-5bd0-48ab-b963-632de1ae419e");

			// Rows whose RULE_TYPE is in this array are never imported. Event log rows are
			// collected by name in bku.eventlog; every other type here is counted as skipped.
			Guid[] GUID_NOT_SUPPORTED_RULE_TYPES = {
				GUID_BASELINE_RULE_ESX,
				GUID_BASELINE_RULE_XEN,
				GUID_BASELINE_RULE_AS400_SYSTEM,
				GUID_BASELINE_RULE_HYPER_V,
				GUID_BASELINE_RULE_EXCHANGE,
				GUID_BASELINE_RULE_JSON,
				GUID_BASELINE_RULE_EVENTLOG,
				GUID_BASELINE_RULE_PROBE
			};
			
			// The out parameter is assigned before the try block, so the caller gets a summary
			// even when the method returns -1, holding whatever counts were reached before the
			// failure.
			bku = new ImportBKUSummary();

			// Counts the rows that got past the settings step. The inner catch also adds one, and
			// so does a failed SaveChanges, because it falls through to the increment at the end
			// of the loop.
			int done = 0;
			try {
				log.InfoFormat("Reading Pelvatra Guardian Ultra Rules...");

				// Only prefix is used below. It names both the sample subfolder and the export
				// file.
				string prefix = GlobalVariables.GetATPrefix(out string company, out string customer_id, out string server_uuid, out string server_name, out bool is_distributed);

				// One context serves the name seeding, every lookup, every Add and every
				// SaveChanges, so a row left half-changed in it would be carried into the next
				// save unless ResetContext is called.
				using (var context = PelvatraOmega_COPIA.GetDbContext()) {
					// The dictionary is seeded with every rule name already stored. The key is
					// upper-cased and the value keeps the stored spelling, so later lookups ignore
					// case; "Disk_C" is stored under "DISK_C".
					foreach (var rule_name in context.omegabaselinerules.Select(m => m.name).ToList())
						bku.definedRules[rule_name.ToUpper()] = rule_name; //每次插入规则的时候让当前字典中包含所有的规则
					// With prefix "ABC" the file is "VALNEVO_ABC_MONITOR_RULE.xml". The same name
					// is read from the sample folder and from the work folder.
					string csv_file = string.Format("VALNEVO_{0}_MONITOR_RULE.xml", prefix);
					// prev_rules holds the uuids of sample rules that are not wanted. It stays
					// null unless exclude_samples is set, and a null list never excludes anything
					// in the check further down.
					List<Guid> prev_rules = null;
					if (GlobalVariables.g_option.exclude_samples) {
						// Reads the sample copy from g_ATSampleFolder\prefix\csv_file. Only uuid
						// and NAME are used from it.
						var rules = RSCache.ReadXml(Path.Combine(GlobalVariables.g_ATSampleFolder + "\\" + prefix, csv_file));
						if (explicit_objects != null) {
							// Here explicit_objects is matched with IndexOf, which is
							// case-sensitive, while the main loop matches it ignoring case. Sample
							// rules named in the list are removed from prev_rules so they stay
							// importable.
							var selected_samples = rules.Where(m => explicit_objects.IndexOf(DictEx.GetStringValue(m.dictCol2Val, "NAME")) >= 0).Select(l => l.uuid).ToList();
							prev_rules = rules.Select(j => j.uuid).Except(selected_samples).ToList();
						}
						else if (GlobalVariables.g_UsedRules?.Count > 0) {
							// Without an explicit list, samples whose NAME appears in g_UsedRules
							// (case-sensitive) are kept importable, and all other samples go into
							// prev_rules.
							var selected_samples = rules.Where(m => GlobalVariables.g_UsedRules.IndexOf(DictEx.GetStringValue(m.dictCol2Val, "NAME")) >= 0).Select(l => l.uuid).ToList();
							prev_rules = rules.Select(j => j.uuid).Except(selected_samples).ToList();
						}
						else prev_rules = rules.Select(j => j.uuid).ToList();
					}

					// Passed by ref to UpdateObjectGSO for every imported row, so it builds up
					// across the whole loop.
					List<string> add_to_group = new List<string>();

					// A cache passed by ref to RuleEx.GetATFolderName on each row, so it lives
					// across the loop.
					Dictionary<Guid, string> path_dictionary = new Dictionary<Guid, string>();

					// Each item exposes the source uuid and a column-name-to-value map. The
					// suffix, the "NAME" key column and bku.dictOld2NewRules are passed through to
					// RSCache.ReadXml.
					foreach (var col2val in RSCache.ReadXml(Path.Combine(GlobalVariables.g_WorkFolder, csv_file), GlobalVariables.g_option.suffix, "NAME", bku.dictOld2NewRules)) {
						OmegaBaselineRuleTable rule;

						// The source row's uuid is kept aside and later handed to UpdateObjectGSO
						// as its checksum argument.
						var org_checksum = col2val.uuid;
						// Indexing the map directly throws if the NAME column is absent. That
						// exception is not caught inside the loop, so the outer catch ends the
						// import with -1.
						var name = col2val.dictCol2Val["NAME"];

						// Tri-state selection: false means not selected, true means explicitly
						// selected, and null means neither. Only TestExplicitObjects can return
						// null; the explicit-list branch always yields true or false.
						bool? chk_res;
						if (explicit_objects == null) {
							chk_res = TestExplicitObjects(name, out bool excluded);
						}
						else chk_res = explicit_objects.Any(m => string.Compare(m, name, true) == 0);

						// Deselected rows are counted as excluded and logged as IGNORED before any
						// parsing.
						if (chk_res == false) {
							bku.excluded++;
							log.InfoFormat("IGNORED - {0}", name);
							continue; //不属于selected object, ignore
						}
						else {
							// Undecided rows are excluded only when all three hold:
							// exclude_samples built prev_rules, the row's uuid is in it, and
							// g_UsedRules exists and lacks the name. If g_UsedRules is null, the
							// ?.Any result is null, null == false is false, and the row is kept.
							if (chk_res != true) {
								if (prev_rules?.IndexOf(col2val.uuid) >= 0) {
									if (GlobalVariables.g_UsedRules?.Any(m => string.Compare(m, name, true) == 0) == false) {
										bku.excluded++;
										log.InfoFormat("EXCLUDED - {0}", name);
										continue; //不属于new object, exclude it
									}
								}
							}
						}
						
						// Target type GUID. It stays Guid.Empty until the AS400 split or the
						// new/existing branches set it.
						Guid type = Guid.Empty;
						// A missing or malformed RULE_TYPE makes Guid.Parse throw outside the
						// inner try, so the outer catch ends the whole import with -1.
						Guid ruleType = Guid.Parse(DictEx.GetStringValue(col2val.dictCol2Val, "RULE_TYPE"));
						if (GUID_NOT_SUPPORTED_RULE_TYPES.Any(m=>m== ruleType)) {
							// Event log rules are only collected by name for the summary and are
							// not counted as skipped.
							if (ruleType == GUID_BASELINE_RULE_EVENTLOG)
								bku.eventlog.Add(name);
							else {
								bku.skipped++;
								log.WarnFormat("SKIPPED - {0} (Migration Not Supported)", name);
							}
							continue;
						}
						else if(ruleType== GUID_BASELINE_RULE_AS400)
						{
							// AS400 rows must carry exactly 19 tab-separated fields in RULE_DEF_1.
							// Rows that don't are dropped silently, with no counter or log entry.
							var rule_def = DictEx.GetStringValue(col2val.dictCol2Val, "RULE_DEF_1");
							if (string.IsNullOrEmpty(rule_def))
								continue;
							string[] input_parameter = Array.ConvertAll<string, string>(rule_def.Split('\t') , p=>p.Trim()).ToArray();
							if (input_parameter.Length != 19)
								continue;

							// Field 0 decides the subtype. A null or any value other than TEXT and
							// MSGQ falls through to the PERF target.
							var at = DictEx.GetIntValue(input_parameter, 0);
							if (at == (int)AS400RuleType.TEXT) {
								type = GUID_BASELINE_RULE_AS400_TEXT;
								// The first four characters of the name are replaced by the
								// subtype prefix: "XYZ_CPU" becomes "IST_CPU", "ISQ_CPU" or
								// "ISP_CPU". A name shorter than four characters makes Substring
								// throw, which reaches the outer catch. Everything after this
								// point, including the existence lookup, uses the renamed name.
								name = "IST_" + name.Substring(4);
							}
							else if (at == (int)AS400RuleType.MSGQ) {
								type = GUID_BASELINE_RULE_AS400_MSGQ;
								name = "ISQ_" + name.Substring(4);
							}
							else {
								type = GUID_BASELINE_RULE_AS400_PERF;
								name = "ISP_" + name.Substring(4);
							}
						}

						// Existing rows are matched by exact name only, whatever their subtype.
						// The subtype is checked by the casts below.
						var instance = context.omegabaselinerules.Where(m => m.name == name).FirstOrDefault();
						if(instance != null) {
							// Without the overwrite option, a name already in the database is
							// counted as skipped and left untouched.
							if (GlobalVariables.g_option.overwrite == false) {
								bku.skipped++;
								log.InfoFormat("SKIPPED - {0} (Existing)", name);
								continue;
							}
						}

						// From here on, new_one decides between creating a fresh row and updating
						// the loaded one. It also drives the header initialisation, the Add call
						// and which counter is bumped after saving.
						bool new_one = instance == null? true : false;
						if (new_one) {
							// Each new row gets a fresh uuid. The source uuid is not reused; it
							// only travels as org_checksum.
							if (ruleType == GUID_BASELINE_RULE_SLA) {
								rule = new OmegaRuleSLATable() { uuid = Guid.NewGuid(), name = name, };
								type = GUID_BASELINE_RULE_SLA_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_PS) {
								rule = new OmegaRulePSTable() { uuid = Guid.NewGuid(), name = name, };
								type = GUID_BASELINE_RULE_PS_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_WMI) {
								rule = new OmegaRuleWMITable() { uuid = Guid.NewGuid(), name = name, };
								type = GUID_BASELINE_RULE_WMI_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_UNIX) {
								// FOLDER is lower-cased before matching, so "AIX" gives category 2
								// and the AIX target. An empty, missing or unknown folder gives
								// category 0 with the generic Unix target.
								rule = new OmegaRuleUnixTable() { uuid = Guid.NewGuid(), name = name, };
								var ux = rule as OmegaRuleUnixTable;
								var folder = DictEx.GetStringValue(col2val.dictCol2Val, "FOLDER")?.ToLower();
								if (string.IsNullOrEmpty(folder)) {
									ux.category = 0;
									type = GUID_BASELINE_RULE_UNIX_S;
								}
								else switch (folder) {
								case "solaris":
									ux.category = 1;
									type = GUID_BASELINE_RULE_UNIX_SOLARIS;
									break;
								case "aix":
									ux.category = 2;
									type = GUID_BASELINE_RULE_UNIX_AIX;
									break;
								case "hp-ux":
									ux.category = 3;
									type = GUID_BASELINE_RULE_UNIX_HPUX;
									break;
								case "sco":
									ux.category = 4;
									type = GUID_BASELINE_RULE_UNIX_SCO;
									break;
								default:
									ux.category = 0;
									type = GUID_BASELINE_RULE_UNIX_S;
									break;
								}
							}
							else if (ruleType == GUID_BASELINE_RULE_DOWN) {
								rule = new OmegaRuleDownTable() { uuid = Guid.NewGuid(), name = name, };
								type = GUID_BASELINE_RULE_DOWN_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_SERVICE) {
								rule = new OmegaRuleServiceTable() { uuid = Guid.NewGuid(), name = name, };
								type = GUID_BASELINE_RULE_SERVICE_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_PROC) {
								rule = new OmegaRuleProcTable() { uuid = Guid.NewGuid(), name = name, };
								type = GUID_BASELINE_RULE_PROC_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_PERF) {
								rule = new OmegaRulePerfTable() { uuid = Guid.NewGuid(), name = name, };
								type = GUID_BASELINE_RULE_PERF_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_COMMAND) {
								rule = new OmegaRuleCommandTable() { uuid = Guid.NewGuid(), name = name, };
								type = GUID_BASELINE_RULE_COMMAND_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_FILE) {
								rule = new OmegaRuleFileTable() { uuid = Guid.NewGuid(), name = name, };
								type = GUID_BASELINE_RULE_FILE_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_CONNECT) {
								rule = new OmegaRuleConnectTable() { uuid = Guid.NewGuid(), name = name, };
								type = GUID_BASELINE_RULE_CONNECT_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_REGISTRY) {
								rule = new OmegaRuleRegTable() { uuid = Guid.NewGuid(), name = name, };
								type = GUID_BASELINE_RULE_REGISTRY_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_PRINTER || ruleType == GUID_BASELINE_RULE_PRINTER2) {
								rule = new OmegaRulePrinterTable() { uuid = Guid.NewGuid(), name = name, };
								type = GUID_BASELINE_RULE_PRINTER_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_WUS) {
								rule = new OmegaRuleWUSTable() { uuid = Guid.NewGuid(), name = name, };
								type = GUID_BASELINE_RULE_WUS_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_AS400_STATUS) {
								rule = new OmegaRuleAS400StatusTable() { uuid = Guid.NewGuid(), name = name, };
								type = GUID_BASELINE_RULE_AS400_STATUS_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_AS400) {
								// AS400 rows rely on the type already chosen from field 0 above.
								// The row subtype follows that choice instead of ruleType.
								if (type == GUID_BASELINE_RULE_AS400_TEXT) {
									rule = new OmegaRuleAS400TextTable() { uuid = Guid.NewGuid(), name = name, };
								}
								else if (type == GUID_BASELINE_RULE_AS400_MSGQ) {
									rule = new OmegaRuleAS400MsgQTable() { uuid = Guid.NewGuid(), name = name, };
								}
								else {
									rule = new OmegaRuleAS400PerfTable() { uuid = Guid.NewGuid(), name = name, };
								}
							}
							else {
								// An unrecognised source type is logged as an error and dropped
								// without touching any counter.
								log.ErrorFormat("Unknown Pelvatra Guardian Ultra Rule Type ({0})", ruleType);
								continue;
							}
						}
						else {
							// For an existing row, the loaded instance must already be the subtype
							// this source type creates. Otherwise the row is logged as skipped
							// with no counter change, because filling its settings would need the
							// other subtype.
							if (ruleType == GUID_BASELINE_RULE_SLA) {
								rule = instance as OmegaRuleSLATable;
								if (rule == null) {
									log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
									continue;
								}
								type = GUID_BASELINE_RULE_SLA_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_PS) {
								rule = instance as OmegaRulePSTable;
								if (rule == null) {
									log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
									continue;
								}
								type = GUID_BASELINE_RULE_PS_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_WMI) {
								rule = instance as OmegaRuleWMITable;
								if (rule == null) {
									log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
									continue;
								}
								type = GUID_BASELINE_RULE_WMI_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_UNIX) {
								rule = instance as OmegaRuleUnixTable;
								if (rule == null) {
									log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
									continue;
								}
								var ux = rule as OmegaRuleUnixTable;
								// On update, the Unix category and target type are derived again
								// from FOLDER, so an import can move an existing rule to another
								// OS category.
								var folder = DictEx.GetStringValue(col2val.dictCol2Val, "FOLDER")?.ToLower();
								if (string.IsNullOrEmpty(folder)) {
									ux.category = 0;
									type = GUID_BASELINE_RULE_UNIX_S;
								}
								else switch (folder) {
								case "solaris":
									ux.category = 1;
									type = GUID_BASELINE_RULE_UNIX_SOLARIS;
									break;
								case "aix":
									ux.category = 2;
									type = GUID_BASELINE_RULE_UNIX_AIX;
									break;
								case "hp-ux":
									ux.category = 3;
									type = GUID_BASELINE_RULE_UNIX_HPUX;
									break;
								case "sco":
									ux.category = 4;
									type = GUID_BASELINE_RULE_UNIX_SCO;
									break;
								default:
									ux.category = 0;
									type = GUID_BASELINE_RULE_UNIX_S;
									break;
								}
							}
							else if (ruleType == GUID_BASELINE_RULE_DOWN) {
								rule = instance as OmegaRuleDownTable;
								if (rule == null) {
									log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
									continue;
								}
								type = GUID_BASELINE_RULE_DOWN_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_SERVICE) {
								rule = instance as OmegaRuleServiceTable;
								if (rule == null) {
									log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
									continue;
								}
								type = GUID_BASELINE_RULE_SERVICE_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_PROC) {
								rule = instance as OmegaRuleProcTable;
								if (rule == null) {
									log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
									continue;
								}
								type = GUID_BASELINE_RULE_PROC_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_PERF) {
								rule = instance as OmegaRulePerfTable;
								if (rule == null) {
									log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
									continue;
								}
								type = GUID_BASELINE_RULE_PERF_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_COMMAND) {
								rule = instance as OmegaRuleCommandTable;
								if (rule == null) {
									log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
									continue;
								}
								type = GUID_BASELINE_RULE_COMMAND_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_FILE) {
								rule = instance as OmegaRuleFileTable;
								if (rule == null) {
									log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
									continue;
								}
								type = GUID_BASELINE_RULE_FILE_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_CONNECT) {
								rule = instance as OmegaRuleConnectTable;
								if (rule == null) {
									log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
									continue;
								}
								type = GUID_BASELINE_RULE_CONNECT_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_REGISTRY) {
								rule = instance as OmegaRuleRegTable;
								if (rule == null) {
									log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
									continue;
								}
								type = GUID_BASELINE_RULE_REGISTRY_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_PRINTER || ruleType == GUID_BASELINE_RULE_PRINTER2) {
								rule = instance as OmegaRulePrinterTable;
								if (rule == null) {
									log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
									continue;
								}
								type = GUID_BASELINE_RULE_PRINTER_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_WUS) {
								rule = instance as OmegaRuleWUSTable;
								if (rule == null) {
									log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
									continue;
								}
								type = GUID_BASELINE_RULE_WUS_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_AS400_STATUS) {
								rule = instance as OmegaRuleAS400StatusTable;
								if (rule == null) {
									log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
									continue;
								}
								type = GUID_BASELINE_RULE_AS400_STATUS_S;
							}
							else if (ruleType == GUID_BASELINE_RULE_AS400) {
								// The existing row is used as loaded; the subtype check below only
								// decides whether it is kept or skipped.
								rule = instance;
								if (type == GUID_BASELINE_RULE_AS400_TEXT) {
									if (instance as OmegaRuleAS400TextTable == null) {
										log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
										continue;
									}
								}
								else if (type == GUID_BASELINE_RULE_AS400_MSGQ) {
									if (instance as OmegaRuleAS400MsgQTable == null) {
										log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
										continue;
									}
								}
								else {
									if (instance as OmegaRuleAS400PerfTable == null) {
										log.InfoFormat("SKIPPED - {0} (Unmatched Rule Type)", name);
										continue;
									}
								}
							}
							else {
								log.ErrorFormat("Unknown Pelvatra Guardian Ultra Rule Type ({0})", ruleType);
								continue;
							}
						}

						// The folder name comes from the source type. Unix rules get an OS
						// subfolder taken from the target type, e.g. the Solaris target gives
						// "UNIX Rules\Solaris", and the generic target gives "UNIX Rules\LINUX".
						string folderPath = RuleEx.GetATFolderName(ruleType, ref path_dictionary);
						if (folderPath == "UNIX Rules") {
							if (type == GUID_BASELINE_RULE_UNIX_AIX)
								folderPath+="\\AIX";
							else if (type == GUID_BASELINE_RULE_UNIX_HPUX)
								folderPath += "\\HP-UX";
							else if (type == GUID_BASELINE_RULE_UNIX_SCO)
								folderPath += "\\SCO";
							else if (type == GUID_BASELINE_RULE_UNIX_SOLARIS)
								folderPath += "\\Solaris";
							else
								folderPath += "\\LINUX";
						}

						// Runs only after type is final, because the target type GUID is one of
						// its inputs.
						col2val.FillRuleBaseInfo(rule, type);

						#region Fill Param
						// Exceptions from any settings parser are caught per row, so one bad row
						// does not stop the import.
						try {
							// The GUIDs are locals, not constants, so they cannot be case labels;
							// each case uses a when guard that compares ruleType instead.
							switch (ruleType) {
							case var _ when ruleType == GUID_BASELINE_RULE_SLA:
								// For SLA, PS and WMI, a false result drops the row without
								// counting it as failed. The Down through File importers below
								// count failed.
								if (RuleEx.ImportSLA(col2val, rule, context) != true)
									continue;
								break;
							case var _ when ruleType == GUID_BASELINE_RULE_PS:
								if (RuleEx.ImportPS(col2val, rule, context) != true)
									continue;
								break;
							case var _ when ruleType == GUID_BASELINE_RULE_WMI:
								if (RuleEx.ImportWMI(col2val, rule, context) != true)
									continue;
								break;
							case var _ when ruleType == GUID_BASELINE_RULE_UNIX:
								// Unix settings are parsed here instead of by a RuleEx importer.
								// The rule's own folderPath is cleared, and the script is copied
								// straight from RULE_DEF_1.
								var rux = rule as OmegaRuleUnixTable;
								rux.folderPath = null;
								rux.script = DictEx.GetStringValue(col2val.dictCol2Val, "RULE_DEF_1");
								// RULE_DEF_2 holds timeout, a flag and an optional SLA instance,
								// separated by tabs. Any other field count leaves these properties
								// as they were.
								var p5 = DictEx.GetStringValue(col2val.dictCol2Val, "RULE_DEF_2");
								if (string.IsNullOrEmpty(p5) == false) {
									var v5 = Array.ConvertAll<string, string>(p5.Split('\t'), p => p.Trim()).ToArray();
									if (v5.Length == 2 || v5.Length == 3) {
										// Each field is read in its own empty catch, so an error
										// in one leaves that property unchanged and does not skip
										// the row. Input "30\tx\tabc" sets timeout to 30 and
										// sla_instance to "abc".
										try {
											rux.timeout = DictEx.GetIntValue(v5, 0);
										}
										catch { }

										try {
											rux.fina = DictEx.GetBoolValue(v5, 1) ?? false;
										}
										catch { }

										if (v5.Length == 3) {
											rux.sla_instance = DictEx.GetStringValue(v5, 2);
										}
									}
								}
								break;
							case var _ when ruleType == GUID_BASELINE_RULE_DOWN:
								if (RuleEx.ImportDown(col2val, rule, context) != true) {
									bku.failed++;
									continue;
								}
								break;
							case var _ when ruleType == GUID_BASELINE_RULE_SERVICE:
								if (RuleEx.ImportService(col2val, rule, context) != true) {
									bku.failed++;
									continue;
								}
								break;
							case var _ when ruleType == GUID_BASELINE_RULE_PROC:
								if (RuleEx.ImportProc(col2val, rule, context) != true) {
									bku.failed++;
									continue;
								}
								break;
							case var _ when ruleType == GUID_BASELINE_RULE_PERF:
								if (RuleEx.ImportPerf(col2val, rule, context) != true) {
									bku.failed++;
									continue;
								}
								break;
							case var _ when ruleType == GUID_BASELINE_RULE_COMMAND:
								if (RuleEx.ImportCommand(col2val, rule, context) != true) {
									bku.failed++;
									continue;
								}
								break;
							case var _ when ruleType == GUID_BASELINE_RULE_FILE:
								if (RuleEx.ImportFile(col2val, rule, context) != true) {
									bku.failed++;
									continue;
								}
								break;
							case var _ when ruleType == GUID_BASELINE_RULE_CONNECT:
								// RULE_DEF_1 must have exactly three fields: connect kind, error
								// code and endpoint name. Any other count leaves the connect
								// settings as they were.
								var rc = rule as OmegaRuleConnectTable;
								var p8 = DictEx.GetStringValue(col2val.dictCol2Val, "RULE_DEF_1");
								if (string.IsNullOrEmpty(p8) == false) {
									var v8 = Array.ConvertAll<string, string>(p8.Split('\t'), p => p.Trim()).ToArray();
									if (v8.Length == 3) {
										// A null connect kind or error code becomes 0.
										rc.connect = DictEx.GetIntValue(v8, 0) ?? 0;
										rc.errcode_1 =  DictEx.GetIntValue(v8, 1) ?? 0;

										// A zero error code means there is no error-code
										// comparison; any other code is stored with comparison 0.
										if (rc.errcode_1 == 0)
											rc.errcode_compare = null;
										else
											rc.errcode_compare = 0;

										rc.errcode_2 = null;

										var v8_2 = DictEx.GetStringValue(v8, 2);

										// Kind 0 maps registry hive names to 0-4, and unknown
										// names default to 2. Matching is exact and
										// case-sensitive: "0\t5\tHKEY_USERS" gives endpoint 3 with
										// errcode_1 5.
										if (rc.connect == 0) {
											if (v8_2 == "HKEY_CLASS_ROOT")
												rc.endpoint = 0;
											else if (v8_2 == "HKEY_CURRENT_USER")
												rc.endpoint = 1;
											else if (v8_2 == "HKEY_LOCAL_MACHINE")
												rc.endpoint = 2;
											else if (v8_2 == "HKEY_USERS")
												rc.endpoint = 3;
											else if (v8_2 == "HKEY_CURRENT_CONFIG")
												rc.endpoint = 4;
											else
												rc.endpoint = 2; //OMEGA_REG_ENDPOINT_LOCAL_MACHINE
										}
										else if (rc.connect == 1) {
											// Kind 1 maps event log names to 0-5, and unknown
											// names default to 1. Any other kind clears the
											// endpoint.
											if (v8_2 == "System")
												rc.endpoint = 0;
											else if (v8_2 == "Security")
												rc.endpoint = 1;
											else if (v8_2 == "Application")
												rc.endpoint = 2;
											else if (v8_2 == "DNS Server")
												rc.endpoint = 3;
											else if (v8_2 == "Directory Service")
												rc.endpoint = 4;
											else if (v8_2 == "File Replication Servicee")
												rc.endpoint = 5;
											else
												rc.endpoint = 1; //OMEGA_REG_ENDPOINT_SECURITY
										}
										else
											rc.endpoint = null;
									}
								}

								break;
							case var _ when ruleType == GUID_BASELINE_RULE_REGISTRY:
								// RULE_DEF_1 is split into lines. Each six-field line is a
								// condition with path, value, registry type, operator and location
								// in fields 0-4. A line whose first field is "OR" only switches
								// the logic flag.
								var rr = rule as OmegaRuleRegTable;
								var p9 = DictEx.GetStringValue(col2val.dictCol2Val, "RULE_DEF_1");
								if (string.IsNullOrEmpty(p9) == false) {
									int sq_count = 0;
									var col2val_list = p9.ParseStringByNewLine(true, false);
									for (int i = 0; i < col2val_list.Length; i++) {
										var v9 = Array.ConvertAll<string, string>(col2val_list[i].Split('\t'), p => p.Trim()).ToArray();
										// The first condition fills slot 1. The second and every
										// later condition fill slot 2, each one overwriting the
										// last.
										if (v9.Length == 6) {
											sq_count++;
										
											int at;
											if (sq_count == 1) {
												rr.reg_loc_1 = DictEx.GetIntValue(v9, 4) ?? 0;
												rr.reg_path_1 = DictEx.GetStringValue(v9, 0);

												// A null or unlisted registry type leaves reg_type_1
												// unchanged. On an updated row it keeps its stored
												// value, which then decides the DWORD or string
												// branch below.
												var t1 = DictEx.GetIntValue(v9, 2);
												if (t1 != null) {
													switch ((REG_TYPE)t1) {
													case REG_TYPE.REG_TYPE_DWORD:
														rr.reg_type_1 = (int)OMEGA_REG_TYPE.OMEGA_REG_DWORD;
														break;
													case REG_TYPE.REG_TYPE_SZ:
														rr.reg_type_1 = (int)OMEGA_REG_TYPE.OMEGA_REG_SZ;
														break;
													case REG_TYPE.REG_TYPE_MULTI_SZ:
														rr.reg_type_1 = (int)OMEGA_REG_TYPE.OMEGA_REG_MULTI_SZ;
														break;
													case REG_TYPE.REG_TYPE_BINARY:
														rr.reg_type_1 = (int)OMEGA_REG_TYPE.OMEGA_REG_BINARY;
														break;
													}
												}
												
												// For DWORD values, the operator in field 3 is read
												// as -1 when absent and so falls to the default
												// branch. GREATER and LESS also shift the stored
												// number by one: value 10 with GREATER is stored as
												// 11.
												if (rr.reg_type_1 == (int)OMEGA_REG_TYPE.OMEGA_REG_DWORD) {
													rr.reg_numeric_value_1_1 = DictEx.GetIntValue(v9, 1) ?? 0;
													at = (DictEx.GetIntValue(v9, 3) ?? -1);
													switch (at) {
													case (int)RULE_OP_TYPE.CONDITION_TYPE_EQUAL:
														rr.reg_compare_1 = (int)OMEGA_REG_COMP_TYPE.OMEGA_REG_COMP_EQUAL;
														break;
													case (int)RULE_OP_TYPE.CONDITION_TYPE_GREATER:
														rr.reg_compare_1 = (int)OMEGA_REG_COMP_TYPE.OMEGA_REG_COMP_EQUAL;
														rr.reg_numeric_value_1_1++;
														break;
													case (int)RULE_OP_TYPE.CONDITION_TYPE_LESS:
														rr.reg_compare_1 = (int)OMEGA_REG_COMP_TYPE.OMEGA_REG_COMP_NOT_EQUAL;
														rr.reg_numeric_value_1_1--;
														break;
													case (int)RULE_OP_TYPE.CONDITION_TYPE_GREATER_EQUAL:
														rr.reg_compare_1 = (int)OMEGA_REG_COMP_TYPE.OMEGA_REG_COMP_NOT_EQUAL;
														break;
													case (int)RULE_OP_TYPE.CONDITION_TYPE_LESS_EQUAL:
														rr.reg_compare_1 = (int)OMEGA_REG_COMP_TYPE.OMEGA_REG_COMP_LESS_EQUAL;
														break;
													default:
														rr.reg_compare_1 = (int)OMEGA_REG_COMP_TYPE.OMEGA_REG_COMP_GREATER_EQUAL;
														break;
													}
												}
												else {
													// For non-DWORD types, only NOT_EQUAL gives a
													// not-equal comparison; every other operator, or
													// none, is stored as equal.
													rr.reg_string_value_1 = DictEx.GetStringValue(v9, 1);
													var at1 = DictEx.GetIntValue(v9, 3);
													if (at1 == (int)RULE_OP_TYPE.CONDITION_TYPE_NOT_EQUAL)
														rr.reg_compare_1 = (int)OMEGA_REG_COMP_TYPE.OMEGA_REG_COMP_NOT_EQUAL;
													else 
														rr.reg_compare_1 = (int)OMEGA_REG_COMP_TYPE.OMEGA_REG_COMP_EQUAL;
												}
											}
											else {
												// Reaching a second condition sets AND logic. An
												// "OR" line therefore only leaves logic_and false if
												// it comes after the last condition line.
												rr.logic_and = true;
												rr.reg_loc_2 = DictEx.GetIntValue(v9, 4) ?? 0;
												rr.reg_path_2 = DictEx.GetStringValue(v9, 0);
												var t1 = DictEx.GetIntValue(v9, 2);
												if (t1 != null) {
													switch ((REG_TYPE)t1) {
													case REG_TYPE.REG_TYPE_DWORD:
														rr.reg_type_2 = (int)OMEGA_REG_TYPE.OMEGA_REG_DWORD;
														break;
													case REG_TYPE.REG_TYPE_SZ:
														rr.reg_type_2 = (int)OMEGA_REG_TYPE.OMEGA_REG_SZ;
														break;
													case REG_TYPE.REG_TYPE_MULTI_SZ:
														rr.reg_type_2 = (int)OMEGA_REG_TYPE.OMEGA_REG_MULTI_SZ;
														break;
													case REG_TYPE.REG_TYPE_BINARY:
														rr.reg_type_2 = (int)OMEGA_REG_TYPE.OMEGA_REG_BINARY;
														break;
													}
												}

												if (rr.reg_type_2 == (int)OMEGA_REG_TYPE.OMEGA_REG_DWORD) {
													rr.reg_numeric_value_2_1 = DictEx.GetIntValue(v9, 1) ?? 0;
													at = (DictEx.GetIntValue(v9, 3) ?? -1);
													switch (at) {
													case (int)RULE_OP_TYPE.CONDITION_TYPE_EQUAL:
														rr.reg_compare_2 = (int)OMEGA_REG_COMP_TYPE.OMEGA_REG_COMP_EQUAL;
														break;
													case (int)RULE_OP_TYPE.CONDITION_TYPE_GREATER:
														rr.reg_compare_2 = (int)OMEGA_REG_COMP_TYPE.OMEGA_REG_COMP_EQUAL;
														rr.reg_numeric_value_2_1++;
														break;
													case (int)RULE_OP_TYPE.CONDITION_TYPE_LESS:
														rr.reg_compare_2 = (int)OMEGA_REG_COMP_TYPE.OMEGA_REG_COMP_NOT_EQUAL;
														rr.reg_numeric_value_2_1--;
														break;
													case (int)RULE_OP_TYPE.CONDITION_TYPE_GREATER_EQUAL:
														rr.reg_compare_2 = (int)OMEGA_REG_COMP_TYPE.OMEGA_REG_COMP_NOT_EQUAL;
														break;
													case (int)RULE_OP_TYPE.CONDITION_TYPE_LESS_EQUAL:
														rr.reg_compare_2 = (int)OMEGA_REG_COMP_TYPE.OMEGA_REG_COMP_LESS_EQUAL;
														break;
													default:
														rr.reg_compare_2 = (int)OMEGA_REG_COMP_TYPE.OMEGA_REG_COMP_GREATER_EQUAL;
														break;
													}
												}
												else {
													rr.reg_string_value_2 = DictEx.GetStringValue(v9, 1);
													var at1 = DictEx.GetIntValue(v9, 3);
													if (at1 == (int)RULE_OP_TYPE.CONDITION_TYPE_NOT_EQUAL)
														rr.reg_compare_2 = (int)OMEGA_REG_COMP_TYPE.OMEGA_REG_COMP_NOT_EQUAL;
													else
														rr.reg_compare_2 = (int)OMEGA_REG_COMP_TYPE.OMEGA_REG_COMP_EQUAL;
												}
											}
										}
										else if(DictEx.GetStringValue(v9, 0)== "OR") {
											// Any line that has neither six fields nor "OR" first
											// is ignored.
											rr.logic_and = false;
										}
									}
								}
								break;
							// The queue printer format needs exactly four fields: minutes, queue
							// length, a paused-jobs flag and a final flag.
							case var _ when ruleType == GUID_BASELINE_RULE_PRINTER:
								var rp = rule as OmegaRulePrinterTable;
								var p10 = DictEx.GetStringValue(col2val.dictCol2Val, "RULE_DEF_1");
								if (string.IsNullOrEmpty(p10) == false) {
									var v10 = Array.ConvertAll<string, string>(p10.Split('\t'), p => p.Trim()).ToArray();
									if (v10.Length == 4) {
										// Zero or negative limits are stored as null. A null from
										// GetIntValue stays null, because null <= 0 is false.
										rp.queue_minute = DictEx.GetIntValue(v10, 0);
										if (rp.queue_minute <= 0)
											rp.queue_minute = null;

										rp.queue_length = DictEx.GetIntValue(v10, 1);
										if (rp.queue_length <= 0)
											rp.queue_length = null;

										// The flags are true only for values above zero; a null
										// compares false, so it gives false.
										rp.include_paused_jobs = DictEx.GetIntValue(v10, 2) > 0;
										rp.fina = DictEx.GetIntValue(v10, 3) > 0;
									}
								}
								break;
							// The status printer format needs exactly eleven fields, one flag per
							// printer condition, each true only when its value is above zero.
							case var _ when ruleType == GUID_BASELINE_RULE_PRINTER2:
								var rp2 = rule as OmegaRulePrinterTable;
								var p11 = DictEx.GetStringValue(col2val.dictCol2Val, "RULE_DEF_1");
								if (string.IsNullOrEmpty(p11) == false) {
									var v11 = Array.ConvertAll<string, string>(p11.Split('\t'), p => p.Trim()).ToArray();
									if (v11.Length == 11) {
										rp2.printer_error = DictEx.GetIntValue(v11, 0) > 0;
										rp2.paper_jam = DictEx.GetIntValue(v11, 1) > 0;
										rp2.out_of_paper = DictEx.GetIntValue(v11, 2) > 0;
										rp2.paper_problem = DictEx.GetIntValue(v11, 3) > 0;
										rp2.output_bin_full = DictEx.GetIntValue(v11, 4) > 0;
										rp2.status_not_available = DictEx.GetIntValue(v11, 5) > 0;
										rp2.no_toner = DictEx.GetIntValue(v11, 6) > 0;
										rp2.out_of_memory = DictEx.GetIntValue(v11, 7) > 0;
										rp2.offline = DictEx.GetIntValue(v11, 8) > 0;
										rp2.door_open = DictEx.GetIntValue(v11, 9) > 0;
										rp2.fina= DictEx.GetIntValue(v11, 10) > 0;
									}
								}
								break;
							// The update-service format needs exactly seven fields. Null numbers
							// become 0 and flags are true only for values above zero.
							case var _ when ruleType == GUID_BASELINE_RULE_WUS:
								var rw = rule as OmegaRuleWUSTable;
								var p12 = DictEx.GetStringValue(col2val.dictCol2Val, "RULE_DEF_1");
								if (string.IsNullOrEmpty(p12) == false) {
									var v12 = Array.ConvertAll<string, string>(p12.Split('\t'), p => p.Trim()).ToArray();
									if (v12.Length == 7) {
										rw.option = DictEx.GetIntValue(v12, 0) ?? 0;
										rw.KB = DictEx.GetStringValue(v12, 1);
										rw.ignore_driver = DictEx.GetIntValue(v12, 2) > 0;
										rw.ignore_older_than_days= DictEx.GetIntValue(v12, 3) ?? 0;
										rw.ps_remoting= DictEx.GetIntValue(v12, 4) > 0;
										rw.fina= DictEx.GetIntValue(v12, 5) > 0;
										rw.save_prd_only= DictEx.GetIntValue(v12, 6) > 0;
										// When save_prd_only is set, the data store is set to
										// "{default}"; otherwise data_store is left as it was.
										if (rw.save_prd_only)
											rw.data_store = "{default}";
									}
								}
								break;

							// The status format needs exactly sixteen fields. Multi-value fields
							// separate items with \x01; they are trimmed and joined with commas,
							// so "JOBA\x01 JOBB" is stored as "JOBA,JOBB".
							case var _ when ruleType == GUID_BASELINE_RULE_AS400_STATUS:
								var ras = rule as OmegaRuleAS400StatusTable;
								var p13 = DictEx.GetStringValue(col2val.dictCol2Val, "RULE_DEF_1");
								if (string.IsNullOrEmpty(p13) == false) {
									var v13 = Array.ConvertAll<string, string>(p13.Split('\t'), p => p.Trim()).ToArray();
									if (v13.Length == 16) {
										// A positive field 0 selects the jobs-exist check, with
										// job names from field 2.
										var v13_0 = DictEx.GetIntValue(v13, 0);
										if (v13_0 > 0) {
											ras.active_job_type = (int)ActiveJobFlag.Active_Jobs_Exist;

											var v13_2 = DictEx.GetStringValue(v13, 2);
											if (string.IsNullOrEmpty(v13_2) == false) {
												var v13_3 = Array.ConvertAll<string, string>(v13_2.Split('\x01'), p => p.Trim()).ToArray();

												ras.active_job_name = string.Join(",", v13_3);
											}
										}

										// CPU is set only when field 3 is above zero; otherwise
										// job_cpu keeps its previous value.
										var v13_3_ = DictEx.GetIntValue(v13, 3);
										if (v13_3_ > 0) {
											ras.job_cpu = DictEx.GetIntValue(v13, 3);
										}

										// A non-empty field 4 overrides the job check chosen from
										// field 0. Field 5 equal to 0 means listed active jobs,
										// any other value means excluded jobs.
										var v13_4 = DictEx.GetStringValue(v13, 4);
										if (string.IsNullOrEmpty(v13_4) == false) {
											ras.active_job_type = DictEx.GetIntValue(v13, 5) == 0? (int)ActiveJobFlag.Active_Jobs:(int)ActiveJobFlag.Exclude_Active_Jobs;

											var v13_2 = Array.ConvertAll<string, string>(v13_4.Split('\x01'), p => p.Trim()).ToArray();

											ras.active_job_name = string.Join(",", v13_2);
										}

										// Fields 6 to 9 are independent name lists. Each one that
										// is present is stored together with a Contains condition.
										var v13_6 = DictEx.GetStringValue(v13, 6);
										if (string.IsNullOrEmpty(v13_6) == false) {
											var v13_2 = Array.ConvertAll<string, string>(v13_6.Split('\x01'), p => p.Trim()).ToArray();

											ras.active_tcp_stack = string.Join(",", v13_2);

											ras.active_tcp_stack_condition = (int)StatusCondition.Contains;
										}

										var v13_7 = DictEx.GetStringValue(v13, 7);
										if (string.IsNullOrEmpty(v13_7) == false) {
											var v13_2 = Array.ConvertAll<string, string>(v13_7.Split('\x01'), p => p.Trim()).ToArray();

											ras.abnormal_job_queue = string.Join(",", v13_2);

											ras.abnormal_job_queue_condition = (int)StatusCondition.Contains;
										}

										var v13_8 = DictEx.GetStringValue(v13, 8);
										if (string.IsNullOrEmpty(v13_8) == false) {
											var v13_2 = Array.ConvertAll<string, string>(v13_8.Split('\x01'), p => p.Trim()).ToArray();

											ras.output_queue = string.Join(",", v13_2);

											ras.output_queue_condition = (int)StatusCondition.Contains;
										}

										var v13_9 = DictEx.GetStringValue(v13, 9);
										if (string.IsNullOrEmpty(v13_9) == false) {
											var v13_2 = Array.ConvertAll<string, string>(v13_9.Split('\x01'), p => p.Trim()).ToArray();

											ras.subsystem = string.Join(",", v13_2);

											ras.subsystem_condition = (int)StatusCondition.Contains;
										}

										// The config check uses field 10 for names, field 11 for
										// its type (null becomes 0), field 12 equal to 1 for
										// negation, and field 13 for values. It is applied only
										// when field 10 is present.
										var v13_10 = DictEx.GetStringValue(v13, 10);
										if (string.IsNullOrEmpty(v13_10) == false) {
											var v13_2 = Array.ConvertAll<string, string>(v13_10.Split('\x01'), p => p.Trim()).ToArray();

											ras.config = string.Join(",", v13_2);
											ras.config_condition = (int)StatusCondition.Contains;

											ras.config_type = DictEx.GetIntValue(v13, 11) ?? 0;

											ras.config_is_not = DictEx.GetIntValue(v13, 12) == 1;

											var v13_11 = DictEx.GetStringValue(v13, 13);
											if (string.IsNullOrEmpty(v13_11) == false) {
												v13_2 = Array.ConvertAll<string, string>(v13_11.Split('\x01'), p => p.Trim()).ToArray();

												ras.config_value = string.Join(",", v13_2);
											}
										}
									}
								}
								break;

							// The 19-field check is repeated here because this case re-reads
							// RULE_DEF_1. Field 0 must give the same subtype that was chosen
							// before the row was created, or the casts below would not match.
							case var _ when ruleType == GUID_BASELINE_RULE_AS400:
								var p14 = DictEx.GetStringValue(col2val.dictCol2Val, "RULE_DEF_1");
								if (string.IsNullOrEmpty(p14) == false) {
									var v14 = Array.ConvertAll<string, string>(p14.Split('\t'), p => p.Trim()).ToArray();
									if (v14.Length != 19) {
										continue;
									}
									
									// A null field 0 reads as 0 and takes the PERF branch, just as
									// the earlier split defaulted to PERF.
									int as400_type = DictEx.GetIntValue(v14, 0) ?? 0;
									if (as400_type != (int)AS400RuleType.TEXT && as400_type != (int)AS400RuleType.MSGQ) {
										var rular_perf = rule as OmegaRuleAS400PerfTable;
										rular_perf.counter_name = DictEx.GetStringValue(v14, 1);
										rular_perf.instance_name = DictEx.GetStringValue(v14, 2);
										rular_perf.instance_condition = (int)AS400_COMP_MATCH_TYPE.CONDITION_TYPE_CONTAINS;

										// Field 5 above zero gives a percentage threshold from
										// field 3; otherwise field 6 above zero gives an integer
										// threshold from field 4. Decimals are truncated, so 12.7
										// becomes 12. If neither flag is set, compare and value_1
										// stay as they were.
										if (DictEx.GetIntValue(v14, 5) > 0) {
											rular_perf.compare = (int)MetricsType.PERC;
											rular_perf.value_1 = (int)(DictEx.GetDoubleValue(v14, 3) ?? 0);
										}
										else if (DictEx.GetIntValue(v14, 6) > 0) {
											rular_perf.compare = (int)MetricsType.INT;
											rular_perf.value_1 = (int)(DictEx.GetDoubleValue(v14, 4) ?? 0);
										}
										rular_perf.fina = DictEx.GetIntValue(v14, 7) > 0;
										rular_perf.save_prd_only = DictEx.GetIntValue(v14, 8) > 0;
									}
									else if (as400_type == (int)AS400RuleType.TEXT) {
										var rular_text = rule as OmegaRuleAS400TextTable;
										rular_text.object_name = DictEx.GetStringValue(v14, 1);
										rular_text.instance_name = DictEx.GetStringValue(v14, 2);
										rular_text.instance_condition = (int)AS400_COMP_MATCH_TYPE.CONDITION_TYPE_CONTAINS;

										// Field 9 values 0-5 map to the match conditions in order.
										// Any other value, including null, leaves condition
										// unchanged.
										switch (DictEx.GetIntValue(v14, 9)) {
										case 0:
											rular_text.condition = (int)MatchType.EXIST;
											break;
										case 1:
											rular_text.condition = (int)MatchType.NOT_EXIST;
											break;
										case 2:
											rular_text.condition = (int)MatchType.EQUALS;
											break;
										case 3:
											rular_text.condition = (int)MatchType.NOT_EQUALS;
											break;
										case 4:
											rular_text.condition = (int)MatchType.CONTAINS;
											break;
										case 5:
											rular_text.condition = (int)MatchType.NOT_CONTAINS;
											break;
										}
										rular_text.value = DictEx.GetStringValue(v14, 10);
										rular_text.fina = DictEx.GetIntValue(v14, 7) > 0;
									}
									else if (as400_type == (int)AS400RuleType.MSGQ) {
										// Message queue rows take the job name and message id from
										// fields 15 and 16, and the time window and its unit from
										// fields 13 and 14, with null read as 0.
										var rule_msgq = rule as OmegaRuleAS400MsgQTable;
										rule_msgq.queue_name = DictEx.GetStringValue(v14, 1);
										rule_msgq.job_name = DictEx.GetStringValue(v14, 15);
										rule_msgq.message_id = DictEx.GetStringValue(v14, 16);
										rule_msgq.past = DictEx.GetIntValue(v14, 13) ?? 0;
										rule_msgq.past_unit = DictEx.GetIntValue(v14, 14) ?? 0;

										// Fields 17 and 18 are the severity bounds, where a
										// negative value means the bound is not set.
										var severity_op_type_1 = DictEx.GetIntValue(v14, 17);
										var severity_op_type_2 = DictEx.GetIntValue(v14, 18);

										// No lower bound stores the full range 0-99 with no
										// comparison. A lower bound alone, as in "20" and "-1",
										// stores at-least 20. Two bounds store a between range.
										// Null bounds compare false on both tests and so land in
										// the between branch.
										if (severity_op_type_1 < 0) { //无severity
											rule_msgq.severity_compare = null;
											rule_msgq.severity_value_1 = 0;
											rule_msgq.severity_value_2 = 99;
										}else if (severity_op_type_2 < 0) {
											rule_msgq.severity_compare = (int)MsgQ_Severity_Type.GREATER_OR_EQUALS;
											rule_msgq.severity_value_1 = severity_op_type_1 ?? 0;
											rule_msgq.severity_value_2 = null;
										} else {
											rule_msgq.severity_compare = (int)MsgQ_Severity_Type.BETWEEN;
											rule_msgq.severity_value_1 = severity_op_type_1 ?? 0;
											rule_msgq.severity_value_2 = severity_op_type_2;
										}

										rule_msgq.fina = DictEx.GetIntValue(v14, 7) > 0;
									}
								}
								break;
							}
						}
						catch (Exception ex) {
							// The same context serves every later row, so ResetContext is called
							// on it before moving on. This path counts the row as failed and also
							// adds to done.
							bku.failed++;
							done += 1;
							log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
							context.ResetContext();
							continue;
						}
						#endregion

						// The header is initialised only after all settings are filled. The
						// new_one flag tells it whether this is a new record or an update.
						rule.record_header.Initialize(new_one);
						// The checksum is computed after every field above is set, so it reflects
						// the values that will be saved.
						rule.record_header.md5_checksum = rule.calculateCheckSum();

						// Only new rows are added to the context. Updated rows were loaded from it
						// and are saved through change tracking. The new name is also recorded,
						// upper-cased, in definedRules.
						if (new_one) {
							bku.definedRules[name.ToUpper()] = name; //每次插入规则的时候让当前字典中包含所有的规则
							context.omegabaselinerules.Add(rule);
						}
						// Called for both new and updated rows, with the rule's own folderPath
						// (null for Unix rules) and the folder path worked out above. add_to_group
						// is passed by ref so it grows across rows.
						UpdateObjectGSO(name, org_checksum, rule.folderPath, folderPath, rule.uuid, type, ref add_to_group, true);

						try {
							// In simulation mode nothing is saved, but the added and updated
							// counters and logs still run, so a dry run reports the same tallies.
							if (GlobalVariables.g_option.simulate == false) {
								context.SaveChanges();

								if (new_one) {
									++bku.added;
									log.InfoFormat("ADDED - {0}", name);
								}
								else {
									++bku.updated;
									log.InfoFormat("UPDATED - {0}", name);
								}
							}
							else {
								if (new_one) {
									++bku.added;
									log.InfoFormat("(Simulation) ADDED - {0}", name);
								}
								else {
									++bku.updated;
									log.InfoFormat("(Simulation) UPDATED - {0}", name);
								}
							}
						}
						catch (Exception ex) {
							// A failed save is counted and logged, and the context is reset so the
							// next row's SaveChanges does not retry this row's pending changes.
							// done is still incremented below.
							bku.failed++;
							log.ErrorFormat(" *** FAILED *** - {0} ({1})", name, ex.ExceptionSimpleToString());
							context.ResetContext();
						}
						// Rows reach this point whether they saved, were simulated or failed to
						// save.
						done++;
					}
					// The collected name map and old-to-new map are stored under the string.Empty
					// key of the global dictionaries, so code outside this method can read them
					// after it returns.
					GlobalVariables.g_dictDefinedRules[string.Empty] = bku.definedRules;
					GlobalVariables.g_dictOld2NewRules[string.Empty] = bku.dictOld2NewRules;

					// done can be smaller than the number of rows read, because excluded, skipped,
					// unsupported and unparseable rows leave the loop before it is counted.
					return done;
				}
			}
			catch (Exception ex) {
				// Anything thrown outside the per-row try blocks lands here, including a bad
				// RULE_TYPE, a missing NAME or a failed file read. It ends the whole import, and
				// the rows processed so far keep whatever was already saved.
				log.ErrorFormat("*** FAILED *** Importing Pelvatra Guardian Ultra Rules ({0})", ex.ExceptionSimpleToString());
			}

			// -1 is returned only on that path; a normal run returns from inside the using block.
			return -1;
		}
	}
}
