using System;
using System.Collections.Generic;

namespace PelvatraOmegaCommon
{
    /// <summary>
    /// What a product's rule-store plug-in offers its host across the boundary of the
    /// application domain that the host loads it into (PelvatraOmegaDataCommon.OmegaDomain).
    /// </summary>
    public interface OmegaWebApiInterface
    {
        /// <summary>
        /// Takes the host that the plug-in's jobs report to.
        /// </summary>
        void Initialize(DomainHost host);

        /// <summary>
        /// Logs the plug-in's work into the host's log folder; with bImportant its warnings and
        /// errors also go to the folder's IMPORTANT.txt.
        /// </summary>
        void ConfigureLogger(string logPath, string engine, bool bImportant = true);

        List<OmegaDbObject> GetList(string type);

        OmegaRuleBase GetByName(string name);

        bool Delete(string name, OmegaDbAuditUser auditUser);

        bool Delete(string[] names, OmegaDbAuditUser auditUser);

        Guid Rename(string old_name, string new_name, OmegaDbAuditUser auditUser);

        bool ImportWindowsEventRules(string xmlPath, bool bOverwrite, bool bSimulate, List<string> names);

        bool ImportATRules(string xmlPath, bool bOverwrite, bool bSimulate, List<string> usedRuleNames, List<Guid> excludeUuids,
            List<string> explictObjects, List<string> implicitObjects, string suffix);

        void ExportRules(string folder);
    }

    /// <summary>
    /// The host's side of a plug-in: it lives in the host's domain and receives the summary of
    /// the plug-in's last import. Its auditUser stands for the host's user where a call names
    /// none.
    /// </summary>
    public class DomainHost : MarshalByRefObject
    {
        private readonly bool keepAlive;

        public ImportBKUSummary bku { get; set; }
        public OmegaDbAuditUser auditUser { get; }

        public DomainHost() : this(null, null, true)
        {
        }

        /// <param name="keepAlive">the host stays reachable however long the plug-in works</param>
        public DomainHost(ImportBKUSummary bku, OmegaDbAuditUser auditUser, bool keepAlive)
        {
            this.bku = bku ?? new ImportBKUSummary();
            this.auditUser = auditUser;
            this.keepAlive = keepAlive;
        }

        public override object InitializeLifetimeService()
        {
            return keepAlive ? null : base.InitializeLifetimeService();
        }
    }
}
