namespace AlriRio
{
    /// <summary>
    /// How a number or a date column is compared with the filter's lower and upper limits.
    /// </summary>
    public enum NumericCondition
    {
        Equal,
        NotEqual,
        GreaterThan,
        GreaterOrEqual,
        LessThan,
        LessOrEqual,
        Between,
        NotBetween
    }
}
