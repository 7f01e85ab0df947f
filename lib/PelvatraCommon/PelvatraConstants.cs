namespace PelvatraCommon
{
    /// <summary>
    /// Constants of the products. Imported with "using static" by the parts; none of them is
    /// read yet.
    /// </summary>
    public static class PelvatraConstants
    {
    }
}
