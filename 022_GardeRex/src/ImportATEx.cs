using System;
using System.Collections.Generic;
using System.Linq;
using PelvatraComplianceAutomator_DATA;
using PelvatraComplianceAutomator_DATA.Models;
using PelvatraDataCommon;
using PelvatraOmegaCommon;

namespace GardeRex
{
    /// <summary>
    /// Fills rules from the older product's rule rows.
    /// </summary>
    static class ImportATEx
    {
        /// <summary>
        /// Copies the columns that every rule kind shares. Missing flags count as false; the
        /// counts stay null when absent.
        /// </summary>
        public static void FillRuleBaseInfo(this RSCache rc, OmegaSDKRuleTable rule, Guid rule_type)
        {
            rule.rule_type = rule_type;
            rule.description = rc.dictCol2Val.GetStringValue("DESCRIPTION");
            rule.folderPath = rc.dictCol2Val.GetStringValue("FOLDER")?.Trim('\\');
            rule.console_comment = rc.dictCol2Val.GetStringValue("CONSOLE_COMMENT");
            rule.save_to_apu = (rc.dictCol2Val.GetIntValue("HAS_PREDICTOR") ?? 0) > 0;
            rule.logeach = (rc.dictCol2Val.GetIntValue("LOGEACH") ?? 0) > 0;
            rule.logeach_after = rc.dictCol2Val.GetIntValue("LOGEACH_AFTER");
            rule.check_occurrence = (rc.dictCol2Val.GetIntValue("CHECK_OCCURRENCE") ?? 0) > 0;
            rule.occurrence = rc.dictCol2Val.GetIntValue("OCCURRENCE");
            rule.reset_after = rc.dictCol2Val.GetIntValue("RESET_AFTER");
        }

        /// <summary>
        /// A JSON rule as a script rule: RULE_DEF_1 is the script, RULE_DEF_2 the timeout and
        /// whether a timeout breaks the rule (tab-separated, three columns), RULE_DEF_3 the
        /// parameters as tab-separated name/value pairs, which replace the rule's parameters.
        /// False when there is no script.
        /// </summary>
        public static bool ImportPS(this RSCache rc, OmegaSDKRuleTable rule, PelvatraComplianceAutomator_DataContext context)
        {
            OmegaSDKRulePSTable r = rule as OmegaSDKRulePSTable;
            r.script = rc.dictCol2Val.GetStringValue("RULE_DEF_1");
            if (string.IsNullOrEmpty(r.script))
                return false;

            string def = rc.dictCol2Val.GetStringValue("RULE_DEF_2");
            if (!string.IsNullOrEmpty(def))
            {
                string[] cols = Array.ConvertAll(def.Split('\t'), p => p.Trim());
                if (cols.Length == 3)
                {
                    r.timeout = cols.GetIntValue(0);
                    r.broken_if_timeout = cols.GetBoolValue(1) ?? false;
                }
            }

            def = rc.dictCol2Val.GetStringValue("RULE_DEF_3");
            if (!string.IsNullOrEmpty(def))
            {
                List<string> cols = def.Split('\t').ToList();
                if (r.omegasdkrulepsparams == null)
                    r.omegasdkrulepsparams = new List<OmegaSDKRulePSParamTable>();
                else
                {
                    foreach (OmegaSDKRulePSParamTable p in r.omegasdkrulepsparams.ToList())
                        context.Entry(p).State = System.Data.Entity.EntityState.Deleted;
                }
                for (int i = 0; i + 1 < cols.Count; i += 2)
                    r.omegasdkrulepsparams.Add(new OmegaSDKRulePSParamTable { uuid = Guid.NewGuid(), mother_uuid = r.uuid, name = cols[i], value = cols[i + 1], type = 0 });
            }
            return true;
        }
    }
}
