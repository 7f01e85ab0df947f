using System;
using System.Collections.Generic;
using System.Linq;
using PelvatraAtlas_DAL;
using PelvatraAtlas_DATA;
using PelvatraAtlas_DATA.Models;
using PelvatraCommon;

namespace PelvatraAtlasHelper
{
    public static class MonitoringGroupExtensions
    {
        /// <summary>
        /// The nodes of the monitoring group of that name in the CMDB-X: those its SQL query
        /// returns (first column), or, for a dynamic group, the entities that meet each of its
        /// criteria that is set (node type, location, contact, tag: comma-separated values, any
        /// of which matches, ignoring case; not ignored; critical), or else the nodes it lists;
        /// less the nodes it excludes. Lists are comma-separated.
        /// </summary>
        public static List<string> GetNodesOfMonitoringGroup(this string mgroup)
        {
            using (PelvatraAtlas_DataContext context = PelvatraAtlas_COPIA.GetDbContext())
            {
                MonitoringGroupTable group = context.monitoringgroups.FirstOrDefault(m => m.name == mgroup);
                if (group == null)
                {
                    throw new MyUserException("Monitoring group '{0}' does not exist", mgroup);
                }

                List<string> nodes;
                if (!string.IsNullOrEmpty(group.sql_query))
                {
                    nodes = context.Database.SqlQuery<string>(group.sql_query).ToList();
                }
                else if (group.dynamic)
                {
                    nodes = context.entitys.ToList().Where(m => Matches(group.node_type, m.entity_type) && Matches(group.location, m.location) && Matches(group.contact, m.contact)
                        && (Matches(group.tag, m.tag_1) || Matches(group.tag, m.tag_2) || Matches(group.tag, m.tag_3))
                        && !(group.exclude_ignored && m.ignore_flag) && (!group.critical_only || m.critical_flag)).Select(m => m.name).ToList();
                }
                else
                {
                    nodes = Split(group.include_nodes_string);
                }

                List<string> excludes = Split(group.exclude_nodes_string);
                return nodes.Where(m => !excludes.Contains(m, StringComparer.OrdinalIgnoreCase)).ToList();
            }
        }

        private static bool Matches(string criterion, string value)
        {
            return string.IsNullOrEmpty(criterion) || Split(criterion).Contains(value ?? string.Empty, StringComparer.OrdinalIgnoreCase);
        }

        private static List<string> Split(string list)
        {
            return (list ?? string.Empty).Split(',').Select(m => m.Trim()).Where(m => m.Length > 0).ToList();
        }
    }
}
