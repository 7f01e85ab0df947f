/*
 * Maps the single-object table VALNEVO_OMEGA_LICENSE__DO_NOT_TOUCH. It holds a license's status,
 * the time it was applied, its expiry, its domain and server scope, its package and tier flags,
 * and its customer contact fields. Its product rows are exposed as a list of
 * OmegaLicenseProductTable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_LICENSE__DO_NOT_TOUCH")]
    public class OmegaLicenseTable : DbObject
    {
        public int? license_status { get; set; }
        public string licensed_message { get; set; }
        /// <summary>
        /// apply_license_time_utc and expiration_utc are non-nullable, so a row with NULL in either
        /// column cannot be loaded into these properties.
        /// </summary>
        public DateTime apply_license_time_utc { get; set; }
        public string license_file_name { get; set; }
        public string licensed_domain { get; set; }
        public string licensed_server { get; set; }
        public DateTime expiration_utc { get; set; }
        public string licensed_package { get; set; }
        public string licensed_tier { get; set; }
        public bool is_lite_license { get; set; }
        public bool is_production_license { get; set; }
        /// <summary>
        /// These three flags are bool?, so each has three states: true, false, and null for NULL.
        /// </summary>
        public bool? is_pelvatra_reporter_licensed { get; set; }
        public bool? is_pelvatra_siem_complete_licensed { get; set; }
        public bool? is_total_application_assurance_licensed { get; set; }
        public string cloud_subscription_size { get; set; }
        /// <summary>
        /// disable_callback is a plain bool, so an unset value saves as false.
        /// </summary>
        public bool disable_callback { get; set; }
        public string company { get; set; }
        public string contact { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string address_1 { get; set; }
        public string address_2 { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string zipcode { get; set; }
        public string country { get; set; }
        public string salerep { get; set; }
        public string license { get; set; }
        /// <summary>
        /// Unless the query includes it or a lazy-loading proxy fills it, this list stays null,
        /// because it has no initializer.
        /// </summary>
        public virtual List<OmegaLicenseProductTable> omegalicenseproducts { get; set; }
    }
}
