/*
 * Maps PELVATRA_OMEGA_RDL rows: a name, the rdl text and a built_in flag.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("PELVATRA_OMEGA_RDL")]
    public class OmegaRDLTable : DbObject
    {
        public string name { get; set; }
        public string rdl { get; set; }
        public bool built_in { get; set; }
    }
}
