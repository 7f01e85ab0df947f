namespace PelvatraDataCommon.StringUtility
{
    internal static class NamespaceDoc { }
}
