/*
 * Gives the PrepareSqlTables base the schema for maps. The dot and link tables reference this
 * table's UUID with ON DELETE CASCADE.
 */
using AAM_DATA.Models;
using AAM_DB_SQLITE.Common;
using System.Collections.Generic;
using System.Linq;

namespace AAM_DB_SQLITE.ADO
{
    public class PrepareMapTable : PrepareSqlTables
    {
        public PrepareMapTable(string connectionString) : base(connectionString, null, "VALNEVO_AAM_MAP") { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(MapTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // Unlike the macro tables, this one has no LOCK_ columns and adds DISCRIMINATOR. Every
            // NOT NULL column lacks a default, so an insert must supply CREATE_TIME_UTC,
            // MODIFY_TIME_UTC, MD5_CHECKSUM, DISCRIMINATOR, NAME, DEFAULT_MAP, MAP_TYPE_ID,
            // NAME_FORMAT and BUNDLED.
            var lines = new List<string>
            {
                @"
CREATE TABLE [VALNEVO_AAM_MAP](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CREATE_TIME_UTC] [datetime] NOT NULL,
	[CREATE_USER] [nvarchar](256) NULL,
	[CREATE_MACHINE] [nvarchar](256) NULL,
	[CREATE_DOMAIN] [nvarchar](256) NULL,
	[MODIFY_TIME_UTC] [datetime] NOT NULL,
	[MODIFY_USER] [nvarchar](256) NULL,
	[MODIFY_MACHINE] [nvarchar](256) NULL,
	[MODIFY_DOMAIN] [nvarchar](256) NULL,
	[MD5_CHECKSUM] [nvarchar](32) NOT NULL,
	[ROWVERSION] [timestamp] NULL,
	[DISCRIMINATOR] [nvarchar](128) NOT NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[EAP] [nvarchar](256) NULL,
	[DEFAULT_MAP] [bit] NOT NULL,
	[BACKGROUND] [nvarchar](256) NULL,
	[MAP_WIDTH] [int] NULL,
	[MAP_HEIGHT] [int] NULL,
	[BACKGROUND_COLOR] [nvarchar](32) NULL,
	[MAP_TYPE_ID] [int] NOT NULL,
	[GEODESIC] [bit] NULL,
	[NAME_FORMAT] [int] NOT NULL,
	[FONT] [nvarchar](256) NULL,
	[WIDTH] [int] NULL,
	[WATERMARK] [ntext] NULL,
	[WATERMARK_POSITION] [int] NULL,
	[GROUP_ACCESS] [int] NULL,
	[OTHER_ACCESS] [int] NULL,
	[BUNDLED] [bit] NOT NULL,
	[DESCRIPTION] [ntext] NULL,
	[FOLDER_PATH] [nvarchar](512) NULL,
	[RESERVED_1] [nvarchar](256) NULL,
	[IGNORE_HOURS] [int] NULL
)
",
                $@"
CREATE UNIQUE INDEX [IX_NAME_C5BCBAED-F5E6-4E7D-BA20-3BDDF2FA2E67] ON [VALNEVO_AAM_MAP] ([NAME] ASC)
",
            };
            // The unique index covers only NAME, and under the default case-sensitive collation
            // maps named "Floor" and "floor" can both exist.
            return lines.ToArray();
        }
    }
}
