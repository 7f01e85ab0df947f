/*
 * Binds the generic transfer-data JSON handling to location rows, taking its database context from
 * the GSO data access, so locations are read from and written to the GSO database.
 */
using System.Data.Entity;
using PelvatraGSO_DAL;
using PelvatraGSO_DATA.Models;
using PelvatraOmegaXferData;

namespace PelvatraGSOHelper.XferData
{
    /// <summary>
    /// The locations (VALNEVO_OMEGA_LOCATION).
    /// </summary>
    public class LocationXferDataJson : OmegaXferDataJson<OmegaLocationTable>
    {
        protected override DbContext GetDbContext()
        {
            return PelvatraGSO_COPIA.GetDbContext();
        }
    }
}
