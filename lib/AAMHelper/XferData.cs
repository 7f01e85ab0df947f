using System.Data.Entity;
using AAM_DAL;
using AAM_DATA.Models;
using PelvatraOmegaXferData;

namespace AAMHelper.XferData
{
    /// <summary>
    /// The alerts (VALNEVO_AAM_ALERT), one kind to a file ("alertemail", ...).
    /// </summary>
    public class AlertXferDataJson : OmegaXferDataJson<AlertTable>
    {
        protected override DbContext GetDbContext()
        {
            return AAM_COPIA.GetDbContext();
        }
    }

    /// <summary>
    /// The maps (VALNEVO_AAM_MAP, kind "topologymap"), with their dots, links and stickers.
    /// </summary>
    public class TopologyMapXferDataJson : OmegaXferDataJson<MapTable>
    {
        protected override DbContext GetDbContext()
        {
            return AAM_COPIA.GetDbContext();
        }
    }

    /// <summary>
    /// The super maps (VALNEVO_AAM_SUPERMAP). The AAM database has no such table (no creation
    /// script makes one), so a transfer's file of it is passed over.
    /// </summary>
    public class SuperMapXferDataJson : OmegaXferDataJson
    {
    }
}
