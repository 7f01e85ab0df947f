/*
 * Defines the SQLite schema for the holiday table in the same way as the calendar table. The
 * shared base class gets the table name, and the creation script returns the table statement
 * followed by a unique index on NAME. The model class name is the object name for schema checks.
 */
using System.Collections.Generic;

using System.Data.SQLite;

using PelvatraDataCommon;

using CAL_DATA.Models;

using CAL_DB_SQLITE.Common;

namespace CAL_DB_SQLITE.ADO
{
    public class PrepareHolidayTable : PrepareSqlTables
    {
        public PrepareHolidayTable(string connectionString)
            : base(connectionString, null, "VALNEVO_HOLIDAY")
        { }

        public override string GetSchemaCheckObjectName()
        {
            // Returns "HolidayTable", the model type's name.
            return typeof(HolidayTable).Name;
        }
        protected override string[] GetCreationScript()
        {
            List<string> script = new List<string>();
            string str;

            #region Create Table
            // The audit, lock and checksum columns from UUID to ROWVERSION match those of the
            // calendar table. Among the date columns from MONTH to MONTH_OF_WEEKDAY, only YEAR may
            // be null.
            str = @"
CREATE TABLE [VALNEVO_HOLIDAY](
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
	[HOLIDAY_OPTION] [int] NOT NULL,
	[MONTH] [int] NOT NULL,
	[DAY] [int] NOT NULL,
	[YEAR] [int] NULL,
	[MONTH_WEEKDAY] [int] NOT NULL,
	[MONTH_WEEKDAY_NUMBER] [int] NOT NULL,
	[MONTH_OF_WEEKDAY] [int] NOT NULL,
	[PS_SCRIPT] [ntext] NULL,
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
            // Duplicate holiday names are rejected by this index. It is added after the table it
            // refers to.
            str = @"
CREATE UNIQUE INDEX [IX_NAME_B7A856A6-3FAC-4743-BC01-332C461CDF54] ON [VALNEVO_HOLIDAY] ([NAME] ASC)
";
            #endregion
            script.Add(str);

            return script.ToArray();
        }
    }
}
