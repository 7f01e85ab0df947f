namespace PelvatraCommon.Encryption
{
    internal static class NamespaceDoc { }
}

namespace PelvatraCommon.DbHelper
{
    /// <summary>
    /// Named in the using lines of the backup import; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}

namespace PelvatraCommon.Helper
{
    /// <summary>
    /// Named in the using lines of the backup import; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}

namespace PelvatraCommon.Log
{
    /// <summary>
    /// Named in the using lines of the backup import; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}

namespace PelvatraCommon.Resource
{
    /// <summary>
    /// Named in the using lines of the backup import; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}

namespace PelvatraCommon.SQLServer
{
    /// <summary>
    /// Named in the using lines of the backup import; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}

namespace Pelvatra.LogWrappers
{
    /// <summary>
    /// Named in the using lines of the export tool's settings (016); holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}
