namespace PelvatraAtlasWebApiData
{
    /// <summary>
    /// A CMDB-X credential as it is handed out: its kind ("azure", ...) and the settings of that
    /// kind.
    /// </summary>
    public class OmegaCredential
    {
        public string kind { get; set; }
        public OmegaCredentialAzure azure { get; set; }
    }

    /// <summary>
    /// The Azure application that signs in with a certificate; AzureCloudInstance is the cloud's
    /// number (0 the public cloud).
    /// </summary>
    public class OmegaCredentialAzure
    {
        public string ApplicationId { get; set; }
        public string DirectoryId { get; set; }
        public string CertificateThumbPrint { get; set; }
        public int? AzureCloudInstance { get; set; }
    }
}
