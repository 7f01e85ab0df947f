namespace PelvatraCommon.Encryption
{
    internal static class NamespaceDoc { }
}
