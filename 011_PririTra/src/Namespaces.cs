namespace PririTraDll
{
    /// <summary>
    /// Named in the using lines of the program; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}
