namespace PelvatraOmegaCommon
{
    /// <summary>
    /// The role of a generator: the Mother (primary) generator, a Daughter (secondary) generator,
    /// or a trusted engine.
    /// </summary>
    public enum EngineType
    {
        Mother,
        Daughter,
        Trusted,
    }
}
