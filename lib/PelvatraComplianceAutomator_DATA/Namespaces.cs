/*
 * Declares the EntityBase namespace through an empty internal class with no members.
 */
namespace PelvatraComplianceAutomator_DATA.EntityBase
{
    internal static class NamespaceDoc { }
}
