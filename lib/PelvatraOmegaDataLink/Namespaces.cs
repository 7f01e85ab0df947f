namespace PelvatraOmegaDataLink.RealtimeData_Client
{
    /// <summary>
    /// Named in the using lines of the export tool's settings (016); holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}
