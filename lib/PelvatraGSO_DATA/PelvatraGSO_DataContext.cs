using System.Data.Common;
using System.Data.Entity;
using PelvatraDataCommon;
using PelvatraGSO_DATA.Models;

namespace PelvatraGSO_DATA
{
    /// <summary>
    /// The GSO database: the security groups of objects and folders, locations, contacts, the
    /// primary motors and the settings common to the product's modules.
    /// </summary>
    public class PelvatraGSO_DataContext : PelvatraDataContext
    {
        public PelvatraGSO_DataContext(string connectionString, bool lazyLoading) : base(connectionString, lazyLoading)
        {
        }

        public PelvatraGSO_DataContext(DbConnection connection, bool contextOwnsConnection, bool lazyLoading) : base(connection, contextOwnsConnection, lazyLoading)
        {
        }

        public DbSet<OmegaGSOTable> omegagsos { get; set; }
        public DbSet<OmegaSecurityTable> omegasecuritys { get; set; }
        public DbSet<OmegaLocationTable> omegalocations { get; set; }
        public DbSet<OmegaContactTable> omegacontacts { get; set; }
        public DbSet<OmegaMotorTable> omegamotors { get; set; }
        public DbSet<OmegaCommonSettingTable> omegacommonsettings { get; set; }
    }
}
