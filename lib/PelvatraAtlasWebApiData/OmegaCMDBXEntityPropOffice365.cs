namespace PelvatraAtlasWebApiData
{
    /// <summary>
    /// The Microsoft 365 settings of an entity: its organization (tenant domain) and SharePoint URL.
    /// </summary>
    public class OmegaCMDBXEntityPropOffice365
    {
        public string Organization { get; set; }
        public string SPUrl { get; set; }
    }
}
