namespace ATLAS_DATA
{
    /// <summary>
    /// Named in the using lines of the backup import; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}

namespace PelvatraAtlas_DATA.Helpers
{
    /// <summary>
    /// Named in the using lines of the backup import; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}
