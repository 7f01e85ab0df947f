/*
 * Builds name-sorted summary lists of stored rule records for a caller-chosen rule type. GetList
 * upper-cases the requested type and switches on it. The "*" case reads the base rule table and
 * asks GetRuleTypeString for each row's type. Every named case queries one type-specific table
 * through a two-type Query on PelvatraComplianceAutomator_COPIA and stamps its own label as the
 * type. Every branch copies the same identity, audit and folder fields into OmegaDbObject and
 * returns a new list, and an unknown type ends in a MyUserException.
 */
using System;
using System.Collections.Generic;
using log4net;
using PelvatraCommon;
using PelvatraDataCommon;
using PelvatraCommonWebApiData;
using PelvatraComplianceAutomator_DATA.Models;
using GardeRexData;
using PelvatraComplianceAutomator_DAL;
using PelvatraOmegaCommon;
using System.Linq;

namespace GardeRex
{
    public partial class OmegaWebApi : MyMarshalByRefObject, OmegaWebApiInterface
    {
        /// <summary>
        /// Returns a fresh list sorted by name on each call; an unknown type throws rather than
        /// returning an empty list. When adding a rule type, add a case here that maps the same
        /// fields as the other cases, so that callers see one shape whatever the type.
        /// </summary>
        public List<OmegaDbObject> GetList(string type)
        {
            // Only the "*" branch fills this list; every other branch builds and returns its own
            // list from its LINQ chain.
            List<OmegaDbObject> oList = new List<OmegaDbObject>();
            // A null or empty type means every rule, so callers may pass nothing to list
            // everything. A string of only spaces is not empty, so it reaches the default branch
            // and throws.
            if (string.IsNullOrEmpty(type))
                type = "*";
            // Upper-casing makes the match case-insensitive, so "ps", "Ps" and "PS" all reach the
            // "PS" case. Only the switch sees the upper-cased value, because it is not assigned
            // back to type.
            switch (type.ToUpper())
            {
                // The "*" case reads the base table alone and gets each row's type from
                // GetRuleTypeString, not from a fixed label.
                case "*":
                    {
                        // The loop adds rows to oList one at a time. Sorting happens only after
                        // every row has been copied.
                        foreach (OmegaSDKRuleTable m in PelvatraComplianceAutomator_COPIA.Query<OmegaSDKRuleTable>())
                        {
                            // This mapping and the one in each named case must stay in step, or
                            // the "*" list and the per-type lists will carry different fields for
                            // the same record. Audit times, domains and users come from the
                            // record's record_header, not from the row itself.
                            var o = new OmegaDbObject
                            {
                                uuid = m.uuid,
                                create_time_utc = m.record_header.create_time_utc,
                                create_domain = m.record_header.create_domain,
                                create_user = m.record_header.create_user,
                                modify_domain = m.record_header.modify_domain,
                                modify_user = m.record_header.modify_user,
                                modify_time_utc = m.record_header.modify_time_utc,
                                bundled = m.bundled,
                                name = m.name,
                                description = m.description,
                                folderPath = m.folderPath,
                                type = GetRuleTypeString(m)
                            };
                            // Rows are collected in query order here; that order only breaks ties,
                            // because OrderBy below is stable.
                            oList.Add(o);
                        }
                        // OrderBy is stable, so two rules with the same name keep their query
                        // order. A null name sorts before every non-null name under the default
                        // string comparer.
                        return oList.OrderBy(m => m.name).ToList<OmegaDbObject>();
                    }
                // This case queries the PS-specific table paired with the base table. The type
                // field is set to the literal "PS" whatever casing the caller used, so a request
                // for "ps" returns items whose type is "PS".
                case "PS":
                    {
                        // Select is lazy, so no query or mapping runs until ToList. OrderBy must
                        // then buffer every projected item before it can yield the first one.
                        return PelvatraComplianceAutomator_COPIA
                            .Query<OmegaSDKRulePSTable, OmegaSDKRuleTable>()
                            .Select(m =>
                            {
                                // These are the same fields as in the "*" mapping. Setting
                                // modify_time_utc before modify_domain has no effect, because the
                                // initializer only assigns plain fields.
                                return new OmegaDbObject
                                {
                                    uuid = m.uuid,
                                    create_time_utc = m.record_header.create_time_utc,
                                    create_domain = m.record_header.create_domain,
                                    create_user = m.record_header.create_user,                                    
                                    modify_time_utc = m.record_header.modify_time_utc,
                                    modify_domain = m.record_header.modify_domain,
                                    modify_user = m.record_header.modify_user,
                                    bundled = m.bundled,
                                    name = m.name,
                                    description = m.description,
                                    folderPath = m.folderPath,
                                    type = "PS"
                                };
                            })
                            .OrderBy(m => m.name)
                            .ToList<OmegaDbObject>();
                    }
                // This case matches the upper-cased request "WINDOWSCOMPLIANCE" and reads the
                // Windows compliance table. Like every named case, it differs from "PS" only in
                // the table type and in the literal stored as type.
                case "WINDOWSCOMPLIANCE":
                    {
                        // The result is materialized by ToList, so callers get a list that later
                        // queries will not change.
                        return PelvatraComplianceAutomator_COPIA
                            .Query<OmegaSDKRuleWindowsComplianceTable, OmegaSDKRuleTable>()
                            .Select(m =>
                            {
                                // The type is stamped as the case label, so a request for
                                // "WindowsCompliance" returns items whose type is
                                // "WINDOWSCOMPLIANCE".
                                return new OmegaDbObject
                                {
                                    uuid = m.uuid,
                                    create_time_utc = m.record_header.create_time_utc,
                                    create_domain = m.record_header.create_domain,
                                    create_user = m.record_header.create_user,
                                    modify_time_utc = m.record_header.modify_time_utc,
                                    modify_domain = m.record_header.modify_domain,
                                    modify_user = m.record_header.modify_user,
                                    bundled = m.bundled,
                                    name = m.name,
                                    description = m.description,
                                    folderPath = m.folderPath,
                                    type = "WINDOWSCOMPLIANCE"
                                };
                            })
                            .OrderBy(m => m.name)
                            .ToList<OmegaDbObject>();
                    }
                // This case matches "WINDOWSEVENTLOG" and reads the Windows event log table. The
                // projection, sort and returned shape are the same as in every other named case.
                case "WINDOWSEVENTLOG":
                    {
                        // Each named case runs one query and one projection, and it does not touch
                        // oList.
                        return PelvatraComplianceAutomator_COPIA
                            .Query<OmegaSDKRuleWindowsEventLogTable, OmegaSDKRuleTable>()
                            .Select(m =>
                            {
                                // The type is stamped as the fixed label "WINDOWSEVENTLOG", not
                                // taken from the row.
                                return new OmegaDbObject
                                {
                                    uuid = m.uuid,
                                    create_time_utc = m.record_header.create_time_utc,
                                    create_domain = m.record_header.create_domain,
                                    create_user = m.record_header.create_user,
                                    modify_time_utc = m.record_header.modify_time_utc,
                                    modify_domain = m.record_header.modify_domain,
                                    modify_user = m.record_header.modify_user,
                                    bundled = m.bundled,
                                    name = m.name,
                                    description = m.description,
                                    folderPath = m.folderPath,
                                    type = "WINDOWSEVENTLOG"
                                };
                            })
                            .OrderBy(m => m.name)
                            .ToList<OmegaDbObject>();
                    }
                // This case matches "WINDOWSFILELOG" and reads the Windows file log table, which
                // is paired with the base table as in the other cases.
                case "WINDOWSFILELOG":
                    {
                        return PelvatraComplianceAutomator_COPIA
                            .Query<OmegaSDKRuleWindowsFileLogTable, OmegaSDKRuleTable>()
                            .Select(m =>
                            {
                                // The mapping copies the base fields as usual and labels each item
                                // "WINDOWSFILELOG".
                                return new OmegaDbObject
                                {
                                    uuid = m.uuid,
                                    create_time_utc = m.record_header.create_time_utc,
                                    create_domain = m.record_header.create_domain,
                                    create_user = m.record_header.create_user,
                                    modify_time_utc = m.record_header.modify_time_utc,
                                    modify_domain = m.record_header.modify_domain,
                                    modify_user = m.record_header.modify_user,
                                    bundled = m.bundled,
                                    name = m.name,
                                    description = m.description,
                                    folderPath = m.folderPath,
                                    type = "WINDOWSFILELOG"
                                };
                            })
                            .OrderBy(m => m.name)
                            .ToList<OmegaDbObject>();
                    }
                // This case matches "LINUXUNIXFILELOG". The request must spell it exactly, apart
                // from letter case; a request for "LINUX_UNIX_FILELOG" falls to the default branch
                // and throws.
                case "LINUXUNIXFILELOG":
                    {
                        return PelvatraComplianceAutomator_COPIA
                            .Query<OmegaSDKRuleLINUXUnixFileLogTable, OmegaSDKRuleTable>()
                            .Select(m =>
                            {
                                // Each item is labelled "LINUXUNIXFILELOG", matching the case
                                // label rather than the mixed casing of the table type's name.
                                return new OmegaDbObject
                                {
                                    uuid = m.uuid,
                                    create_time_utc = m.record_header.create_time_utc,
                                    create_domain = m.record_header.create_domain,
                                    create_user = m.record_header.create_user,
                                    modify_time_utc = m.record_header.modify_time_utc,
                                    modify_domain = m.record_header.modify_domain,
                                    modify_user = m.record_header.modify_user,
                                    bundled = m.bundled,
                                    name = m.name,
                                    description = m.description,
                                    folderPath = m.folderPath,
                                    type = "LINUXUNIXFILELOG"
                                };
                            })
                            .OrderBy(m => m.name)
                            .ToList<OmegaDbObject>();
                    }
                // This case matches "SYSLOG" and reads the syslog rule table with the same
                // projection and name ordering.
                case "SYSLOG":
                    {
                        return PelvatraComplianceAutomator_COPIA
                            .Query<OmegaSDKRuleSYSLOGTable, OmegaSDKRuleTable>()
                            .Select(m =>
                            {
                                // Each item is labelled "SYSLOG", which is the same string a
                                // caller can pass back to GetList to get this list again.
                                return new OmegaDbObject
                                {
                                    uuid = m.uuid,
                                    create_time_utc = m.record_header.create_time_utc,
                                    create_domain = m.record_header.create_domain,
                                    create_user = m.record_header.create_user,
                                    modify_time_utc = m.record_header.modify_time_utc,
                                    modify_domain = m.record_header.modify_domain,
                                    modify_user = m.record_header.modify_user,
                                    bundled = m.bundled,
                                    name = m.name,
                                    description = m.description,
                                    folderPath = m.folderPath,
                                    type = "SYSLOG"
                                };
                            })
                            .OrderBy(m => m.name)
                            .ToList<OmegaDbObject>();
                    }
                // This case matches "SQLSERVERLOG" and reads the SQL Server log rule table.
                case "SQLSERVERLOG":
                    {
                        return PelvatraComplianceAutomator_COPIA
                            .Query<OmegaSDKRuleSQLServerLogTable, OmegaSDKRuleTable>()
                            .Select(m =>
                            {
                                // Each item is labelled "SQLSERVERLOG". The other fields come from
                                // the row and its record_header exactly as in the other cases.
                                return new OmegaDbObject
                                {
                                    uuid = m.uuid,
                                    create_time_utc = m.record_header.create_time_utc,
                                    create_domain = m.record_header.create_domain,
                                    create_user = m.record_header.create_user,
                                    modify_time_utc = m.record_header.modify_time_utc,
                                    modify_domain = m.record_header.modify_domain,
                                    modify_user = m.record_header.modify_user,
                                    bundled = m.bundled,
                                    name = m.name,
                                    description = m.description,
                                    folderPath = m.folderPath,
                                    type = "SQLSERVERLOG"
                                };
                            })
                            .OrderBy(m => m.name)
                            .ToList<OmegaDbObject>();
                    }
                // This case matches "MICROSOFT365AUDITLOG". Digits are not changed by ToUpper, so
                // the request must contain "365".
                case "MICROSOFT365AUDITLOG":
                    {
                        return PelvatraComplianceAutomator_COPIA
                            .Query<OmegaSDKRuleMicrosoft365AuditLogTable, OmegaSDKRuleTable>()
                            .Select(m =>
                            {
                                // Each item is labelled "MICROSOFT365AUDITLOG" and gets the same
                                // base fields as every other branch.
                                return new OmegaDbObject
                                {
                                    uuid = m.uuid,
                                    create_time_utc = m.record_header.create_time_utc,
                                    create_domain = m.record_header.create_domain,
                                    create_user = m.record_header.create_user,
                                    modify_time_utc = m.record_header.modify_time_utc,
                                    modify_domain = m.record_header.modify_domain,
                                    modify_user = m.record_header.modify_user,
                                    bundled = m.bundled,
                                    name = m.name,
                                    description = m.description,
                                    folderPath = m.folderPath,
                                    type = "MICROSOFT365AUDITLOG"
                                };
                            })
                            .OrderBy(m => m.name)
                            .ToList<OmegaDbObject>();
                    }
                // This case matches "WINDOWSNETWORKSHARE" and reads the Windows network share rule
                // table.
                case "WINDOWSNETWORKSHARE":
                    {
                        return PelvatraComplianceAutomator_COPIA
                            .Query<OmegaSDKRuleWindowsNetworkShareTable, OmegaSDKRuleTable>()
                            .Select(m =>
                            {
                                // Each item is labelled "WINDOWSNETWORKSHARE"; the record fields
                                // are copied unchanged.
                                return new OmegaDbObject
                                {
                                    uuid = m.uuid,
                                    create_time_utc = m.record_header.create_time_utc,
                                    create_domain = m.record_header.create_domain,
                                    create_user = m.record_header.create_user,
                                    modify_time_utc = m.record_header.modify_time_utc,
                                    modify_domain = m.record_header.modify_domain,
                                    modify_user = m.record_header.modify_user,
                                    bundled = m.bundled,
                                    name = m.name,
                                    description = m.description,
                                    folderPath = m.folderPath,
                                    type = "WINDOWSNETWORKSHARE"
                                };
                            })
                            .OrderBy(m => m.name)
                            .ToList<OmegaDbObject>();
                    }
                // This case matches "VMWARELOG". It is a different case from "VMWAREEVENT" below,
                // and the two read different tables.
                case "VMWARELOG":
                    {
                        return PelvatraComplianceAutomator_COPIA
                            .Query<OmegaSDKRuleVMwareLogTable, OmegaSDKRuleTable>()
                            .Select(m =>
                            {
                                // Each item is labelled "VMWARELOG".
                                return new OmegaDbObject
                                {
                                    uuid = m.uuid,
                                    create_time_utc = m.record_header.create_time_utc,
                                    create_domain = m.record_header.create_domain,
                                    create_user = m.record_header.create_user,
                                    modify_time_utc = m.record_header.modify_time_utc,
                                    modify_domain = m.record_header.modify_domain,
                                    modify_user = m.record_header.modify_user,
                                    bundled = m.bundled,
                                    name = m.name,
                                    description = m.description,
                                    folderPath = m.folderPath,
                                    type = "VMWARELOG"
                                };
                            })
                            .OrderBy(m => m.name)
                            .ToList<OmegaDbObject>();
                    }
                // This case matches "VMWAREEVENT" and reads the VMware event rule table. It is the
                // last named case, so any other value falls through to the default branch.
                case "VMWAREEVENT":
                    {
                        return PelvatraComplianceAutomator_COPIA
                            .Query<OmegaSDKRuleVMwareEventTable, OmegaSDKRuleTable>()
                            .Select(m =>
                            {
                                // Each item is labelled "VMWAREEVENT", with the same base fields
                                // as every other branch.
                                return new OmegaDbObject
                                {
                                    uuid = m.uuid,
                                    create_time_utc = m.record_header.create_time_utc,
                                    create_domain = m.record_header.create_domain,
                                    create_user = m.record_header.create_user,
                                    modify_time_utc = m.record_header.modify_time_utc,
                                    modify_domain = m.record_header.modify_domain,
                                    modify_user = m.record_header.modify_user,
                                    bundled = m.bundled,
                                    name = m.name,
                                    description = m.description,
                                    folderPath = m.folderPath,
                                    type = "VMWAREEVENT"
                                };
                            })
                            .OrderBy(m => m.name)
                            .ToList<OmegaDbObject>();
                    }
                // The default branch catches any value that matches no label after upper-casing,
                // such as "foo" or a string of spaces. It never sees null or empty input, because
                // those were turned into "*" above.
                default:
                    // The caller's own string is passed, not the upper-cased one, so a request for
                    // "foo" is reported as 'foo'.
                    throw new MyUserException("Rule type '{0}' is not supported", type);
            }
        }
    }
}
