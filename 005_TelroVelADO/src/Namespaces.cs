namespace TelroVel.Utility
{
    /// <summary>
    /// Named in the using lines of the table builders; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}
