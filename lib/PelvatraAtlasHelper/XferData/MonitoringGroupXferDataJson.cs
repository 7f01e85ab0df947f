/*
 * Binds the generic OmegaXferDataJson transfer to monitoring-group rows. Its context is a new one
 * from PelvatraAtlas_COPIA, obtained without passing a connection string.
 */
using System.Data.Entity;
using PelvatraAtlas_DAL;
using PelvatraAtlas_DATA.Models;
using PelvatraOmegaXferData;

namespace PelvatraAtlasHelper.XferData
{
    /// <summary>
    /// The monitoring groups (VALNEVO_MONITORING_GROUP).
    /// </summary>
    public class MonitoringGroupXferDataJson : OmegaXferDataJson<MonitoringGroupTable>
    {
        protected override DbContext GetDbContext()
        {
            return PelvatraAtlas_COPIA.GetDbContext();
        }
    }
}
