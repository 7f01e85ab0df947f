/*
 * Supplies the SQLite DDL for VALNEVO_AAM_CONSOLE_ESCALATION_ENVIRONMENT, a child of
 * VALNEVO_AAM_CONSOLE_INSTANCE that holds nullable KEY and VALUE text pairs. A non-unique index
 * covers the parent key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data.SqlTypes;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon.StringUtility;

namespace AAM_DB_SQLITE.ADO
{
	public class PrepareEscalationEnvironmentTable : PrepareSqlTables
	{
		///////////////////////////////////////////////////////////
		public PrepareEscalationEnvironmentTable(string connectionString) :
			base(connectionString, null, "VALNEVO_AAM_CONSOLE_ESCALATION_ENVIRONMENT")
		{
		}

		///////////////////////////////////////////////////////////
		public override string GetSchemaCheckObjectName()
		{
			return typeof(AAM_DATA.Models.EscalationEnvironmentTable).Name;
		}

		///////////////////////////////////////////////////////////
		protected override string[] GetCreationScript()
		{
			// Nothing makes KEY unique per parent, so one instance may hold several rows with the
			// same KEY, and readers get duplicates rather than an insert error. Rows go away with
			// their parent instance through the cascade when foreign keys are enforced.
			return
			(
			new List<string>()
			{
#region sqlite 6867A5E1-8699-40BE-894B-3799DB5FCA6A
@"
CREATE TABLE [VALNEVO_AAM_CONSOLE_ESCALATION_ENVIRONMENT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[KEY] [nvarchar](256) NULL,
	[VALUE] [nvarchar](256) NULL,

	CONSTRAINT [FK_AAM_ESCALATIONENVIRONMENT_EVENTINSTANCE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_CONSOLE_INSTANCE] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_D426CFCD-47F8-4AC7-B7AF-060DDF0E01CE] ON [VALNEVO_AAM_CONSOLE_ESCALATION_ENVIRONMENT] ([MOTHER_UUID] ASC)
"
#endregion
			}
			).ToArray();
		}
	}
}
