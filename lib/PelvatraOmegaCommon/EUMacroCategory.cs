namespace PelvatraOmegaCommon
{
    /// <summary>
    /// The category of an end-user macro in a backup of the older product (its macro file's
    /// CATEGORY column).
    /// </summary>
    public enum EUMacroCategory
    {
        User = 3,
    }
}
