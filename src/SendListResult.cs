/*
 * Reads a send list's member count and send time from child elements, with -1 and
 * DateTime.MinValue as defaults.
 */
using System;
using System.Xml.Linq;

namespace IxleLia.DataTypes
{
    public class SendListResult
    {
        public int MemberCount { get; set; }
        public DateTime SendTime { get; set; }

        public SendListResult(XElement xElement)
        {
            MemberCount = xElement.GetElementValue("MemberCount", -1);
            SendTime = xElement.GetElementValue("SendTime", DateTime.MinValue);
        }
    }
}
