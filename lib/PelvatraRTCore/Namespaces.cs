/*
 * Holds only an empty internal static class in PelvatraRTCore.lib72.
 */
namespace PelvatraRTCore.lib72
{
    internal static class NamespaceDoc { }
}
