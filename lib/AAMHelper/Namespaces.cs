namespace AAMHelper
{
    internal static class NamespaceDoc { }
}
