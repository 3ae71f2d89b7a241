/*
 * Extends the parsed TextError reply with merge counts for supplied, added and updated numbers.
 */
using System.Xml.Linq;

namespace IxleLia.DataTypes
{
    public class MergeSendResponse : TextError
    {
        #region Properties

        public int NumbersSupplied { get; set; }
        public int NumbersAdded { get; set; }
        public int NumbersUpdated { get; set; }
        #endregion

        public MergeSendResponse(XElement element)
            : base(element)
        {
            // The counts are read only when the inherited Number is -1; otherwise all three stay
            // 0.
            if (Number == -1)
            {
                NumbersSupplied = element.GetElementValue("NumbersSupplied", -1);
                NumbersAdded = element.GetElementValue("NumbersAdded", -1);
                NumbersUpdated = element.GetElementValue("NumbersUpdated", -1);
            }
        }
    }
}
