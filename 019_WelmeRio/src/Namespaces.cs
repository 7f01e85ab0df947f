namespace OmegaConsole
{
    /// <summary>
    /// Named in the using lines of the import; no library in the tree carries it; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}

namespace TalroNex
{
    /// <summary>
    /// Named in the using lines of the import; no library in the tree carries it; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}

namespace GarroLia
{
    /// <summary>
    /// Named in the using lines of the import; no library in the tree carries it; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}

namespace GalbeVikHelper
{
    /// <summary>
    /// Named in the using lines of the import; no library in the tree carries it; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}
