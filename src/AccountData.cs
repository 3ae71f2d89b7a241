/*
 * Builds an account record from an XML element by reading eight named child elements. Each numeric
 * field passes -1, the short code an empty string and the time stamp DateTime.MinValue as the
 * default to GetElementValue, so those values mark data the element did not supply.
 */
using System;
using System.Xml.Linq;

namespace IxleLia.DataTypes
{
    public class AccountData
    {
        #region Properties
        public int Account { get; set; }
        public int SendsLeft { get; set; }
        public string ShortCode { get; set; }
        public int OptInLevel { get; set; }
        public DateTime TimeStamp { get; set; }
        public int TimeAdjust { get; set; }
        public int LastReceiveID { get; set; }
        public int LastSendID { get; set; }
        #endregion

        public AccountData(XElement acctElement)
        {
            Account = acctElement.GetElementValue("Account", -1);
            SendsLeft = acctElement.GetElementValue("SendsLeft", -1);
            ShortCode = acctElement.GetElementValue("ShortCode", string.Empty);
            OptInLevel = acctElement.GetElementValue("OptInLevel", -1);
            // TimeStamp and TimeAdjust are read separately, and nothing here applies the
            // adjustment to the stamp.
            TimeStamp = acctElement.GetElementValue("TimeStamp", DateTime.MinValue);
            TimeAdjust = acctElement.GetElementValue("TimeAdjust", -1);
            LastReceiveID = acctElement.GetElementValue("LastReceiveID", -1);
            LastSendID = acctElement.GetElementValue("LastSendID", -1);
        }
    }
}
