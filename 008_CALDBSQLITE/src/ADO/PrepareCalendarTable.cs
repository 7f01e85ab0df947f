/*
 * Defines the SQLite schema for the calendar table. The table name is handed to the shared
 * preparation base class, and an override of that base class returns a creation script of two
 * statements: the table first, then a unique index on NAME. The model class name is used as the
 * object name for schema checks.
 */
using System.Collections.Generic;

using System.Data.SQLite;

using PelvatraDataCommon;

using CAL_DATA.Models;

using CAL_DB_SQLITE.Common;

namespace CAL_DB_SQLITE.ADO
{
    public class PrepareCalendarTable : PrepareSqlTables
    {
        /// <summary>
        /// No schema is passed to the base class, and the creation script likewise names the table
        /// without one.
        /// </summary>
        public PrepareCalendarTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CALENDAR")
        { }

        /// <summary>
        /// Yields "CalendarTable", the model type's name, so renaming that class changes the name
        /// used for the schema check.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            return typeof(CalendarTable).Name;
        }
        protected override string[] GetCreationScript()
        {
            List<string> script = new List<string>();
            string str;

            #region Create Table
            // Column types are written in SQL Server style. SQLite maps them by type affinity and
            // does not enforce the nvarchar lengths. The weekday, month and option columns are all
            // NOT NULL, so every insert must supply them.
            str = @"
CREATE TABLE [VALNEVO_CALENDAR](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CREATE_TIME_UTC] [datetime] NOT NULL,
	[CREATE_USER] [nvarchar](256) NULL,
	[CREATE_MACHINE] [nvarchar](256) NULL,
	[CREATE_DOMAIN] [nvarchar](256) NULL,
	[MODIFY_TIME_UTC] [datetime] NOT NULL,
	[MODIFY_USER] [nvarchar](256) NULL,
	[MODIFY_MACHINE] [nvarchar](256) NULL,
	[MODIFY_DOMAIN] [nvarchar](256) NULL,
	[LOCK_STATUS] [int] NULL,
	[LOCK_COMPONENT] [int] NULL,
	[LOCK_USER_TYPE] [int] NULL,
	[LOCK_USER] [nvarchar](256) NULL,
	[LOCK_DOMAIN] [nvarchar](256) NULL,
	[LOCK_MACHINE] [nvarchar](256) NULL,
	[LOCK_MODULE] [nvarchar](256) NULL,
	[LOCK_PROCESS_ID] [int] NULL,
	[LOCK_THREAD_ID] [int] NULL,
	[LOCK_TIME_UTC] [datetime] NULL,
	[MD5_CHECKSUM] [nvarchar](32) NOT NULL,
	[ROWVERSION] [timestamp] NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[BASE_OPTION] [int] NOT NULL,
	[MONTH] [int] NOT NULL,
	[DAY] [int] NOT NULL,
	[YEAR] [int] NULL,
	[DAY_INTERVAL] [int] NOT NULL,
	[START_DATE_TIME] [datetime] NULL,
	[SUNDAY] [bit] NOT NULL,
	[MONDAY] [bit] NOT NULL,
	[TUESDAY] [bit] NOT NULL,
	[WEDNESDAY] [bit] NOT NULL,
	[THURSDAY] [bit] NOT NULL,
	[FRIDAY] [bit] NOT NULL,
	[SATURDAY] [bit] NOT NULL,
	[MONTHLY_OPTION] [int] NOT NULL,
	[MONTH_DATE] [int] NOT NULL,
	[MONTH_WEEKDAY] [int] NOT NULL,
	[MONTH_WEEKDAY_NUMBER] [int] NOT NULL,
	[JANUARY] [bit] NOT NULL,
	[FEBRUARY] [bit] NOT NULL,
	[MARCH] [bit] NOT NULL,
	[APRIL] [bit] NOT NULL,
	[MAY] [bit] NOT NULL,
	[JUNE] [bit] NOT NULL,
	[JULY] [bit] NOT NULL,
	[AUGUST] [bit] NOT NULL,
	[SEPTEMBER] [bit] NOT NULL,
	[OCTOBER] [bit] NOT NULL,
	[NOVEMBER] [bit] NOT NULL,
	[DECEMBER] [bit] NOT NULL,
	[PS_SCRIPT] [ntext] NULL,
	[OTHER_CALENDARS] [ntext] NULL,
	[EXCLUDE_CALENDARS] [ntext] NULL,
	[EXCLUDE] [bit] NOT NULL,
	[HOLIDAY_OPTION] [int] NOT NULL,
	[GROUP_ACCESS] [int] NULL,
	[OTHER_ACCESS] [int] NULL,
	[BUNDLED] [bit] NOT NULL,
	[DESCRIPTION] [ntext] NULL,
	[FOLDER_PATH] [nvarchar](512) NULL
)
";
            #endregion
            script.Add(str);

            #region CreateIndex
            // NAME must be unique, so inserting a second calendar with an existing name fails with
            // a constraint error. This statement must come after the table statement because the
            // index refers to that table.
            str = @"
CREATE UNIQUE INDEX [IX_NAME_E6AF7B37-F071-4945-8934-ACB678ACC369] ON [VALNEVO_CALENDAR] ([NAME] ASC)
";
            #endregion
            script.Add(str);

            // The order of the array is the order of the statements: table first, then index.
            return script.ToArray();
        }
    }
}
