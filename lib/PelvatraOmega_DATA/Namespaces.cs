namespace PelvatraOmega_DATA.ADO
{
    /// <summary>
    /// Named in the using lines of the Omega table builders; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}

namespace Omega_DATA.Models
{
    /// <summary>
    /// Named in the using lines of the backup import; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}

namespace PelvatraOmega_DATA.DALHelpers
{
    /// <summary>
    /// Named in the using lines of the backup import; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}

namespace PelvatraOmega
{
    /// <summary>
    /// Named in the using lines of the backup import; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}
