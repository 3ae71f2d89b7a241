/*
 * Converts an XmlNode reply to an XElement and reads its Type, TimeFrame and Count children as
 * strings for a data contract. Each child is empty when missing.
 */
using System.Runtime.Serialization;
using System.Xml;

namespace IxleLia.DataTypes
{
	[DataContract()]
    public class SendToClientsResult 
    {
		[DataMember]
		public string Type { get; set; }
		[DataMember]
		public string TimeFrame { get; set; }
		[DataMember]
		public string Count { get; set; }
		public SendToClientsResult(XmlNode xmlNode)
        {
			var xResult = xmlNode.GetXElement();
			Type = xResult.GetElementValue("Type", string.Empty);
			TimeFrame = xResult.GetElementValue("TimeFrame", string.Empty);
			// Count stays text; it is never parsed as a number.
			Count = xResult.GetElementValue("Count", string.Empty);

		}

	}
}
