using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Renvenor.BRAVEBEX.ConfigEditor.Defs
{
    /// <summary>
    /// The verification rules of a document, as its XML holds them.
    /// </summary>
    public class VerificationRules
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(VerificationRules));

        public List<Rule> Rows { get; set; }

        public VerificationRules()
        {
            Rows = new List<Rule>();
        }

        public VerificationRules(List<Rule> rows)
        {
            Rows = rows;
        }

        /// <summary>
        /// The XML text of the rules.
        /// </summary>
        public string Serialize()
        {
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        /// <summary>
        /// The rules back from the XML text Serialize made.
        /// </summary>
        public List<Rule> DeserializeDataArray(string data)
        {
            using (StringReader reader = new StringReader(data))
            {
                return ((VerificationRules)serializer.Deserialize(reader)).Rows;
            }
        }

        /// <summary>
        /// The rules as the grid holds them now, in a new list; null when there is no list.
        /// </summary>
        public List<Rule> CreateListFromGrid(List<Rule> gridRows)
        {
            return gridRows == null ? null : new List<Rule>(gridRows);
        }
    }
}
