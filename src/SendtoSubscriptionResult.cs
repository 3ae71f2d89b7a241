/*
 * Keeps the given XmlNode in a private field that no member reads.
 */
using System.Xml;

namespace IxleLia.DataTypes
{
    public class SendtoSubscriptionResult
    {
        private XmlNode _xmlNode;
        public SendtoSubscriptionResult(XmlNode xmlNode)
        {
            _xmlNode = xmlNode;
        }
    }
}
