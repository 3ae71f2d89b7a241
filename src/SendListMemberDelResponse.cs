/*
 * Adds supplied and deleted number counts to the parsed TextError reply, defaulting each to -1 and
 * reading them without checking the inherited error state.
 */
using System.Xml.Linq;

namespace IxleLia.DataTypes
{
    public class SendListMemberDelResponse : TextError
    {
        public int NumbersSupplied { get; set; }
        public int NumbersDeleted { get; set; }

        public SendListMemberDelResponse(XElement element) : base(element)
        {
            NumbersSupplied = element.GetElementValue("NumbersSupplied", -1);
            NumbersDeleted = element.GetElementValue("NumbersDeleted", -1);
        }
    }
}
