using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace PelvatraDataCommon.Helper
{
    public static partial class Utilities
    {
        /// <summary>
        /// Drops the changes that a context holds and has not saved (after a save that failed),
        /// so that it goes on with the next ones.
        /// </summary>
        public static void ResetContext(this DbContext context)
        {
            foreach (DbEntityEntry entry in context.ChangeTracker.Entries().Where(e => e.State != EntityState.Unchanged).ToList())
                entry.State = EntityState.Detached;
        }
    }
}
