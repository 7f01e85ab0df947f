/*
 * Maps VALNEVO_CMDBX_ENTITY_EXCHANGE_PARAMS. Only version and connection_uri reach the API entity;
 * exchange_auth, exchange_ssl and exchange_cluster_nodes stay here.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_EXCHANGE_PARAMS")]
    public class EntityExchangeTable : DbRow
    {
        public int version { get; set; }
        public string connection_uri { get; set; }
        public int? exchange_auth { get; set; }
        public bool? exchange_ssl { get; set; }
        public string exchange_cluster_nodes { get; set; }
    }
}
