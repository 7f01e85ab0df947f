/*
 * Four values numbered 0 to 3; an unset field defaults to TOP_RIGHT.
 */
namespace AlriRio
{
    public enum LogoPosition
    {
        TOP_RIGHT,
        TOP_LEFT,
        BOTTOM_RIGHT,
        BOTTOM_LEFT
    }
}
