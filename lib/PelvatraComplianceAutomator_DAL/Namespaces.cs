/*
 * Declares the Locator namespace through an empty internal class with no members.
 */
namespace PelvatraComplianceAutomator_DAL.Locator
{
    internal static class NamespaceDoc { }
}
