/*
 * Declares the OpenAccess namespace with one empty internal class as its only member.
 */
namespace PelvatraOmegaRunTime.OpenAccess
{
    internal static class NamespaceDoc { }
}
