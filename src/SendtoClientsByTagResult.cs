/*
 * Reads type, time frame and count from an XmlNode by first converting it to an XElement with
 * GetXElement; all three stay strings with empty text as the default, so Count is never parsed as
 * a number.
 */
using System.Runtime.Serialization;
using System.Xml;

namespace IxleLia.DataTypes
{
    [DataContract]
    public class SendtoClientsByTagResult
    {
        #region Properties
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string TimeFrame { get; set; }
        [DataMember]
        public string Count { get; set; }
        #endregion

        public SendtoClientsByTagResult(XmlNode xmlNode)
        {
            var element = xmlNode.GetXElement();
            Type = element.GetElementValue("Type", string.Empty);
            TimeFrame = element.GetElementValue("TimeFrame", string.Empty);
            Count = element.GetElementValue("Count", string.Empty);
        }
    }
}
