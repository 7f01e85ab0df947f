using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PelvatraOmegaCommon
{
    /// <summary>
    /// One row of a backup's row file (VALNEVO_*.xml): the root element holds one element per
    /// row, and each row one child element or attribute per column, named after the column.
    /// Characters that XML 1.0 does not allow (the \u0001 field separator) come as character
    /// references. The row's UUID column is its uuid.
    /// </summary>
    public class RSCache
    {
        public Guid uuid { get; set; }
        public Dictionary<string, string> dictCol2Val { get; } = new Dictionary<string, string>();

        public string GetStringValue(string column)
        {
            return dictCol2Val.GetStringValue(column);
        }

        public int? GetIntValue(string column)
        {
            return dictCol2Val.GetIntValue(column);
        }

        public Guid? GetGuidValue(string column)
        {
            return dictCol2Val.GetGuidValue(column);
        }

        /// <summary>
        /// The rows of a row file; none when the file does not exist. With a suffix, the key
        /// column of each row gets the suffix appended, and dictOld2NewName maps the old value to the
        /// new one.
        /// </summary>
        public static List<RSCache> ReadXml(string path, string suffix = null, string keyCol = null, Dictionary<string, string> dictOld2NewName = null)
        {
            var rows = new List<RSCache>();
            if (!File.Exists(path))
                return rows;

            var doc = new XmlDocument { XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(path, new XmlReaderSettings { CheckCharacters = false }))
                doc.Load(reader);

            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                    continue;

                var row = new RSCache();
                foreach (XmlAttribute attribute in node.Attributes)
                    row.dictCol2Val[attribute.Name] = attribute.Value;
                foreach (XmlNode column in node.ChildNodes)
                {
                    if (column.NodeType == XmlNodeType.Element)
                        row.dictCol2Val[column.Name] = column.InnerText;
                }
                row.uuid = row.GetGuidValue("UUID") ?? Guid.Empty;

                if (!string.IsNullOrEmpty(suffix) && !string.IsNullOrEmpty(keyCol) && !string.IsNullOrEmpty(row.GetStringValue(keyCol)))
                {
                    string oldValue = row.dictCol2Val[keyCol];
                    row.dictCol2Val[keyCol] = oldValue + suffix;
                    if (dictOld2NewName != null)
                        dictOld2NewName[oldValue] = oldValue + suffix;
                }
                rows.Add(row);
            }
            return rows;
        }
    }
}
