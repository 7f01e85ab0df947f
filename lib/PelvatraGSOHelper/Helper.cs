using System;
using System.Linq;
using PelvatraGSO_DAL;
using PelvatraGSO_DATA;
using PelvatraGSO_DATA.Models;

namespace PelvatraGSOHelper
{
    /// <summary>
    /// The settings common to the product's modules, kept in the GSO database.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// The value of the setting, or null when it was never set.
        /// </summary>
        public static string GetCommonMobarStringValue(string key)
        {
            using (PelvatraGSO_DataContext context = PelvatraGSO_COPIA.GetDbContext())
            {
                return context.omegacommonsettings.Where(m => m.key_name == key).Select(m => m.key_value).FirstOrDefault();
            }
        }

        /// <summary>
        /// Stores the value of the setting, adding the setting when it is new.
        /// </summary>
        public static void SetCommonMobarStringValue(string key, string value)
        {
            using (PelvatraGSO_DataContext context = PelvatraGSO_COPIA.GetDbContext())
            {
                OmegaCommonSettingTable row = context.omegacommonsettings.FirstOrDefault(m => m.key_name == key);
                bool isNew = row == null;
                if (isNew)
                {
                    row = new OmegaCommonSettingTable { uuid = Guid.NewGuid(), key_name = key };
                    context.omegacommonsettings.Add(row);
                }
                row.key_value = value;
                row.record_header.Initialize(isNew);
                row.record_header.md5_checksum = row.calculateCheckSum();
                context.SaveChanges();
            }
        }
    }
}
