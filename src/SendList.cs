/*
 * Describes a named send list with its member count and send window, read from the Name attribute
 * and child elements, defaulting to empty text, -1 and DateTime.MinValue.
 */
using System;
using System.Xml.Linq;

namespace IxleLia.DataTypes
{
    public class SendList
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public DateTime SendStartTime { get; set; }
        public DateTime SendEndTime { get; set; }

        public SendList() { }

        public SendList(XElement sendList)
        {
            Name = sendList.GetAttributeValue("Name", string.Empty);
            Count = sendList.GetElementValue("Count", -1);
            SendStartTime = sendList.GetElementValue("SendStartTime", DateTime.MinValue);
            SendEndTime = sendList.GetElementValue("SendEndTime", DateTime.MinValue);
        }
    }
}
