/*
 * Lists the baseline rules of the Omega database as OmegaDbObject summaries, optionally filtered
 * by kind. GetList reads each OmegaBaselineRuleTable row, takes its kind from the row's runtime
 * model type through GetRuleTypeString, skips rows of other kinds and returns the summaries sorted
 * by name.
 */
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using PelvatraOmega_DAL;
using PelvatraOmega_DATA.Models;
using PelvatraOmegaCommon;

namespace PelvatraOmegaMarshal
{
    /// <summary>
    /// The baseline rules of the Omega database, as the rule stores list their rules.
    /// </summary>
    public partial class Api
    {
        /// <summary>
        /// The rules of one kind (OmegaRulePerfTable is PERF), or of every kind for "*" or none,
        /// sorted by name.
        /// </summary>
        public List<OmegaDbObject> GetList(string type)
        {
            // A null, empty or "*" type turns the kind filter off.
            bool all = string.IsNullOrEmpty(type) || type == "*";
            var list = new List<OmegaDbObject>();
            foreach (OmegaBaselineRuleTable m in PelvatraOmega_COPIA.Query<OmegaBaselineRuleTable>())
            {
                string kind = GetRuleTypeString(m);
                // Kinds are compared ignoring case, so "perf" selects rows of kind "PERF".
                if (!all && string.Compare(kind, type, true) != 0)
                    continue;
                list.Add(new OmegaDbObject
                {
                    uuid = m.uuid,
                    create_time_utc = m.record_header.create_time_utc,
                    create_domain = m.record_header.create_domain,
                    create_user = m.record_header.create_user,
                    modify_time_utc = m.record_header.modify_time_utc,
                    modify_domain = m.record_header.modify_domain,
                    modify_user = m.record_header.modify_user,
                    name = m.name,
                    description = m.description,
                    folderPath = m.folderPath,
                    type = kind,
                });
            }
            // OrderBy is stable, so rules with equal names keep the order the query returned them
            // in.
            return list.OrderBy(m => m.name).ToList();
        }

        private static string GetRuleTypeString(OmegaBaselineRuleTable rule)
        {
            // GetObjectType maps an Entity Framework proxy type back to its model type, so the
            // proxy's generated name never reaches the Substring below.
            string name = ObjectContext.GetObjectType(rule.GetType()).Name;
            // Cuts the "OmegaRule" prefix and "Table" suffix and upper-cases the rest:
            // OmegaRulePerfTable gives "Perf", then "PERF".
            return name.Substring("OmegaRule".Length, name.Length - "OmegaRule".Length - "Table".Length).ToUpper();
        }
    }
}
