/*
 * Maps one row of VALNEVO_OMEGA_LICENSE_PRODUCT__DO_NOT_TOUCH: a product name and abbreviation,
 * plus one nullable int for each object kind.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_LICENSE_PRODUCT__DO_NOT_TOUCH")]
    public class OmegaLicenseProductTable : DbRow
    {
        /// <summary>
        /// OmegaLicenseTable holds a list of this type, so these rows are reached as its children.
        /// </summary>
        public Guid mother_uuid { get; set; }
        public string name { get; set; }
        public string abbrev { get; set; }
        /// <summary>
        /// Every per-kind column is int?, so a NULL loads as null and stays distinct from 0.
        /// </summary>
        public int? windows { get; set; }
        public int? workstation { get; set; }
        public int? unix { get; set; }
        public int? ip { get; set; }
        public int? as400 { get; set; }
        public int? cluster { get; set; }
        public int? printer { get; set; }
        public int? xenhost { get; set; }
        public int? vmware_object { get; set; }
        public int? internet_object { get; set; }
        public int? office365 { get; set; }
        public int? sqlmi { get; set; }
        public int? link { get; set; }
        public int? eap { get; set; }
        public int? generic { get; set; }
    }
}
