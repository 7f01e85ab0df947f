using System;
using System.Collections.Generic;
using System.Linq;
using PelvatraOmegaCommon;
using PelvatraOmega_DATA;
using PelvatraOmega_DATA.Models;

namespace WelmeRio
{
    partial class Program
	{
        /// <summary>
        /// Whether a rule that a relator names was defined by this import (or was there before
        /// it), looked up without regard to case in the rules of the relator's product, then in
        /// the baseline rules and the Compliance Automator's. ruleSet is the assembly prefix that
        /// holds it, subRules the names it became (one imported rule can become several).
        /// </summary>
        static bool IsRuleDefined(string assembly_prefix, string rule, out string ruleSet, out string[] subRules)
        {
            foreach (string prefix in new[] { assembly_prefix, string.Empty, Constants.compliance_assembly_prefix }.Distinct())
            {
                if (!GlobalVariables.g_dictDefinedRules.TryGetValue(prefix.ToUpper(), out Dictionary<string, string> definedRules))
                    continue;

                var defined = definedRules.Where(m => string.Compare(m.Key, rule, true) == 0).Select(m => m.Value).FirstOrDefault();
                if (defined != null)
                {
                    ruleSet = prefix;
                    subRules = Array.ConvertAll(defined.Split(','), p => p.Trim()).Where(p => p.Length > 0).ToArray();
                    return true;
                }
            }

            ruleSet = null;
            subRules = null;
            return false;
        }

        /// <summary>
        /// The folder of a relator that the backup puts in none: the older product's name, e.g.
        /// "Pelvatra Guardian Ultra".
        /// </summary>
        static string GetDefaultRelatorFolder(string name)
        {
            GlobalVariables.GetATPrefix(out _, out _, out _, out string at_product, out _);
            return at_product;
        }

        /// <summary>
        /// Fills the parts of a relator that every kind of relator has, from its backup row: the
        /// alerts (ALERTS), escalations (ESCALATION), notifications when resolved (NOTIFY), the
        /// schedules (SCHEDULE, each on a calendar that ScheduleEx finds or creates, or an advanced
        /// calendar of the backup) and the excluded times (EXCLUDE_TIME). Lines hold fields
        /// separated by \x01; an alert is named by its uuid in the backup (an alert or a macro), a
        /// calendar likewise. Existing child rows are replaced.
        /// </summary>
        static void FillRelatorCommon(OmegaRelatorTable relator, RSCache rc, List<RSCache> cals, List<RSCache> mls, Dictionary<Guid, string> als, PelvatraOmega_DataContext context)
        {
            relator.omegarelatoralerts = ReplaceChildren(context, relator.omegarelatoralerts);
            relator.omegarelatorescalations = ReplaceChildren(context, relator.omegarelatorescalations);
            relator.omegarelatornotifications = ReplaceChildren(context, relator.omegarelatornotifications);
            relator.omegarelatorschedules = ReplaceChildren(context, relator.omegarelatorschedules);
            relator.omegarelatorscheduleexcludes = ReplaceChildren(context, relator.omegarelatorscheduleexcludes);

            // ALERTS: alert, parameter 1, parameter 2.
            foreach (string[] items in GetRelatorLines(rc, "ALERTS"))
            {
                relator.omegarelatoralerts.Add(new OmegaRelatorAlertTable
                {
                    uuid = Guid.NewGuid(),
                    mother_uuid = relator.uuid,
                    rank = relator.omegarelatoralerts.Count + 1,
                    alert = GetRelatorAlert(items.GetStringValue(0), mls, als),
                    param_1 = items.GetStringValue(1),
                    param_2 = items.GetStringValue(2),
                });
            }

            // ESCALATION: minutes after which it fires, alert, parameter 1, parameter 2, minutes
            // after which it fires again.
            foreach (string[] items in GetRelatorLines(rc, "ESCALATION"))
            {
                relator.omegarelatorescalations.Add(new OmegaRelatorEscalationTable
                {
                    uuid = Guid.NewGuid(),
                    mother_uuid = relator.uuid,
                    rank = relator.omegarelatorescalations.Count + 1,
                    fire_after_minutes = items.GetIntValue(0) ?? 0,
                    alert = GetRelatorAlert(items.GetStringValue(1), mls, als),
                    param_1 = items.GetStringValue(2),
                    param_2 = items.GetStringValue(3),
                    repeat_every_minutes = items.GetIntValue(4),
                });
            }

            // NOTIFY: alert, parameter 1, parameter 2.
            foreach (string[] items in GetRelatorLines(rc, "NOTIFY"))
            {
                relator.omegarelatornotifications.Add(new OmegaRelatorNotificationTable
                {
                    uuid = Guid.NewGuid(),
                    mother_uuid = relator.uuid,
                    rank = relator.omegarelatornotifications.Count + 1,
                    alert = GetRelatorAlert(items.GetStringValue(0), mls, als),
                    param_1 = items.GetStringValue(1),
                    param_2 = items.GetStringValue(2),
                });
            }

            string sSchedule = rc.dictCol2Val.GetStringValue("SCHEDULE");
            if (!string.IsNullOrEmpty(sSchedule))
            {
                foreach (string line in sSchedule.ParseStringByNewLine())
                {
                    if (!line.ParseRelatorSchedule(out bool dynamic, out string startTime, out ScheduleType scheduleType, out int everyOrMonthOpt, out int mask,
                        out int monthDayOrWeekOpt, out int monthWeekDay, out string calendar, out int repeatEvery, out int repeatEveryUnit, out string repeatUntil))
                    {
                        log.WarnFormat("*** IGNORED Schedule '{0}' in Relator '{1}'. Reason: Bad format", line, relator.name);
                        continue;
                    }

                    switch (scheduleType)
                    {
                        case ScheduleType.DAILY:
                            calendar = relator.name.GetDailyCalendar(everyOrMonthOpt);
                            break;
                        case ScheduleType.WEEKLY:
                            calendar = relator.name.GetWeeklyCalendar(everyOrMonthOpt, mask);
                            break;
                        case ScheduleType.MONTHLY:
                            calendar = relator.name.GetMonthlyCalendar(everyOrMonthOpt, monthDayOrWeekOpt, monthWeekDay, mask);
                            break;
                        default:
                            calendar = GetRelatorCalendar(calendar, cals);
                            break;
                    }

                    relator.omegarelatorschedules.Add(new OmegaRelatorScheduleTable
                    {
                        uuid = Guid.NewGuid(),
                        mother_uuid = relator.uuid,
                        rank = relator.omegarelatorschedules.Count + 1,
                        calendar = calendar,
                        dynamic = dynamic,
                        start_time = startTime,
                        repeat_every = repeatEvery > 0 ? repeatEvery : (int?)null,
                        repeat_every_unit = repeatEveryUnit,
                        repeat_until = repeatUntil,
                    });
                }
            }

            string sExclude = rc.dictCol2Val.GetStringValue("EXCLUDE_TIME");
            if (!string.IsNullOrEmpty(sExclude))
            {
                foreach (string line in sExclude.ParseStringByNewLine())
                {
                    if (!line.ParseRelatorExcludeTime(out string calendar, out string startTime, out string endTime))
                    {
                        log.WarnFormat("*** IGNORED Exclude Time '{0}' in Relator '{1}'. Reason: Bad format", line, relator.name);
                        continue;
                    }

                    relator.omegarelatorscheduleexcludes.Add(new OmegaRelatorScheduleExcludeTable
                    {
                        uuid = Guid.NewGuid(),
                        mother_uuid = relator.uuid,
                        rank = relator.omegarelatorscheduleexcludes.Count + 1,
                        calendar = string.IsNullOrEmpty(calendar) ? null : GetRelatorCalendar(calendar, cals),
                        start_time = startTime,
                        end_time = endTime,
                    });
                }
            }
        }

        /// <summary>
        /// A new list for a relator's child rows, the rows it held marked for deletion.
        /// </summary>
        static List<T> ReplaceChildren<T>(PelvatraOmega_DataContext context, List<T> rows) where T : class
        {
            if (rows != null)
            {
                foreach (T row in rows.ToList())
                    context.Entry(row).State = System.Data.Entity.EntityState.Deleted;
            }
            return new List<T>();
        }

        static IEnumerable<string[]> GetRelatorLines(RSCache rc, string column)
        {
            string text = rc.dictCol2Val.GetStringValue(column);
            if (string.IsNullOrEmpty(text))
                return Enumerable.Empty<string[]>();
            return text.ParseStringByNewLine().Select(line => Array.ConvertAll(line.Split('\u0001'), p => p.Trim()));
        }

        /// <summary>
        /// The name of an alert or macro that the backup names by its uuid (the text as it is when
        /// it is none of them), renamed as the import renamed it.
        /// </summary>
        static string GetRelatorAlert(string field, List<RSCache> mls, Dictionary<Guid, string> als)
        {
            string alert = field;
            if (Guid.TryParse(field, out Guid uuid))
            {
                RSCache macro = mls.FirstOrDefault(m => m.uuid == uuid);
                if (macro != null)
                    alert = macro.dictCol2Val.GetStringValue("MACRO");
                else if (als.ContainsKey(uuid))
                    alert = als[uuid];
            }
            if (!string.IsNullOrEmpty(alert) && GlobalVariables.g_dictOld2NewName.ContainsKey(alert))
                alert = GlobalVariables.g_dictOld2NewName[alert];
            return alert;
        }

        /// <summary>
        /// The name of an advanced calendar of the backup, named by its uuid (braces allowed; the
        /// text as it is otherwise), renamed as the import renamed it.
        /// </summary>
        static string GetRelatorCalendar(string field, List<RSCache> cals)
        {
            string calendar = field;
            if (Guid.TryParse(field.TrimStart('{').TrimEnd('}'), out Guid uuid))
            {
                RSCache cal = cals.FirstOrDefault(m => m.uuid == uuid);
                if (cal != null)
                    calendar = cal.dictCol2Val.GetStringValue("NAME");
            }
            if (!string.IsNullOrEmpty(calendar) && GlobalVariables.g_dictOld2NewName.ContainsKey(calendar))
                calendar = GlobalVariables.g_dictOld2NewName[calendar];
            return calendar;
        }
    }
}
