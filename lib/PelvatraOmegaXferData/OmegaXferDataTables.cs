using System.Data.Entity;
using PelvatraOmega_DAL;
using PelvatraOmega_DATA.Models;

namespace PelvatraOmegaXferData
{
    /// <summary>
    /// The relators (VALNEVO_OMEGA_RELATOR), with their rules, monitoring groups, alerts,
    /// escalations, notifications and schedules.
    /// </summary>
    public class OmegaRelatorXferDataJson : OmegaXferDataJson<OmegaRelatorTable>
    {
        protected override DbContext GetDbContext()
        {
            return PelvatraOmega_COPIA.GetDbContext();
        }
    }

    /// <summary>
    /// The bookmarks of the global status view (VALNEVO_OMEGA_REALTIME_BOOKMARK). The Omega
    /// database has no such table (no creation script makes one), so a transfer's file of it is
    /// passed over.
    /// </summary>
    public class OmegaSLABookmarkXferDataJson : OmegaXferDataJson
    {
    }
}
