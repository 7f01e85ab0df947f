/*
 * Looks up, deletes and renames rules stored in the database, opening a fresh data context for
 * each call and disposing it before returning. Calls that write pass the caller's audit user into
 * the context through GetDbAuditUser, while the lookup passes null because it only reads. Each
 * method finds rules by name with GetRuleByName and commits its changes with a single SaveChanges.
 */
using PelvatraCommon;
using PelvatraComplianceAutomatorMarshal;
using PelvatraOmegaCommon;
using System;
using System.Net.Http;
using System.Xml.Serialization;
using System.Web.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Newtonsoft.Json.Linq;
using System.Data.Entity;
using PelvatraComplianceAutomator_DAL;
using PelvatraComplianceAutomator_DATA;
using Newtonsoft.Json;

namespace GardeRex
{
    public partial class OmegaWebApi : MyMarshalByRefObject, OmegaWebApiInterface
    {
        public OmegaRuleBase GetByName(string name)
        {
            using (PelvatraComplianceAutomator_DataContext context = PelvatraComplianceAutomator_DAL.PelvatraComplianceAutomator_COPIA.GetDbContext(null))
            {
                // A missing rule becomes a MyUserException carrying the requested name, rather
                // than a null result.
                var rule = context.GetRuleByName(name);
                if(rule == null)
                {
                    throw new MyUserException("Rule '{0}' does not exist", name);
                }
                // The translation runs inside the using block, so the context is still open while
                // the stored rule is converted.
                return rule.TranslateDbObject();
            }
        }

        public bool Delete(string name, OmegaDbAuditUser auditUser)
        {
            using (PelvatraComplianceAutomator_DataContext context = PelvatraComplianceAutomator_DAL.PelvatraComplianceAutomator_COPIA.GetDbContext(GetDbAuditUser(auditUser)))
            {
                var rule = context.GetRuleByName(name);
                // Marking the entry Deleted only schedules the removal; nothing reaches the
                // database until SaveChanges.
                context.Entry(rule).State = System.Data.Entity.EntityState.Deleted;
                context.SaveChanges();

                return true;
            }
        }

        public bool Delete(string[] names, OmegaDbAuditUser auditUser)
        {

            using (PelvatraComplianceAutomator_DataContext context = PelvatraComplianceAutomator_DAL.PelvatraComplianceAutomator_COPIA.GetDbContext(GetDbAuditUser(auditUser)))
            {
                foreach (var name in names)
                {
                    var rule = context.GetRuleByName(name);
                    context.Entry(rule).State = System.Data.Entity.EntityState.Deleted;
                }
                // One SaveChanges commits every marked rule together; an empty array commits
                // nothing and still returns true.
                context.SaveChanges();

                return true;
            }
        }

        public Guid Rename(string old_name, string new_name, OmegaDbAuditUser auditUser)
        {
            using (PelvatraComplianceAutomator_DataContext context = PelvatraComplianceAutomator_DAL.PelvatraComplianceAutomator_COPIA.GetDbContext(GetDbAuditUser(auditUser)))
            {
                var rule = context.GetRuleByName(old_name);
                rule.name = new_name;
                rule.record_header.Initialize(false, GetDbAuditUser(auditUser), false);
                // The checksum is computed after the new name and the refreshed header are set, so
                // it reflects the renamed rule.
                rule.record_header.md5_checksum = rule.calculateCheckSum();
                context.SaveChanges();

                return rule.uuid;
            }
        }
    }

}
