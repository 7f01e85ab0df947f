namespace PelvatraCommonWebApiData
{
    internal static class NamespaceDoc { }
}
