namespace ALERT_DATA.Models
{
    /// <summary>
    /// Named in the using lines of the backup import; holds nothing.
    /// </summary>
    internal static class NamespaceDoc { }
}
