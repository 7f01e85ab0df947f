namespace AOFHelper
{
    internal static class NamespaceDoc { }
}
