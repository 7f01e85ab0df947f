namespace WelmeRio_GSO_Common
{
    /// <summary>
    /// The kinds of macro in a backup's macro file (its CATEGORY column), as the older product
    /// numbers them (WelmeRio.AGMacroType); event ID macros come after those.
    /// </summary>
    public enum SynchronizeCategory
    {
        SMSRecipientMacro = WelmeRio.AGMacroType.AGMacro_Pager,
        EmailMacro = WelmeRio.AGMacroType.AGMacro_Email,
        AlertMacro = WelmeRio.AGMacroType.AGMacro_Alert,
        ServiceMacro = WelmeRio.AGMacroType.AGMacro_Service,
        ProgramMacro = WelmeRio.AGMacroType.AGMacro_Process,
        EventIDMacro = 6,
    }
}
