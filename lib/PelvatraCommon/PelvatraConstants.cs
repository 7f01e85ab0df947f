namespace PelvatraCommon
{
    /// <summary>
    /// Constants of the products, imported with "using static" by the parts. The parts read none
    /// of them, and it holds none.
    /// </summary>
    public static class PelvatraConstants
    {
    }
}
