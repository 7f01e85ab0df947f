using System.Data.Entity;
using AOF_DAL;
using AOF_DATA.Models;
using PelvatraOmegaXferData;

namespace AOFHelper.XferData
{
    /// <summary>
    /// The console's dashboard bookmarks (PELVATRA_FORECASTER_CONSOLE_BOOKMARK, kind
    /// "bookmarkdashboard"), with their widgets.
    /// </summary>
    public class BookmarkDashboardXferDataJson : OmegaXferDataJson<BookmarkTable>
    {
        protected override DbContext GetDbContext()
        {
            return AOF_COPIA.GetDbContext();
        }
    }

    /// <summary>
    /// The console's performance graph bookmarks (kind "bookmarkperfgraph").
    /// </summary>
    public class BookmarkPerfGraphXferDataJson : OmegaXferDataJson<BookmarkTable>
    {
        protected override DbContext GetDbContext()
        {
            return AOF_COPIA.GetDbContext();
        }
    }

    /// <summary>
    /// The console's SLA graph bookmarks (kind "bookmarksla").
    /// </summary>
    public class BookmarkSLAXferDataJson : OmegaXferDataJson<BookmarkTable>
    {
        protected override DbContext GetDbContext()
        {
            return AOF_COPIA.GetDbContext();
        }
    }

    /// <summary>
    /// The performance consoles' layouts (PELVATRA_FORECASTER_PERFVIEW_LAYOUT).
    /// </summary>
    public class PerfViewLayoutXferDataJson : OmegaXferDataJson<PerfViewLayoutTable>
    {
        protected override DbContext GetDbContext()
        {
            return AOF_COPIA.GetDbContext();
        }
    }
}
