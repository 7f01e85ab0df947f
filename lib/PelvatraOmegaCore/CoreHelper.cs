using PelvatraCommon;

namespace PelvatraOmegaCore
{
    public static class CoreHelper
    {
        /// <summary>
        /// The plain text of a password as a backup of the older product stores it. A backup's
        /// passwords are encoded with Utilities.EncryptOrDecryptPassword under no account key;
        /// a value that is not encoded comes back as it is, and an empty one as empty.
        /// </summary>
        /// <param name="bRowValue">whether the password is a column of a row (true) or sits inside
        /// one, in an XML setting or a connection string (false); the encoding is the same</param>
        public static void DecodePassword(string encoded, ref string decoded, bool bRowValue = true)
        {
            decoded = Utilities.EncryptOrDecryptPassword(null, encoded, false) ?? string.Empty;
        }
    }
}
