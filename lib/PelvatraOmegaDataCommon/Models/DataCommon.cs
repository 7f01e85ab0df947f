namespace PelvatraOmegaDataCommon.Models
{
    public static class DataCommon
    {
        /// <summary>
        /// The kind of an item of the older product's advanced calendars (its TYPE column).
        /// </summary>
        public enum CALENDAR_ITEM_TYPE
        {
            SPECIFIC_DATE = 3,
        }
    }
}
