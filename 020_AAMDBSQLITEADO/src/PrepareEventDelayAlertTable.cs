/*
 * Gives the PrepareSqlTables base what it needs for the delay-alert table: the constructor passes
 * the table name, GetSchemaCheckObjectName returns the model type's name, and GetCreationScript
 * returns the DDL statements.
 */
using AAM_DATA.Models;
using AAM_DB_SQLITE.Common;
using System.Collections.Generic;
using System.Linq;

namespace AAM_DB_SQLITE.ADO
{
    /// <summary>
    /// Creation script for delay-alert rows; each row belongs to one row of
    /// VALNEVO_AAM_CONSOLE_INSTANCE through MOTHER_UUID.
    /// </summary>
    public class PrepareEventDelayAlertTable : PrepareSqlTables
    {
        public PrepareEventDelayAlertTable(string connectionString) : base(connectionString, null, "VALNEVO_AAM_CONSOLE_DELAY_ALERT") { }

        public override string GetSchemaCheckObjectName()
        {
            // Type.Name gives the simple class name without its namespace, so this returns
            // "EventDelayAlertTable".
            return typeof(EventDelayAlertTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The index statement needs the table to exist, so it stays after CREATE TABLE. The
            // index on MOTHER_UUID also lets SQLite find an instance's child rows during a
            // cascading delete without scanning the whole table.
            var lines = new List<string>
            {
                @"
CREATE TABLE [VALNEVO_AAM_CONSOLE_DELAY_ALERT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NEXT_TEST_TIME_UTC] [datetime] NOT NULL,
	[ALERT] [nvarchar](256) NULL,
	[PARAMETER_1] [nvarchar](256) NULL,
	[PARAMETER_2] [nvarchar](256) NULL,

	CONSTRAINT [FK_AAM_EVENTDELAYALERT_EVENTINSTANCE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_CONSOLE_INSTANCE] ([UUID])
	ON DELETE CASCADE
)
",
                $@"
CREATE INDEX [MOTHER_UUID_FDFD50BF-EC46-48F0-9E94-012258F647C3] ON [VALNEVO_AAM_CONSOLE_DELAY_ALERT] ([MOTHER_UUID] ASC)
",
            };
            return lines.ToArray();
        }
    }
}
