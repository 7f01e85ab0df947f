/*
 * Entity Framework context for the calendar database, exposing calendar rows and holiday rows as
 * two sets. Both constructors hand their arguments unchanged to PelvatraDataContext: one takes a
 * connection string, the other a connection and whether the context owns it.
 */
using System.Data.Common;
using System.Data.Entity;
using CAL_DATA.Models;
using PelvatraDataCommon;

namespace CAL_DATA
{
    /// <summary>
    /// The calendar database: calendars and holidays.
    /// </summary>
    public class CAL_DataContext : PelvatraDataContext
    {
        public CAL_DataContext(string connectionString, bool lazyLoading) : base(connectionString, lazyLoading)
        {
        }

        public CAL_DataContext(DbConnection connection, bool contextOwnsConnection, bool lazyLoading) : base(connection, contextOwnsConnection, lazyLoading)
        {
        }

        public DbSet<CalendarTable> calendars { get; set; }
        public DbSet<HolidayTable> holidays { get; set; }
    }
}
