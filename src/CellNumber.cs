/*
 * Holds a phone number with its carrier code, carrier name, cell flag and a length-capped comment,
 * and offers a static formatter for display. The text constructors chain down to the four-argument
 * one, which sets CellPhone true; the XML constructor runs that chain first and then overwrites
 * the fields from the element.
 */
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace IxleLia.DataTypes
{
    [DataContract]
    public class CellNumber
    {
        #region Private Data
        [DataMember]
        private string _comment;
        #endregion
        #region Properties

        [DataMember]
        public string Number { get; set; }

        [DataMember]
        public string CarrierCode { get; set; }

        [DataMember]
        public string CarrierName { get; set; }

        [DataMember]
        public bool CellPhone { get; set; }

        [DataMember]
        public string Comment
        {
            get { return _comment; }
            set
            {
                // A null comment is stored as an empty string and longer text is cut to its first
                // 50 characters, so Comment is never null after assignment.
                _comment = value == null ? string.Empty : (value.Length <= 50 ? value : value.Substring(0, 50));
            }
        }
        #endregion

        public CellNumber()
            : this(string.Empty)
        {
        }

        public CellNumber(string number)
            : this(number, string.Empty)
        {
        }

        public CellNumber(string number, string carrierCode)
            : this(number, carrierCode, string.Empty, string.Empty)
        {
        }

        public CellNumber(string number, string carrierCode, string comment)
            : this(number, carrierCode, string.Empty, comment)
        {
        }

        public CellNumber(string number, string carrierCode, string carrierName, string comment)
        {
            CellPhone = true;
            Number = number;
            CarrierCode = carrierCode;
            CarrierName = carrierName;
            Comment = comment;
        }
        public CellNumber(XElement phoneElement)
            : this()
        {
            // CellPhone is true only when the Result element, upper-cased, equals OK, so ok and Ok
            // also count; the comment stays empty from the chained constructor.
            CellPhone = phoneElement.GetElementValue("Result", string.Empty).ToUpper() == "OK";
            Number = phoneElement.GetElementValue("PhoneNumber", string.Empty);
            CarrierCode = phoneElement.GetElementValue("CarrierCode", string.Empty);
            CarrierName = phoneElement.GetElementValue("CarrierName", string.Empty);
        }

        public static string FormattedCellNumber(string phoneNumber)
        {
            phoneNumber = phoneNumber ?? string.Empty;
            string formattedNumber = Regex.Replace(phoneNumber, "[^0-9]", "");
            // Strips every non-digit and then every leading 0 or 1; for example +1 (555) 123-4567
            // becomes 15551234567, then 5551234567, which the 10-digit branch turns into (555)
            // 123-4567.
            formattedNumber = formattedNumber.TrimStart(new char[] { '0', '1' });

            if (formattedNumber.Length > 10)
            {
                formattedNumber = formattedNumber.Substring(0, 10);
            }

            // Seven digits become 555-1234 style; any length other than 7 or 10 comes back as bare
            // digits, and a null input yields an empty string.
            if (formattedNumber.Length == 7)
            {
                formattedNumber = $"{formattedNumber.Substring(0, 3)}-{formattedNumber.Substring(3, 4)}";
            }
            else if (formattedNumber.Length == 10)
            {
                formattedNumber = $"({formattedNumber.Substring(0, 3)}) {formattedNumber.Substring(3, 3)}-{formattedNumber.Substring(6, 4)}";
            }

            return formattedNumber;
        }
    }
}
