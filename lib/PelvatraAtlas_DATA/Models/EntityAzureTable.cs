/*
 * Maps VALNEVO_CMDBX_ENTITY_AZURE_PARAMS. GetEntity copies the subscription, resource group and
 * az_az_location, and leaves az_vpc and az_subscription_name out of the API entity.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_AZURE_PARAMS")]
    public class EntityAzureTable : DbRow
    {
        public bool az_vpc { get; set; }
        public string az_subscription { get; set; }
        public string az_subscription_name { get; set; }
        public string az_resource_group { get; set; }
        public string az_az_location { get; set; }
    }
}
