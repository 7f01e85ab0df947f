namespace PelvatraDataCommon.StringUtility
{
    internal static class NamespaceDoc { }
}

namespace PelvatraDataCommon.Common
{
    /// <summary>
    /// Named in the using lines of the backup import; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}

namespace PelvatraDataCommon.DataAccessLayer
{
    /// <summary>
    /// Named in the using lines of the backup import; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}
