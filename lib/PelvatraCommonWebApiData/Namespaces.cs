namespace PelvatraCommonWebApiData.Http.POST
{
    internal static class NamespaceDoc { }
}

namespace PelvatraCommonWebApiData.Http.SEARCH
{
    internal static class NamespaceDoc { }
}

namespace PelvatraCommonWebApiData.Models
{
    /// <summary>
    /// Named in the using lines of the backup import; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}

namespace PelvatraCommonWebApi
{
    /// <summary>
    /// Named in the using lines of the backup import; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}
