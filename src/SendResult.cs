/*
 * Holds the outcome of sending to one number; the constructor sets -1, empty strings and
 * SendStatus.Unknown so unset fields stand apart from parsed ones.
 */
using System.Runtime.Serialization;

namespace IxleLia.DataTypes
{
    [DataContract]
    public class SendResult
    {
        #region Properties
        [DataMember]
        public int MessageID { get; set; }

        [DataMember]
        public string CellNumber { get; set; }

        [DataMember]
        public SendStatus Status { get; set; }

        [DataMember]
        public string StatusNote { get; set; }
        #endregion

        public SendResult()
        {
            MessageID = -1;
            CellNumber = string.Empty;
            Status = SendStatus.Unknown;
            StatusNote = string.Empty;
        }
    }
}
