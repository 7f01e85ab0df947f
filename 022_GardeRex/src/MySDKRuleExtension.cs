/*
 * Computes a rule's checksum by testing the rule against a fixed list of rule classes and, on the
 * first match, calling calculateCheckSum with the rule cast to that class. A rule of any unlisted
 * type ends in an exception.
 */
using PelvatraCommon;
using PelvatraComplianceAutomator_DATA;
using PelvatraComplianceAutomator_DATA.Models;
using PelvatraDataCommon;
using System;
using System.Data.Entity;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace GardeRex
{
    static class MySDKRuleExtension
    {
        /// <summary>
        /// The checks run top to bottom and the first one that matches decides the call. The cast
        /// narrows the static type, so the call binds to whatever calculateCheckSum the matched
        /// class exposes. A null rule matches no `is` test and so reaches the throw.
        /// </summary>
        public static String calculateCheckSum<T>(this T rule) where T : OmegaSDKRuleTable
        {

            if (rule is OmegaSDKRulePSTable)
                return (rule as OmegaSDKRulePSTable).calculateCheckSum();

            if (rule is OmegaSDKRuleWindowsComplianceTable)
                return (rule as OmegaSDKRuleWindowsComplianceTable).calculateCheckSum();

            if (rule is OmegaSDKRuleWindowsEventLogTable)
                return (rule as OmegaSDKRuleWindowsEventLogTable).calculateCheckSum();

            if (rule is OmegaSDKRuleWindowsFileLogTable)
                return (rule as OmegaSDKRuleWindowsFileLogTable).calculateCheckSum();

            if (rule is OmegaSDKRuleLINUXUnixFileLogTable)
                return (rule as OmegaSDKRuleLINUXUnixFileLogTable).calculateCheckSum();

            if (rule is OmegaSDKRuleSYSLOGTable)
                return (rule as OmegaSDKRuleSYSLOGTable).calculateCheckSum();

            if (rule is OmegaSDKRuleSQLServerLogTable)
                return (rule as OmegaSDKRuleSQLServerLogTable).calculateCheckSum();

            if (rule is OmegaSDKRuleMicrosoft365AuditLogTable)
                return (rule as OmegaSDKRuleMicrosoft365AuditLogTable).calculateCheckSum();

            if (rule is OmegaSDKRuleWindowsNetworkShareTable)
                return (rule as OmegaSDKRuleWindowsNetworkShareTable).calculateCheckSum();

            if (rule is OmegaSDKRuleVMwareLogTable)
                return (rule as OmegaSDKRuleVMwareLogTable).calculateCheckSum();

            if (rule is OmegaSDKRuleVMwareEventTable)
                return (rule as OmegaSDKRuleVMwareEventTable).calculateCheckSum();

            // Adding a rule class means adding a branch above this line, or its rules fail here.
            throw new MyUserException("Not implemented");
        }
    }           
}
