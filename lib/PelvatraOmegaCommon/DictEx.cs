using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace PelvatraOmegaCommon
{
    /// <summary>
    /// Reads a value from a row's columns, from the fields of a split line, or from a child
    /// element (else attribute) of an XML node. A value that is absent or does not convert is
    /// null.
    /// </summary>
    public static class DictEx
    {
        public static string GetStringValue(this Dictionary<string, string> dict, string key)
        {
            return dict.TryGetValue(key, out string value) ? value : null;
        }

        public static string GetStringValue(this string[] fields, int index)
        {
            return index >= 0 && index < fields.Length ? fields[index] : null;
        }

        public static string GetStringValue(this XmlNode node, string name)
        {
            return node?[name]?.InnerText ?? node?.Attributes?[name]?.Value;
        }

        public static int? GetIntValue(this Dictionary<string, string> dict, string key)
        {
            return ToInt(dict.GetStringValue(key));
        }

        public static int? GetIntValue(this string[] fields, int index)
        {
            return ToInt(fields.GetStringValue(index));
        }

        public static int? GetIntValue(this XmlNode node, string name)
        {
            return ToInt(node.GetStringValue(name));
        }

        public static Guid? GetGuidValue(this Dictionary<string, string> dict, string key)
        {
            return Guid.TryParse(dict.GetStringValue(key), out Guid value) ? value : (Guid?)null;
        }

        public static Guid? GetGuidValue(this string[] fields, int index)
        {
            return Guid.TryParse(fields.GetStringValue(index), out Guid value) ? value : (Guid?)null;
        }

        /// <summary>
        /// A number is true when it is not zero; otherwise "true" or "false".
        /// </summary>
        public static bool? GetBoolValue(this string[] fields, int index)
        {
            string value = fields.GetStringValue(index);
            if (ToInt(value) is int number)
                return number != 0;
            return bool.TryParse(value?.Trim(), out bool flag) ? flag : (bool?)null;
        }

        public static double? GetDoubleValue(this string[] fields, int index)
        {
            return double.TryParse(fields.GetStringValue(index), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : (double?)null;
        }

        private static int? ToInt(string value)
        {
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number) ? number : (int?)null;
        }
    }
}
