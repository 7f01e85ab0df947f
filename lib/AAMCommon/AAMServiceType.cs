namespace AAMCommon
{
    /// <summary>
    /// What an alert mechanism installation runs as: the alert mechanism itself, an alert agent,
    /// or an external alert engine.
    /// </summary>
    public enum AAMServiceType
    {
        Alert,
        AlertAgent,
        ExternalAlert,
    }
}
