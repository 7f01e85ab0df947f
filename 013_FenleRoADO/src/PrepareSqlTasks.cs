/*
 * Defines one schema-preparation class per table in the VALNEVO_CMDBX_ENTITY family. Each class
 * derives from PrepareSqlTables, passes its connection string and table name to the base, reports
 * a model type's name through GetSchemaCheckObjectName, and returns the SQL statements that build
 * its table from GetCreationScript. The tables come in two shapes. One-to-many child tables have
 * their own UUID, a MOTHER_UUID foreign key and an index on that key. One-to-one parameter tables
 * use UUID as both primary key and foreign key to the entity. Every foreign key cascades deletes,
 * and the SQL Server and Oracle instance tables sit one level lower, under their parameter tables,
 * so those must be created in order.
 */
using System.Collections.Generic;
using PelvatraAtlas_DATA.Models;
using FenleRo.Common;

namespace FenleRo.ADO
{
    /// <summary>
    /// Child table holding licensed-product rows, any number per entity, each tied to its entity
    /// through MOTHER_UUID.
    /// </summary>
    public class PrepareEntityLicensedProductTable : PrepareSqlTables
    {
        /// <summary>
        /// The table name passed to the base is the same name that both statements in
        /// GetCreationScript create and index, so renaming it means changing all three places
        /// together.
        /// </summary>
        public PrepareEntityLicensedProductTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_LICENSED_PRODUCT")
        {
        }

        /// <summary>
        /// Returns the model class name rather than a string literal, so renaming
        /// EntityLicensedProductTable changes the value returned here.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            return typeof(EntityLicensedProductTable).Name;
        }

        /// <summary>
        /// The index statement depends on the table created by the first statement, so the table
        /// must stay first. Every table in this file also needs VALNEVO_CMDBX_ENTITY to exist
        /// beforehand.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // The CREATE TABLE comes first and its foreign key cascades, so deleting an entity row
            // removes all of its licensed-product rows. The index on MOTHER_UUID then lets lookups
            // by parent seek instead of scanning the table.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_LICENSED_PRODUCT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[VENDOR] [nvarchar](256) NULL,

	CONSTRAINT [FK_ARGENTATLAS_ENTITYLICENSEDPRODUCT_ENTITY_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_55DE47B2-C67F-4A2C-87DB-47AA966BFCA9] ON [VALNEVO_CMDBX_ENTITY_LICENSED_PRODUCT] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }

    }

    /// <summary>
    /// Child table of free-form key/value properties attached to an entity, with the same parent
    /// key, cascade and index layout as the licensed-product table.
    /// </summary>
    public class PrepareEntityExtendedPropertyTable : PrepareSqlTables
    {
        public PrepareEntityExtendedPropertyTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_EXTENDED_PROPERTY")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(EntityExtendedPropertyTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // KEY and VALUE are both nullable and no unique constraint covers MOTHER_UUID with
            // KEY. The schema therefore accepts one entity holding the same key several times, and
            // also rows with no key at all.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_EXTENDED_PROPERTY](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[VENDOR] [nvarchar](256) NULL,
	[KEY] [nvarchar](256) NULL,
	[VALUE] [ntext] NULL,

	CONSTRAINT [FK_ARGENTATLAS_ENTITYEXTENDEDPROPERTY_ENTITY_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_BCD45F79-DE7C-47DC-8742-274328D8FCD5] ON [VALNEVO_CMDBX_ENTITY_EXTENDED_PROPERTY] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// Child table of role names, any number per entity.
    /// </summary>
    public class PrepareEntityRoleTable : PrepareSqlTables
    {
        public PrepareEntityRoleTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_ROLE")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(EntityRoleTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // NAME is the only payload column and nothing makes it unique per parent, so the
            // schema allows the same role name twice under one entity.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_ROLE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NULL,

	CONSTRAINT [FK_ARGENTATLAS_ENTITYROLE_ENTITY_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_36450839-8932-4DE0-8588-01C4EFD2FF5E] ON [VALNEVO_CMDBX_ENTITY_ROLE] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }

    }

    /// <summary>
    /// Child table of application names, laid out like the role table.
    /// </summary>
    public class PrepareEntityApplicationTable : PrepareSqlTables
    {
        public PrepareEntityApplicationTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_APPLICATION")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(EntityApplicationTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // Foreign key constraint names in SQL Server must be unique within a schema, so each
            // table in this file carries its own FK name even where the layouts are identical.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_APPLICATION](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NULL,

	CONSTRAINT [FK_ARGENTATLAS_ENTITYAPPLICATION_ENTITY_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_199AD68B-62F1-4A72-9FD8-CA29A08A63F7] ON [VALNEVO_CMDBX_ENTITY_APPLICATION] ([MOTHER_UUID] ASC)
"

            }.ToArray();
        }

    }

    /// <summary>
    /// Child table of named dependencies, each carrying an integer RANK.
    /// </summary>
    public class PrepareEntityDependencyTable : PrepareSqlTables
    {
        public PrepareEntityDependencyTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_DEPENDENCY")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(EntityDependencyTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // RANK is NOT NULL and has no DEFAULT, so every insert must supply it. Nothing stops
            // two rows of one parent from sharing a rank; two dependencies may both have RANK 1.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_DEPENDENCY](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NULL,
	[RANK] [int] NOT NULL,

	CONSTRAINT [FK_ARGENTATLAS_ENTITYDEPENDENCY_ENTITY_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_93063D71-E046-44D8-8DDC-B7F8424C35C8] ON [VALNEVO_CMDBX_ENTITY_DEPENDENCY] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }

    }

    /// <summary>
    /// Child table listing engines per entity with a rank.
    /// </summary>
    public class PrepareEntityPreferredEngineTable : PrepareSqlTables
    {
        public PrepareEntityPreferredEngineTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_PREFERRED_ENGINE")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(EntityPreferredEngineTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // Unlike the other child tables, the payload column ENGINE is NOT NULL, so an insert
            // fails if ENGINE is null or RANK is missing.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_PREFERRED_ENGINE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[ENGINE] [nvarchar](256) NOT NULL,
	[RANK] [int] NOT NULL,

	CONSTRAINT [FK_ARGENTATLAS_ENTITYPREFERREDENGINE_ENTITY_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_4342AFB8-870F-4E9F-9EC0-7E82ED530002] ON [VALNEVO_CMDBX_ENTITY_PREFERRED_ENGINE] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }

    }

    /// <summary>
    /// One-to-one table of Azure parameters keyed by the entity's own UUID.
    /// </summary>
    public class PrepareEntityAzureTable : PrepareSqlTables
    {
        public PrepareEntityAzureTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_AZURE_PARAMS")
        {
        }

        /// <summary>
        /// As in every class here, the value follows the model class name, which here is
        /// EntityAzureTable.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            return typeof(EntityAzureTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The foreign key sits on UUID itself, even though its constraint name mentions
            // MOTHER_UUID. A row can exist only for an existing entity, and only once per entity.
            // No index statement follows because the primary key already indexes UUID. AZ_VPC is a
            // NOT NULL bit with no default, so each insert must give 0 or 1.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_AZURE_PARAMS](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[AZ_VPC] [bit] NOT NULL,
	[AZ_SUBSCRIPTION] [nvarchar](256) NULL,
	[AZ_SUBSCRIPTION_NAME] [nvarchar](256) NULL,
	[AZ_RESOURCE_GROUP] [nvarchar](256) NULL,
	[AZ_AZ_LOCATION] [nvarchar](256) NULL,

	CONSTRAINT [FK_ARGENTATLAS_ENTITYAZURE_ENTITY_MOTHER_UUID] FOREIGN KEY([UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY] ([UUID])
	ON DELETE CASCADE
)
"
            }.ToArray();
        }

    }

    /// <summary>
    /// One-to-one table of SNMP parameters sharing the entity's UUID.
    /// </summary>
    public class PrepareEntitySnmpTable : PrepareSqlTables
    {
        public PrepareEntitySnmpTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_SNMP_PARAMS")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(EntitySnmpTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The two bit columns differ. SNMP_NOT_USE_DOT1DBASEBRIDGEPORT is NOT NULL and must
            // always be supplied, while SNMP_SUPPORT_RFC2233 is nullable and can hold 0, 1 or
            // NULL, three states a reader of the row has to handle.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_SNMP_PARAMS](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[SYSOBJECTID] [nvarchar](256) NULL,
	[HOSTING] [nvarchar](256) NULL,
	[SNMP_DEFAULT_CONTEXT_NAME] [nvarchar](256) NULL,
	[SNMP_ARP_TABLE_IP_OID] [nvarchar](256) NULL,
	[SNMP_ARP_TABLE_MAC_OID] [nvarchar](256) NULL,
	[SNMP_NOT_USE_DOT1DBASEBRIDGEPORT] [bit] NOT NULL,
	[SNMP_SUPPORT_RFC2233] [bit] NULL,

	CONSTRAINT [FK_ARGENTATLAS_ENTITYSNMP_ENTITY_MOTHER_UUID] FOREIGN KEY([UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY] ([UUID])
	ON DELETE CASCADE
)
"
            }.ToArray();
        }

    }

    /// <summary>
    /// This is one-to-one with the entity through the shared UUID. It is also the parent of
    /// VALNEVO_CMDBX_ENTITY_SQL_SERVER_INSTANCE.
    /// </summary>
    public class PrepareEntitySQLTable : PrepareSqlTables
    {
        /// <summary>
        /// Takes only the connection string; the table name VALNEVO_CMDBX_ENTITY_SQL_SERVER_PARAMS
        /// is fixed here and must match the name that the instance table's foreign key references.
        /// </summary>
        public PrepareEntitySQLTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_SQL_SERVER_PARAMS")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(EntitySQLTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // A single statement, since the UUID primary key is also the foreign key.
            // TRUST_SERVER_CERTIFICATE and ENCRYPT are NOT NULL bits with no default. Deleting an
            // entity cascades to this row and from here to the instance rows that reference it.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_SQL_SERVER_PARAMS](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[INSTANCE] [nvarchar](256) NULL,
	[PORT] [int] NULL,
	[DATABASE] [nvarchar](256) NULL,
	[LOGON] [nvarchar](256) NULL,
	[PASSWORD] [nvarchar](256) NULL,
	[SQL_IMPERSONATION] [nvarchar](256) NULL,
	[TRUST_SERVER_CERTIFICATE] [bit] NOT NULL,
	[ENCRYPT] [bit] NOT NULL,

	CONSTRAINT [FK_ARGENTATLAS_ENTITYSQL_ENTITY_MOTHER_UUID] FOREIGN KEY([UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY] ([UUID])
	ON DELETE CASCADE
)
"
            }.ToArray();
        }

    }

    /// <summary>
    /// Child table of additional SQL Server instances. Each row hangs off the entity's SQL Server
    /// parameter row rather than off the entity directly.
    /// </summary>
    public class PrepareEntitySQLOtherInstanceTable : PrepareSqlTables
    {
        public PrepareEntitySQLOtherInstanceTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_SQL_SERVER_INSTANCE")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(EntitySQLOtherInstanceTable).Name;
        }

        /// <summary>
        /// VALNEVO_CMDBX_ENTITY_SQL_SERVER_PARAMS must already exist when this script runs, or the
        /// foreign key cannot be created, so PrepareEntitySQLTable has to run before this one.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // The cascade runs in two steps: deleting entity X removes X's SQL_SERVER_PARAMS row,
            // which in turn removes every instance row whose MOTHER_UUID equals X's UUID. Because
            // the parameter UUID equals the entity UUID, MOTHER_UUID holds the entity's UUID value
            // as well. This table has no SQL_IMPERSONATION column.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_SQL_SERVER_INSTANCE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[INSTANCE] [nvarchar](256) NULL,
	[PORT] [int] NULL,
	[DATABASE] [nvarchar](256) NULL,
	[LOGON] [nvarchar](256) NULL,
	[PASSWORD] [nvarchar](256) NULL,
	[TRUST_SERVER_CERTIFICATE] [bit] NOT NULL,
	[ENCRYPT] [bit] NOT NULL,

	CONSTRAINT [FK_ARGENTATLAS_ENTITYSQLOTHERINSTANCE_ENTITYSQL_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY_SQL_SERVER_PARAMS] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_67EF1348-53DC-43B4-BEC8-C928F3D95E18] ON [VALNEVO_CMDBX_ENTITY_SQL_SERVER_INSTANCE] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }

    }

    /// <summary>
    /// One-to-one table of Exchange connection parameters keyed by the entity UUID.
    /// </summary>
    public class PrepareEntityExchangeTable : PrepareSqlTables
    {
        public PrepareEntityExchangeTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_EXCHANGE_PARAMS")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(EntityExchangeTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // VERSION is a NOT NULL int with no default, while EXCHANGE_AUTH and EXCHANGE_SSL are
            // nullable. EXCHANGE_CLUSTER_NODES is ntext, so unlike the nvarchar(256) columns it is
            // not capped at 256 characters.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_EXCHANGE_PARAMS](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[VERSION] [int] NOT NULL,
	[CONNECTION_URI] [nvarchar](256) NULL,
	[EXCHANGE_AUTH] [int] NULL,
	[EXCHANGE_SSL] [bit] NULL,
	[EXCHANGE_CLUSTER_NODES] [ntext] NULL,

	CONSTRAINT [FK_ARGENTATLAS_ENTITYEXCHANGE_ENTITY_MOTHER_UUID] FOREIGN KEY([UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY] ([UUID])
	ON DELETE CASCADE
)
"
            }.ToArray();
        }

    }

    /// <summary>
    /// This is one-to-one with the entity through the shared UUID. It is also the parent of
    /// VALNEVO_CMDBX_ENTITY_ORACLE_INSTANCE.
    /// </summary>
    public class PrepareEntityOracleTable : PrepareSqlTables
    {
        /// <summary>
        /// Takes only the connection string; the fixed table name must match the one that the
        /// Oracle instance table's foreign key references.
        /// </summary>
        public PrepareEntityOracleTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_ORACLE_PARAMS")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(EntityOracleTable).Name;
        }

        /// <summary>
        /// Every payload column is nullable, so a row carrying only the entity UUID is valid.
        /// Deleting the entity cascades here and then to the Oracle instance rows.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_ORACLE_PARAMS](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[PORT] [int] NULL,
	[SERVICE_NAME] [nvarchar](256) NULL,
	[LOGON] [nvarchar](256) NULL,
	[PASSWORD] [nvarchar](256) NULL,

	CONSTRAINT [FK_ARGENTATLAS_ENTITYORACLE_ENTITY_MOTHER_UUID] FOREIGN KEY([UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY] ([UUID])
	ON DELETE CASCADE
)
"
            }.ToArray();
        }

    }

    /// <summary>
    /// Child table of additional Oracle instances, each attached to the entity's Oracle parameter
    /// row.
    /// </summary>
    public class PrepareEntityOracleOtherInstanceTable : PrepareSqlTables
    {
        public PrepareEntityOracleOtherInstanceTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_ORACLE_INSTANCE")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(EntityOracleOtherInstanceTable).Name;
        }

        /// <summary>
        /// The foreign key points at VALNEVO_CMDBX_ENTITY_ORACLE_PARAMS, so that table must exist
        /// before this script runs.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // An instance row can be inserted only after its entity has a row in
            // VALNEVO_CMDBX_ENTITY_ORACLE_PARAMS, because MOTHER_UUID references that table's
            // UUID. Deleting either the entity or that parameter row removes the instance rows.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_ORACLE_INSTANCE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[PORT] [int] NULL,
	[SERVICE_NAME] [nvarchar](256) NULL,
	[LOGON] [nvarchar](256) NULL,
	[PASSWORD] [nvarchar](256) NULL,

	CONSTRAINT [FK_ARGENTATLAS_ENTITYORACLEOTHERINSTANCE_ENTITYORACLE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY_ORACLE_PARAMS] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_903C41E9-A134-4FB0-92EA-558E181C8AFE] ON [VALNEVO_CMDBX_ENTITY_ORACLE_INSTANCE] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }

    }

    /// <summary>
    /// Child table of device ports, any number per entity.
    /// </summary>
    public class PrepareIpDevicePortTable : PrepareSqlTables
    {
        public PrepareIpDevicePortTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_DEVICE_PORT")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(IpDevicePortTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // IFINDEX, PORT and VLAN are stored as nvarchar(256) text, while LINE_SPEED and TIER
            // are ints. IGNORE_FLAG is the only NOT NULL payload column, so it must be set on
            // every insert, and IS_WAN_PORT may be NULL.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_DEVICE_PORT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[IFINDEX] [nvarchar](256) NULL,
	[PORT] [nvarchar](256) NULL,
	[MAC_ADDRESS] [nvarchar](256) NULL,
	[IFDESC] [nvarchar](256) NULL,
	[IFNAME] [nvarchar](256) NULL,
	[IFALIAS] [nvarchar](256) NULL,
	[LINE_SPEED] [int] NULL,
	[VLAN] [nvarchar](256) NULL,
	[TYPE] [nvarchar](256) NULL,
	[TIER] [int] NULL,
	[TAG_1] [nvarchar](256) NULL,
	[TAG_2] [nvarchar](256) NULL,
	[TAG_3] [nvarchar](256) NULL,
	[IGNORE_FLAG] [bit] NOT NULL,
	[IS_WAN_PORT] [bit] NULL,
	[DESCRIPTION] [ntext] NULL,

	CONSTRAINT [FK_ARGENTATLAS_IPDEVICEPORT_ENTITY_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_1FFE7BB1-B855-456D-A2FD-04BE768893B8] ON [VALNEVO_CMDBX_ENTITY_DEVICE_PORT] ([MOTHER_UUID] ASC)
"

            }.ToArray();
        }

    }

    /// <summary>
    /// Child table of neighbours recorded for a device entity.
    /// </summary>
    public class PrepareIpDeviceNeighborTable : PrepareSqlTables
    {
        public PrepareIpDeviceNeighborTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_DEVICE_NEIGHBOR")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(IpDeviceNeighborTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // LOCAL_IFINDEX has the same nvarchar(256) type as IFINDEX in the device-port table,
            // but the schema declares no foreign key between the two. All payload columns are
            // nullable.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_DEVICE_NEIGHBOR](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NEIGHBOR_SYSNAME] [nvarchar](256) NULL,
	[NEIGHBOR_MAC_ADDRESS] [nvarchar](256) NULL,
	[NEIGHBOR_IP_ADDRESS] [nvarchar](256) NULL,
	[NEIGHBOR_PORT_NAME] [nvarchar](256) NULL,
	[LOCAL_IFINDEX] [nvarchar](256) NULL,
	[NEIGHBOR_POLLING_METHOD] [nvarchar](256) NULL,

	CONSTRAINT [FK_ARGENTATLAS_IPDEVICENEIGHBOR_ENTITY_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_D7490E15-4B1A-4F87-9B02-27FE39062BDD] ON [VALNEVO_CMDBX_ENTITY_DEVICE_NEIGHBOR] ([MOTHER_UUID] ASC)
"

            }.ToArray();
        }

    }

    /// <summary>
    /// One-to-one table of console connection settings keyed by the entity UUID.
    /// </summary>
    public class PrepareIpDeviceConsoleTable : PrepareSqlTables
    {
        public PrepareIpDeviceConsoleTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_DEVICE_CONSOLE")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(IpDeviceConsoleTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // Five columns are NOT NULL with no default: IP_CONSOLE_COMM_OPTION,
            // IP_CONSOLE_LOGON_OPTION, IP_CONSOLE_SSH_TIMEOUT, IP_CONSOLE_REQUIRE_ELEVATE and
            // IP_CONSOLE_DISMISS_BANNER. The step timeout is nullable while the SSH timeout is
            // not, and the column-position settings are nullable ints.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_DEVICE_CONSOLE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[IP_CONSOLE_COMM_OPTION] [int] NOT NULL,
	[IP_CONSOLE_PORT] [int] NULL,
	[IP_CONSOLE_LOGON_OPTION] [int] NOT NULL,
	[IP_CONSOLE_STEP_TIMEOUT] [int] NULL,
	[IP_CONSOLE_SSH_TIMEOUT] [int] NOT NULL,
	[IP_CONSOLE_PPK] [nvarchar](256) NULL,
	[IP_CONSOLE_PLINK_OTHER_PARAMETERS] [nvarchar](256) NULL,
	[IP_CONSOLE_LOGON_PROMPT] [nvarchar](256) NULL,
	[IP_CONSOLE_PASSWORD_PROMPT] [nvarchar](256) NULL,
	[IP_CONSOLE_REQUIRE_ELEVATE] [bit] NOT NULL,
	[IP_CONSOLE_ELEVATE_COMMAND] [nvarchar](256) NULL,
	[IP_CONSOLE_TERMINAL_COMMAND] [nvarchar](256) NULL,
	[IP_CONSOLE_ELEVATE_PASSWORD] [nvarchar](256) NULL,
	[IP_CONSOLE_DISMISS_BANNER] [bit] NOT NULL,
	[IP_CONSOLE_SHOW_MAC_ADDRESS] [nvarchar](256) NULL,
	[IP_CONSOLE_SHOW_MAC_ADDRESS_MAC_COLUMN] [int] NULL,
	[IP_CONSOLE_SHOW_MAC_ADDRESS_PORT_COLUMN] [int] NULL,
	[IP_CONSOLE_SHOW_ARP] [nvarchar](256) NULL,
	[IP_CONSOLE_SHOW_ARP_MAC_COLUMN] [int] NULL,
	[IP_CONSOLE_SHOW_ARP_IP_COLUMN] [int] NULL,
	[IP_CONSOLE_TERMINAL_PROMPT] [nvarchar](256) NULL,

	CONSTRAINT [FK_ARGENTATLAS_IPDEVICECONSOLE_ENTITY_MOTHER_UUID] FOREIGN KEY([UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY] ([UUID])
	ON DELETE CASCADE
)
"
            }.ToArray();
        }

    }

    /// <summary>
    /// One-to-one table of device backup settings keyed by the entity UUID.
    /// </summary>
    public class PrepareIpDeviceBackupTable : PrepareSqlTables
    {
        public PrepareIpDeviceBackupTable(string connectionString)
            : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_DEVICE_BACKUP")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(IpDeviceBackupTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // Three numbered command groups, _1 to _3, repeat the same six columns. Each group's
            // IGNORE_LINES and SKIP_BEFORE_VALIDATOR columns are NOT NULL, so even a row that uses
            // only command 1 must give values for groups 2 and 3. Counting those six with the
            // three shared NOT NULL columns, nine columns need a value on every insert.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_DEVICE_BACKUP](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[IP_BACKUP_COMM_OPTION] [int] NOT NULL,
	[IP_BACKUP_SCP_SOURCE_PATH] [ntext] NULL,
	[IP_BACKUP_SCP_DESTINATION_PATH] [ntext] NULL,
	[IP_BACKUP_SCP_APPEND_DATETIME_SUFIX] [bit] NOT NULL,
	[IP_BACKUP_SCP_TEST_CHANGE] [bit] NOT NULL,
	[IP_BACKUP_KEEP_LAST_VERSIONS] [int] NULL,
	[IP_BACKUP_COMMAND_1] [nvarchar](256) NULL,
	[IP_BACKUP_COMMAND_TIMEOUT_1] [int] NULL,
	[IP_BACKUP_IGNORE_LINES_1] [int] NOT NULL,
	[IP_BACKUP_VALIDATOR_1] [nvarchar](256) NULL,
	[IP_BACKUP_SKIP_BEFORE_VALIDATOR_1] [bit] NOT NULL,
	[IP_BACKUP_IGNORE_LINE_PATTERN_1] [nvarchar](256) NULL,
	[IP_BACKUP_COMMAND_2] [nvarchar](256) NULL,
	[IP_BACKUP_COMMAND_TIMEOUT_2] [int] NULL,
	[IP_BACKUP_IGNORE_LINES_2] [int] NOT NULL,
	[IP_BACKUP_VALIDATOR_2] [nvarchar](256) NULL,
	[IP_BACKUP_SKIP_BEFORE_VALIDATOR_2] [bit] NOT NULL,
	[IP_BACKUP_IGNORE_LINE_PATTERN_2] [nvarchar](256) NULL,
	[IP_BACKUP_COMMAND_3] [nvarchar](256) NULL,
	[IP_BACKUP_COMMAND_TIMEOUT_3] [int] NULL,
	[IP_BACKUP_IGNORE_LINES_3] [int] NOT NULL,
	[IP_BACKUP_VALIDATOR_3] [nvarchar](256) NULL,
	[IP_BACKUP_SKIP_BEFORE_VALIDATOR_3] [bit] NOT NULL,
	[IP_BACKUP_IGNORE_LINE_PATTERN_3] [nvarchar](256) NULL,

	CONSTRAINT [FK_ARGENTATLAS_IPDEVICEBACKUP_ENTITY_MOTHER_UUID] FOREIGN KEY([UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY] ([UUID])
	ON DELETE CASCADE
)
"
            }.ToArray();
        }

    }

}
