namespace PelvatraOmega_DATA.ADO
{
    /// <summary>
    /// Named in the using lines of the Omega table builders; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}
