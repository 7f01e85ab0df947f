using System.Collections.Generic;

namespace PelvatraOmegaRTInfo
{
    /// <summary>
    /// A product of the Omega family: its vendor name, as rules and licences name it, and the
    /// prefix of its rule-store assembly (empty for the baseline, whose rules the Omega database
    /// holds).
    /// </summary>
    public class VendorInfo
    {
        public string name { get; set; }
        public string abbrev { get; set; }

        public static List<VendorInfo> GetVendors()
        {
            return new List<VendorInfo>
            {
                new VendorInfo { name = "Pelvatra Omega Baseline", abbrev = "" },
                new VendorInfo { name = "Pelvatra Compliance Automator", abbrev = "PelvatraComplianceAutomator" },
                new VendorInfo { name = "Pelvatra Omega Web Defender", abbrev = "PelvatraOmegaWebDefender" },
                new VendorInfo { name = "Pelvatra Omega for SQL Server", abbrev = "PelvatraOmegaforSQLServer" },
                new VendorInfo { name = "Pelvatra Omega for Oracle", abbrev = "PelvatraOmegaforOracle" },
                new VendorInfo { name = "Pelvatra Omega for Active Directory", abbrev = "PelvatraOmegaforActiveDirectory" },
                new VendorInfo { name = "Pelvatra Omega for SNMP", abbrev = "PelvatraOmegaforSNMP" },
                new VendorInfo { name = "Pelvatra Omega for VMware", abbrev = "PelvatraOmegaforVMware" },
                new VendorInfo { name = "Pelvatra Omega for Exchange", abbrev = "PelvatraOmegaforExchange" },
            };
        }
    }
}
