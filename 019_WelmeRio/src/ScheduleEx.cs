/*
 * Turns relator schedule and exclude-time text into separate values, and finds or creates matching
 * calendar rows. ParseRelatorSchedule splits a comma-separated schedule into its type, start time,
 * interval, masks and optional repeat part. ParseRelatorExcludeTime reads a space-separated
 * BETWEEN … AND … clause with an optional OF CALENDAR name, and both parsers read times through
 * ParseHHMMSS. Each of the three calendar extensions opens its own database context and scans the
 * calendars of one Option value (1 daily, 2 weekly, 3 monthly) for an exact match; when none
 * matches, it builds, checksums and adds a new row. Whether that row is saved depends on the
 * global simulate option, and each extension returns the calendar name.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using PelvatraCommon;
using CAL_DATA.Models;
using CAL_DAL;

using log4net;

namespace WelmeRio
{
    static class ScheduleEx
    {
        /// <summary>
        /// Logger named after this class, shared by all of its methods.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns the name of a daily calendar (Option 1) for the given day interval. The relator
        /// string only feeds the description of a newly created row, and the lookup and the
        /// creation both use one context that is disposed on return.
        /// </summary>
        public static string GetDailyCalendar(this string relator, int iEvery)
        {
            using (var context = CAL_COPIA.GetDbContext())
            {
                // Reuses the first daily calendar with the same interval. A new one stores at
                // least 1 as its interval, so an iEvery of 0 or less is looked up and saved as
                // every day.
                CalendarTable calendar_table = context.calendars.Where(m => m.Option == 1).ToList().Where(m => m.DayInterval == ((iEvery>0) ? iEvery : 1)).FirstOrDefault();
                // When no row matches, a new one is built. Its name depends only on the interval:
                // iEvery 3 gives CAL_DAILY_EVERY_3_DAYS, while 1, 0 or a negative value all give
                // CAL_DAILY_EVERY_DAY.
                if (calendar_table == null) {
                    calendar_table = new CalendarTable() {
                        uuid = Guid.NewGuid(),
                        Option = 1,
                        DayInterval = (iEvery>0) ? iEvery : 1,
                        description = string.Format("Created by Pelvatra AT Migration for Relator '{0}'", relator),
                    };
                    if (iEvery>1) {
                        calendar_table.name = string.Format("CAL_DAILY_EVERY_{0}_DAYS", iEvery);
                    } else {
                        calendar_table.name = "CAL_DAILY_EVERY_DAY";
                    }
                    // The header is initialized and the checksum is computed only after every
                    // field, the name included, has been assigned.
                    calendar_table.record_header.Initialize();
                    calendar_table.record_header.md5_checksum = calendar_table.calculateCheckSum();
                    // The row is added to the context in both modes, but only SaveChanges writes
                    // it. In simulation the context is disposed without saving, and the name is
                    // still returned.
                    context.calendars.Add(calendar_table);
                    try
                    {
                        if (GlobalVariables.g_option.simulate)
                        {
                            log.InfoFormat("(Simulation) CREATED Calendar - {0}", calendar_table.name);
                        }
                        else
                        {
                            context.SaveChanges();
                            log.InfoFormat("*** CREATED Calendar - {0}", calendar_table.name);
                        }
                    }
                    catch (Exception Ex)
                    {
                        // A failed save is logged and not rethrown, so the caller still receives
                        // the new name.
                        log.ErrorFormat(" *** FAILED *** - Create {0} ({1})", calendar_table.name, Ex.ExceptionSimpleToString());
                    }
                }
                return calendar_table.name;
            }
        }

        /// <summary>
        /// Returns the name of a weekly calendar (Option 2) whose seven day flags and DayInterval
        /// equal the ones given. Bits 0 to 6 of iMask stand for Monday through Sunday.
        /// </summary>
        public static string GetWeeklyCalendar(this string relator, int iEvery, int iMask)
        {
            using (var context = CAL_COPIA.GetDbContext())
            {
                // All weekly rows are loaded and scanned in memory, and the first row whose flags
                // and interval all match is reused.
                List<CalendarTable> calendar_tables = context.calendars.Where(m => m.Option == 2).ToList();
                CalendarTable calendar_table = null;
                foreach (CalendarTable calendar_table_compare in calendar_tables)
                {
                    // Only bits 0 to 6 take part in the match. For example, masks 0x15 and 0x95
                    // both match a Monday-Wednesday-Friday row, but a new row keeps the full mask
                    // in its name.
                    if ((calendar_table_compare.Monday == ((iMask & 0x0001) != 0)) &&
                         (calendar_table_compare.Tuesday == ((iMask & 0x0002) != 0)) &&
                         (calendar_table_compare.Wednesday == ((iMask & 0x0004) != 0)) &&
                         (calendar_table_compare.Thursday == ((iMask & 0x0008) != 0)) &&
                         (calendar_table_compare.Friday == ((iMask & 0x0010) != 0)) &&
                         (calendar_table_compare.Saturday == ((iMask & 0x0020) != 0)) &&
                         (calendar_table_compare.Sunday == ((iMask & 0x0040) != 0)) &&
                         (calendar_table_compare.DayInterval == iEvery))
                    {
                        calendar_table = calendar_table_compare;
                        break;
                    }
                }
                if (calendar_table == null)
                {
                    // Unlike the daily case, iEvery is stored and matched exactly as given, with
                    // no floor of 1.
                    calendar_table = new CalendarTable()
                    {
                        uuid = Guid.NewGuid(),
                        Option = 2,
                        DayInterval = iEvery,
                        Monday = ((iMask & 0x0001) != 0),
                        Tuesday = ((iMask & 0x0002) != 0),
                        Wednesday = ((iMask & 0x0004) != 0),
                        Thursday = ((iMask & 0x0008) != 0),
                        Friday = ((iMask & 0x0010) != 0),
                        Saturday = ((iMask & 0x0020) != 0),
                        Sunday = ((iMask & 0x0040) != 0),
                        description = string.Format("Created by Pelvatra AT Migration for Relator '{0}'", relator),
                    };
                    // The mask is written as four hex digits. iEvery 1 with iMask 21 (Monday,
                    // Wednesday, Friday) gives CAL_WEEKLY_EVERY_WEEK_0015, and iEvery 2 gives
                    // CAL_WEEKLY_EVERY_2_WEEKS_0015; any iEvery of 1 or less uses the EVERY_WEEK
                    // form.
                    if (iEvery > 1)
                    {
                        calendar_table.name = string.Format("CAL_WEEKLY_EVERY_{0}_WEEKS_{1:X4}", iEvery, iMask);
                    }
                    else
                    {
                        calendar_table.name = string.Format("CAL_WEEKLY_EVERY_WEEK_{0:X4}", iMask);
                    }
                    calendar_table.record_header.Initialize();
                    calendar_table.record_header.md5_checksum = calendar_table.calculateCheckSum();
                    context.calendars.Add(calendar_table);
                    try
                    {
                        // Simulation, saving and failure handling work the same way as for the
                        // daily calendar.
                        if (GlobalVariables.g_option.simulate)
                        {
                            log.InfoFormat("(Simulation) CREATED Calendar - {0}", calendar_table.name);
                        }
                        else
                        {
                            context.SaveChanges();
                            log.InfoFormat("*** CREATED Calendar - {0}", calendar_table.name);
                        }
                    }
                    catch (Exception Ex)
                    {
                        log.ErrorFormat(" *** FAILED *** - Create {0} ({1})", calendar_table.name, Ex.ExceptionSimpleToString());
                    }
                }
                return calendar_table.name;
            }
        }

        /// <summary>
        /// Returns the name of a monthly calendar (Option 3). An iEveryOrMonthOpt of 0 selects a
        /// day of the month given by iMonthDayOrWeekOpt; any other value selects the nth weekday,
        /// with iMonthDayOrWeekOpt as the week number 0 to 4 and iMonthWeekDay as the weekday 0 to
        /// 6. Bits 0 to 11 of iMask stand for January through December, so 0x0FFF selects every
        /// month.
        /// </summary>
        public static string GetMonthlyCalendar(this string relator, int iEveryOrMonthOpt, int iMonthDayOrWeekOpt, int iMonthWeekDay, int iMask)
        {
            using (var context = CAL_COPIA.GetDbContext())
            {
                // A row must match on all twelve month flags and on MonthlyOption before the
                // fields of its form are checked.
                List<CalendarTable> calendar_tables = context.calendars.Where(m => m.Option == 3).ToList();
                CalendarTable calendar_table = null;
                foreach (CalendarTable calendar_table_compare in calendar_tables)
                {
                    if ((calendar_table_compare.January   == ((iMask & 0x0001) != 0)) &&
                        (calendar_table_compare.February  == ((iMask & 0x0002) != 0)) &&
                        (calendar_table_compare.March     == ((iMask & 0x0004) != 0)) &&
                        (calendar_table_compare.April     == ((iMask & 0x0008) != 0)) &&
                        (calendar_table_compare.May       == ((iMask & 0x0010) != 0)) &&
                        (calendar_table_compare.June      == ((iMask & 0x0020) != 0)) &&
                        (calendar_table_compare.July      == ((iMask & 0x0040) != 0)) &&
                        (calendar_table_compare.August    == ((iMask & 0x0080) != 0)) &&
                        (calendar_table_compare.September == ((iMask & 0x0100) != 0)) &&
                        (calendar_table_compare.October   == ((iMask & 0x0200) != 0)) &&
                        (calendar_table_compare.November  == ((iMask & 0x0400) != 0)) &&
                        (calendar_table_compare.December  == ((iMask & 0x0800) != 0)) &&
                        (calendar_table_compare.MonthlyOption == iEveryOrMonthOpt))
                    {
                        // The day-of-month form matches only on MonthDate, which is compared
                        // unclamped, just as it is stored at creation.
                        if (iEveryOrMonthOpt == 0)
                        {
                            if (calendar_table_compare.MonthDate == iMonthDayOrWeekOpt)
                            {
                                calendar_table = calendar_table_compare;
                                break;
                            }
                        }
                        // The weekday and week number are compared as they are stored (below).
                        else if (calendar_table_compare.MonthWeekDay == (Math.Min(Math.Max(iMonthWeekDay, 0), 6) + 1) % 7)
                        {
                            int iWeekNumber = calendar_table_compare.MonthWeekDayNumber;
                            // A week number of 7, for example, is compared as 4, so it matches a
                            // row stored with the LAST week.
                            if (iWeekNumber == Math.Min(Math.Max(iMonthDayOrWeekOpt, 0), 4))
                            {
                                calendar_table = calendar_table_compare;
                                break;
                            }
                        }
                    }
                }
                if (calendar_table == null)
                {
                    // MonthDate, MonthWeekDay and MonthWeekDayNumber are not set in this
                    // initializer; only the fields of the chosen form are filled in below.
                    calendar_table = new CalendarTable()
                    {
                        uuid = Guid.NewGuid(),
                        Option = 3,
                        MonthlyOption = iEveryOrMonthOpt,
                        January   = ((iMask & 0x0001) != 0),
                        February  = ((iMask & 0x0002) != 0),
                        March     = ((iMask & 0x0004) != 0),
                        April     = ((iMask & 0x0008) != 0),
                        May       = ((iMask & 0x0010) != 0),
                        June      = ((iMask & 0x0020) != 0),
                        July      = ((iMask & 0x0040) != 0),
                        August    = ((iMask & 0x0080) != 0),
                        September = ((iMask & 0x0100) != 0),
                        October   = ((iMask & 0x0200) != 0),
                        November  = ((iMask & 0x0400) != 0),
                        December  = ((iMask & 0x0800) != 0),
                        description = string.Format("Created by Pelvatra AT Migration for Relator '{0}'", relator),
                    };
                    if (iEveryOrMonthOpt == 0)
                    {
                        // The day is stored and named as given: day 15 with mask 0x0FFF gives
                        // CAL_MONTHLY_DAY_15_OF_MONTH_0FFF.
                        calendar_table.MonthDate = iMonthDayOrWeekOpt;
                        calendar_table.name = string.Format("CAL_MONTHLY_DAY_{0}_OF_MONTH_{1:X4}", iMonthDayOrWeekOpt, iMask);
                    }
                    else
                    {
                        // The weekday is clamped to 0..6 and then shifted by one, so an input of 0
                        // is stored as 1 and an input of 6 is stored as 0. The shifted value
                        // indexes Week_Name_Text, which makes input 0 name MONDAY and input 6 name
                        // SUNDAY.
                        if (iMonthWeekDay < 0)
                        {
                            iMonthWeekDay = 0;
                        }
                        else if (iMonthWeekDay > 6)
                        {
                            iMonthWeekDay = 6;
                        }
                        iMonthWeekDay = (iMonthWeekDay + 1) % 7;
                        // The week number is clamped to 0..4, where 4 indexes LAST in
                        // Day_Name_Text.
                        if (iMonthDayOrWeekOpt < 0)
                        {
                            iMonthDayOrWeekOpt = 0;
                        }
                        else if (iMonthDayOrWeekOpt > 4)
                        {
                            iMonthDayOrWeekOpt = 4;
                        }
                        calendar_table.MonthWeekDay = iMonthWeekDay;
                        calendar_table.MonthWeekDayNumber = iMonthDayOrWeekOpt;

                        string[] Day_Name_Text = { "FIRST", "SECOND", "THIRD", "FOURTH", "LAST" };
                        string[] Week_Name_Text = { "SUNDAY", "MONDAY", "TUESDAY", "WEDNESDAY", "THURSDAY", "FRIDAY", "SATURDAY" };
                        // Both indexes are in range after the clamping above. Week 1, weekday 4
                        // and mask 0x0FFF store weekday 5 and give
                        // CAL_MONTHLY_SECOND_FRIDAY_OF_MONTH_0FFF.
                        calendar_table.name = string.Format("CAL_MONTHLY_{0}_{1}_OF_MONTH_{2:X4}", Day_Name_Text[iMonthDayOrWeekOpt], Week_Name_Text[iMonthWeekDay], iMask);
                    }
                    calendar_table.record_header.Initialize();
                    calendar_table.record_header.md5_checksum = calendar_table.calculateCheckSum();
                    context.calendars.Add(calendar_table);
                    try
                    {
                        if (GlobalVariables.g_option.simulate)
                        {
                            log.InfoFormat("(Simulation) CREATED Calendar - {0}", calendar_table.name);
                        }
                        else
                        {
                            context.SaveChanges();
                            log.InfoFormat("*** CREATED Calendar - {0}", calendar_table.name);
                        }
                    }
                    catch (Exception Ex)
                    {
                        log.ErrorFormat(" *** FAILED *** - Create {0} ({1})", calendar_table.name, Ex.ExceptionSimpleToString());
                    }
                }
                return calendar_table.name;
            }
        }

        /// <summary>
        /// Splits a time on ':' into two or three integer parts, and two parts mean 0 seconds.
        /// Parts are not range-checked, so 25:99 yields 25 and 99. Any other part count, or a part
        /// that int.Parse rejects, returns false; a part parsed before the failing one keeps its
        /// value, so 12:ab leaves iHh at 12.
        /// </summary>
        private static Boolean ParseHHMMSS(string sText, out int iHh, out int iMm, out int iSs) {
            iHh = iMm = iSs = 0;
            try {
                List<string> args = sText.Split(':').ToList();
                int namelen = args.Count();
                if (namelen == 2) {
                    iHh = int.Parse(args[0]);
                    iMm = int.Parse(args[1]);
                    iSs = 0;
                    return true;
                } else if (namelen == 3) {
                    iHh = int.Parse(args[0]);
                    iMm = int.Parse(args[1]);
                    iSs = int.Parse(args[2]);
                    return true;
                } else {
                    return false;
                }
            } catch {
                return false;
            }
        }

        /// <summary>
        /// Parses a comma-separated relator schedule. The tokens are the type (DAILY, WEEKLY,
        /// MONTHLY or ADVSCAL), a start time or 'dynamic', the type's own fields, then an optional
        /// Repeat part: 'Repeat', a count, a unit, a token, and an until time unless that token is
        /// 2. Example: 'WEEKLY, 08:30, 1, 21, Repeat, 15, MINUTE, 0, 17:00' gives start 08:30:00,
        /// interval 1, mask 21, repeat 15 with unit 1, and until 17:00:00.
        /// </summary>
        public static Boolean ParseRelatorSchedule(this string sSchedule, out Boolean bDynamic, out string sStartTime, out ScheduleType Schedule_Type, out int iEveryOrMonthOpt, out int iMask, out int iMonthDayOrWeekOpt, out int iMonthWeekDay, out string sCalendar, out int iRepeatEvery, out int iRepeatEveryUnit, out string sRepeatUntil)
        {
            // Every output gets a default first, so all are defined on any return. On a false
            // return, fields parsed before the failure keep their parsed values.
            Boolean bParse = true;
            bDynamic = false;
            sStartTime = "00:00:00";
            sRepeatUntil = "23:59:59";
            sCalendar = string.Empty;
            iRepeatEvery = 0;
            iRepeatEveryUnit = 0;
            Schedule_Type = ScheduleType.DAILY;
            iEveryOrMonthOpt = 0;
            iMonthDayOrWeekOpt = 0;
            iMonthWeekDay = 0;
            iMask = 0;
            try
            {
                string strText;      // random string for use as parse test
                // Each token is trimmed, so spaces around commas are allowed. An empty token stays
                // in the list and is read as a field.
                List<string> args = sSchedule.Split(',').Select(p => p.Trim()).ToArray().ToList();
                int namelen = args.Count(), iIndex = 0;
                int hh = 0, mm = 0, ss = 0;

                // Each required token is guarded this way: running out of tokens returns false.
                if (iIndex >= namelen) { bParse = false; goto EXIT_FUNCTION; }
                strText = args[iIndex++];
                if (string.Compare(strText, "DAILY", true) == 0) {
                    Schedule_Type = ScheduleType.DAILY;
                } else if (string.Compare(strText, "WEEKLY", true) == 0) {
                    Schedule_Type = ScheduleType.WEEKLY;
                } else if (string.Compare(strText, "MONTHLY", true) == 0) {
                    Schedule_Type = ScheduleType.MONTHLY;
                } else if (string.Compare(strText, "ADVSCAL", true) == 0) {
                    Schedule_Type = ScheduleType.ADVSCAL;
                } else {
                    bParse = false; goto EXIT_FUNCTION;
                }

                if (iIndex >= namelen) { bParse = false; goto EXIT_FUNCTION; }
                strText = args[iIndex++];
                // 'dynamic' is matched ignoring case, and it leaves sStartTime at its default
                // unless a trailing time is read at the end.
                if (string.Compare(strText, "dynamic", true) == 0) {
                    bDynamic = true;
                } else {
                    bDynamic = false;
                    if (!ParseHHMMSS(strText, out hh, out mm, out ss)) { bParse = false; goto EXIT_FUNCTION; }
                    // A negative hour, as parsed from -1:00, keeps the default start time of
                    // 00:00:00.
                    if (hh < 0) {
                        bDynamic = false;
                        hh = 0; mm = 0; ss = 0;
                    } else {
                        sStartTime = hh.ToString("D2") + ":" + mm.ToString("D2") + ":" + ss.ToString("D2");
                    }
                }
                
                if (iIndex >= namelen) { bParse = false; goto EXIT_FUNCTION; }
                strText = args[iIndex++];

                // ADVSCAL takes only a calendar name here and no numeric fields.
                if (Schedule_Type == ScheduleType.ADVSCAL) {
                    sCalendar = strText;
                } else {
                    // TryParse leaves 0 for a non-numeric token, so such a token does not fail the
                    // parse. DAILY reads only this interval, and WEEKLY adds a mask; MONTHLY reads
                    // its form option here, then a day number and mask, or a week number, weekday
                    // and mask.
                    int.TryParse(strText, out iEveryOrMonthOpt);
                    if (Schedule_Type != ScheduleType.DAILY) {

                        if (iIndex >= namelen) { bParse = false; goto EXIT_FUNCTION; }
                        strText = args[iIndex++];
                        if (Schedule_Type == ScheduleType.WEEKLY) {
                            int.TryParse(strText, out iMask);
                        } else if (Schedule_Type == ScheduleType.MONTHLY) {
                            int.TryParse(strText, out iMonthDayOrWeekOpt);

                            if (iIndex >= namelen) { bParse = false; goto EXIT_FUNCTION; }
                            strText = args[iIndex++];
                            // The day-of-month form has no weekday token: compare 'MONTHLY, 08:00,
                            // 0, 15, 4095' with 'MONTHLY, 08:00, 1, 2, 4, 4095' for the
                            // nth-weekday form.
                            if (iEveryOrMonthOpt == 0)
                            {
                                int.TryParse(strText, out iMask);
                            }
                            else {
                                int.TryParse(strText, out iMonthWeekDay);

                                if (iIndex >= namelen) { bParse = false; goto EXIT_FUNCTION; }
                                strText = args[iIndex++];
                                int.TryParse(strText, out iMask);
                            }
                        }
                        else {
                            bParse = false; goto EXIT_FUNCTION;
                        }
                    }
                }

                // A schedule that ends here is complete, with no repeat. Because of this early
                // return, the trailing start time of a dynamic schedule is read only when a Repeat
                // part is present.
                if (iIndex >= namelen) { iRepeatEvery = 0; bParse = true; goto EXIT_FUNCTION; }
                strText = args[iIndex++];
                if (string.Compare(strText, "Repeat", true) != 0) { bParse = false; goto EXIT_FUNCTION; }

                if (iIndex >= namelen) { bParse = false; goto EXIT_FUNCTION; }
                strText = args[iIndex++];
                int.TryParse(strText, out iRepeatEvery);

                if (iIndex >= namelen) { bParse = false; goto EXIT_FUNCTION; }
                strText = args[iIndex++];
                // The unit codes are 1 for MINUTE, 2 for HOUR and 0 for SECOND; any other word
                // fails the parse.
                if (string.Compare(strText, "MINUTE", true) == 0) {
                    iRepeatEveryUnit = 1;
                } else if (string.Compare(strText, "HOUR") == 0) {
                    iRepeatEveryUnit = 2;
                } else if (string.Compare(strText, "SECOND") == 0) {
                    iRepeatEveryUnit = 0;
                } else {
                    bParse = false; goto EXIT_FUNCTION;
                }

                if (iIndex >= namelen) { bParse = false; goto EXIT_FUNCTION; }
                strText = args[iIndex++];
                // This token reuses ss as a scratch value. A value of 2 means no until time
                // follows, so sRepeatUntil stays 23:59:59; any other value, including 0 from a
                // non-numeric token, makes the next token the until time.
                int.TryParse(strText, out ss);
                if (ss != 2) {
                    if (iIndex >= namelen) { bParse = false; goto EXIT_FUNCTION; }
                    strText = args[iIndex++];
                    if (!ParseHHMMSS(strText, out hh, out mm, out ss)) { bParse = false; goto EXIT_FUNCTION; }
                    sRepeatUntil = hh.ToString("D2") + ":" + mm.ToString("D2") + ":" + ss.ToString("D2");
                }

                if (bDynamic && (iIndex < namelen)) {
                    strText = args[iIndex++];
                    if (!ParseHHMMSS(strText, out hh, out mm, out ss)) { bParse = false; goto EXIT_FUNCTION; }
                    sStartTime = hh.ToString("D2") + ":" + mm.ToString("D2") + ":" + ss.ToString("D2");
                }

            } catch {
                // Any exception, such as Split failing on a null schedule string, becomes a false
                // return.
                bParse = false;
            }
        EXIT_FUNCTION:
            return bParse;
        }

        /// <summary>
        /// Parses a space-separated exclude clause, 'BETWEEN start AND end', with an optional 'OF
        /// CALENDAR name'; the keywords match ignoring case. For example, 'between 22:00 and 06:00
        /// of calendar CAL_X' gives start 22:00:00, end 06:00:00 and sAdvsCal CAL_X. No order
        /// between the start and end times is required.
        /// </summary>
        public static Boolean ParseRelatorExcludeTime(this string sText, out string sAdvsCal, out string sStartTime, out string sEndTime)
        {
            Boolean bParse = true;
            sStartTime = "00:00:00";
            sEndTime = "23:59:59";
            sAdvsCal = string.Empty;
            try
            {
                List<string> args = new List<string>();
                // The text is split on single spaces, so two spaces in a row leave an empty token
                // that fails the next keyword or time check. For the same reason, a calendar name
                // cannot contain a space.
                args = sText.Split(' ').Select(p => p.Trim()).ToArray().ToList();
                int namelen = args.Count(), iIndex = 0;
                int hh = 0, mm = 0, ss = 0;
                string strText;      // random string for use as parse test

                if (iIndex >= namelen) { bParse = false; goto EXIT_FUNCTION; }
                strText = args[iIndex++];
                if (string.Compare(strText, "BETWEEN", true) != 0) { bParse = false; goto EXIT_FUNCTION; }

                if (iIndex >= namelen) { bParse = false; goto EXIT_FUNCTION; }
                strText = args[iIndex++];
                if (!ParseHHMMSS(strText, out hh, out mm, out ss)) { bParse = false; goto EXIT_FUNCTION; }
                sStartTime = hh.ToString("D2") + ":" + mm.ToString("D2") + ":" + ss.ToString("D2");

                if (iIndex >= namelen) { bParse = false; goto EXIT_FUNCTION; }
                strText = args[iIndex++];
                if (string.Compare(strText, "AND", true) != 0) { bParse = false; goto EXIT_FUNCTION; }

                if (iIndex >= namelen) { bParse = false; goto EXIT_FUNCTION; }
                strText = args[iIndex++];
                if (!ParseHHMMSS(strText, out hh, out mm, out ss)) { bParse = false; goto EXIT_FUNCTION; }
                sEndTime = hh.ToString("D2") + ":" + mm.ToString("D2") + ":" + ss.ToString("D2");

                // Without the OF CALENDAR part the clause is still valid, and sAdvsCal stays
                // empty.
                if (iIndex >= namelen) {
                    sAdvsCal = string.Empty;
                    bParse = true; goto EXIT_FUNCTION;
                }

                strText = args[iIndex++];
                if (string.Compare(strText, "OF", true) != 0) { bParse = false; goto EXIT_FUNCTION; }

                if (iIndex >= namelen) { bParse = false; goto EXIT_FUNCTION; }
                strText = args[iIndex++];
                if (string.Compare(strText, "CALENDAR", true) != 0) { bParse = false; goto EXIT_FUNCTION; }

                if (iIndex >= namelen) { bParse = false; goto EXIT_FUNCTION; }
                // Only one token is taken as the calendar name, and any tokens after it are not
                // read.
                strText = args[iIndex++];
                sAdvsCal = strText;
            }
            catch
            {
                // An exception, such as Split failing on a null text, gives a false return.
                bParse = false;
            }
        EXIT_FUNCTION:
            return bParse;
        }
        

    }
}
