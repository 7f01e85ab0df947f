/*
 * Maps VALNEVO_OMEGA_RELATOR_MGROUP rows: one mgroup entry with its engine, its backup engines as
 * a single string, a local-engine flag and excluded nodes. OmegaRelatorTable exposes these rows as
 * a list.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_RELATOR_MGROUP")]
    public class OmegaRelatorMGroupTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string mgroup { get; set; }
        public string engine { get; set; }
        public string backup_engines { get; set; }
        public bool use_local_engine { get; set; }
        public string exclude_nodes { get; set; }
    }
}
