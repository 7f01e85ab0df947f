/*
 * Declares the GardeRexData namespace, which holds only an empty internal placeholder class.
 */
namespace GardeRexData
{
    internal static class NamespaceDoc { }
}
