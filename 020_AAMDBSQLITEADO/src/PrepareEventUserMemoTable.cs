using AAM_DATA.Models;
using AAM_DB_SQLITE.Common;
using System.Collections.Generic;
using System.Linq;

namespace AAM_DB_SQLITE.ADO
{
    /// <summary>
    /// Creation script for operator memos. They belong to VALNEVO_AAM_CONSOLE, not to the instance
    /// table. INSTANCE_UUID is nullable and has no foreign key, so deleting an instance row leaves
    /// its memos in place.
    /// </summary>
    public class PrepareEventUserMemoTable : PrepareSqlTables
    {
        public PrepareEventUserMemoTable(string connectionString) : base(connectionString, null, "VALNEVO_AAM_CONSOLE_USER_MEMO") { }

        /// <summary>
        /// Returns the model class name, so renaming that class changes this value.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            return typeof(EventUserMemoTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            var lines = new List<string>
            {
                @"
CREATE TABLE [VALNEVO_AAM_CONSOLE_USER_MEMO](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[INSTANCE_UUID] [uniqueidentifier] NULL,
	[ANSWER_TIME_UTC] [datetime] NOT NULL,
	[STATUS] [int] NOT NULL,
	[MEMO] [ntext] NULL,
	[RATING] [int] NULL,
	[OPERATOR] [nvarchar](256) NULL,
	[WORKSTATION] [nvarchar](256) NULL,

	CONSTRAINT [FK_AAM_EVENTUSERMEMO_EVENTCONSOLE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_CONSOLE] ([UUID])
	ON DELETE CASCADE
)
",
                $@"
CREATE INDEX [MOTHER_UUID_3FE0638A-8E67-4AD3-9F5F-3B4DF121CFE8] ON [VALNEVO_AAM_CONSOLE_USER_MEMO] ([MOTHER_UUID] ASC)
",
            };
            return lines.ToArray();
        }
    }
}
