/*
 * Adds list and member deletion counts to the parsed TextError reply, reading them whatever the
 * inherited error state.
 */
using System.Xml.Linq;

namespace IxleLia.DataTypes
{
    public class SendListDeleteResponse : TextError
    {
        public int ListCount { get; set; }
        public int MemberCount { get; set; }

        public SendListDeleteResponse(XElement element) : base(element)
        {
            ListCount = element.GetElementValue("ListCount", -1);
            MemberCount = element.GetElementValue("MemberCount", -1);
        }
    }
}
