/*
 * Defines an empty internal static class, NamespaceDoc, in the OMEGA_SDK_CLI_COMMON namespace.
 */
namespace OMEGA_SDK_CLI_COMMON
{
    internal static class NamespaceDoc { }
}
