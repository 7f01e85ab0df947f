namespace AlriRio
{
    /// <summary>
    /// How a string column is compared with the filter's value.
    /// </summary>
    public enum TextCondition
    {
        Equals,
        NotEquals,
        Contains,
        NotContains,
        StartsWith,
        EndsWith
    }
}
