using System.IO;
using System.Xml.Serialization;

namespace LANSARAUtilityServices
{
    /// <summary>
    /// Reads XML into objects with XmlSerializer.
    /// </summary>
    public static class XMLConverter
    {
        /// <summary>
        /// Null or blank XML gives an empty T, so callers can enumerate the result straight away.
        /// </summary>
        public static T FromXml<T>(string xml) where T : new()
        {
            if (string.IsNullOrWhiteSpace(xml))
                return new T();

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
