/*
 * Maps one row of EntityTable.entitylicensedproducts: a Vendor string stored alongside the
 * mother_uuid Guid, which every row must carry.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_LICENSED_PRODUCT")]
    public class EntityLicensedProductTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string Vendor { get; set; }
    }
}
