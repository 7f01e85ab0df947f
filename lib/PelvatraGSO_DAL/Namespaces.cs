namespace PelvatraGSO_DAL.GSO
{
    /// <summary>
    /// Named in the using lines of the backup import; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}

namespace GSO_DAL
{
    /// <summary>
    /// Named in the using lines of the backup import; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}
