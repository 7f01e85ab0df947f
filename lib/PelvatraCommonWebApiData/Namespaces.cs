namespace PelvatraCommonWebApiData
{
    internal static class NamespaceDoc { }
}

namespace PelvatraCommonWebApiData.Http.POST
{
    internal static class NamespaceDoc { }
}

namespace PelvatraCommonWebApiData.Http.SEARCH
{
    internal static class NamespaceDoc { }
}
