/*
 * Numbers six macro kinds with fixed values zero through five.
 */
namespace WelmeRio
{
    public enum AGMacroType
    {
        AGMacro_Pager = 0,
        AGMacro_Email = 1,
        AGMacro_Alert = 2,
        AGMacro_User = 3,
        AGMacro_Service = 4,
        AGMacro_Process = 5
    }
}
