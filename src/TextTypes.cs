/*
 * Declares enums for send sources, operation outcomes, send types and send status; only SendStatus
 * is marked for data contract serialization. Also declares extension helpers that move between
 * XmlNode and XElement and read typed values with fallbacks. GetElementValue and GetAttributeValue
 * convert text with the invariant culture and return the caller's default on any exception. Every
 * XML read in this document's data types goes through GetElementValue.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.Data;
using System.Globalization;

namespace IxleLia.DataTypes
{
    public enum FromCode
    {
        UNKNOWN,
        MO,
        API,
        SOAP,
        NMCC
    }
    public enum OperationSuccess
    {
        UNKNOWN,
        OK,
        PARTIAL,
        NO
    }
    public enum TextSendType
    {
        UNKNOWN,
        MESSAGE,
        MSGX,
        SOAPMESSAGE,
        MOQUEUE,
        DSENDER,
        QSENDER,
        POST
    }
    [DataContract()]
    public enum SendStatus
    {
        [EnumMember()]
        Unknown,
        [EnumMember()]
        Sent,
        [EnumMember()]
        NotSent,
        [EnumMember()]
        Queued
    }
    public static class MyExtensions
    {
        public static XElement GetXElement(this XmlNode node)
        {
            // Disposing the writer at the end of the using completes the write into the empty
            // XDocument before Root is read.
            XDocument xDoc = new XDocument();
            using (XmlWriter xmlWriter = xDoc.CreateWriter())
                node.WriteTo(xmlWriter);
            return xDoc.Root;
        }

        public static T GetElementValue<T>(this XElement parent, string elementId, T defaultValue)
    where T : IConvertible
        {
            try
            {
                XElement elem = parent.Element(elementId);
                // The invariant culture makes "3.5" convert to 3.5 whatever the thread culture;
                // text such as "abc" for an int throws, and the catch returns defaultValue.
                return (elem == null) ? defaultValue : (T)Convert.ChangeType(elem.Value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static T GetAttributeValue<T>(this XElement parent, string attributeId, T defaultValue)
            where T : IConvertible
        {
            try
            {
                XAttribute attr = parent.Attribute(attributeId);
                // A missing attribute leaves attr null, and the resulting exception is caught, so
                // the default comes back just as it does for unconvertible text.
                return (T)Convert.ChangeType(attr.Value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch
            {
                return defaultValue;
            }
        }
        public static XmlNode GetXmlNode(this XElement element)
        {
            using (XmlReader xReader = element.CreateReader())
            {
                XmlDocument xDoc = new XmlDocument();
                // The XmlDocument is loaded from the element's reader, so it holds a copy of the
                // element as its document element; the document itself is returned, not that
                // element.
                xDoc.Load(xReader);
                return xDoc;
            }
        }

		public static T GetFieldValue<T>(this DataRow dr, string column, T defaultValue)
		{
			// No exception is caught here: the default applies only when the column is missing,
			// and a present DBNull with a non-nullable T throws.
			return dr.Table.Columns.Contains(column) ? dr.Field<T>(column) : defaultValue;
		}

    }

}
