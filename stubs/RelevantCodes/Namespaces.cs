// Stand-in for the RelevantCodes system-information and runtime-information libraries, which no
// registry serves. The files name their namespaces in using lines only and use none of their
// types, so the namespaces are declared empty.
namespace RelevantCodes.ExtentedSysInfo
{
    internal static class NamespaceDoc { }
}

namespace RelevantCodes.RTInfo
{
    internal static class NamespaceDoc { }
}
