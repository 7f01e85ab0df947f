namespace PelvatraAtlas_DATA
{
    /// <summary>
    /// The kinds of internet object, as its INTERNET_OBJECT_TYPE holds them.
    /// </summary>
    public enum pelvatra_atlas_internet_object_types
    {
        URL = 0,
    }
}
