/*
 * Represents one send-list member row, with a nullable date, send id and reason so a missing value
 * stays null rather than taking a sentinel.
 */
using System;
using System.Data;

namespace IxleLia.DataTypes
{


    public class SendListMember
    {
        #region Properties
        public string CellNumber { get; set; }
        public string Carrier { get; set; }
        public string Comment { get; set; }
        public string LastSendStatus { get; set; }
        public DateTime? LastSendDate { get; set; }
        public string CarrierName { get; set; }
        public int? SendID { get; set; }

        public string FinalStatus { get; set; }
        public int? Reason { get; set; }
        #endregion

        /// <summary>
        /// Leaves every property null.
        /// </summary>
        public SendListMember()
        { }

        public SendListMember(DataRow dr)
        {
            // Strings default to empty here, unlike in the parameterless constructor.
            CellNumber = dr.GetFieldValue("CellNumber", string.Empty);
            Carrier = dr.GetFieldValue("Carrier", string.Empty);
            Comment = dr.GetFieldValue("Comment", string.Empty);
            LastSendStatus = dr.GetFieldValue("LastSendStatus", string.Empty);
            // The explicit nullable type arguments let GetFieldValue take null as the default for
            // these three columns.
            LastSendDate = dr.GetFieldValue<DateTime?>("LastSendDate", null);
            CarrierName = dr.GetFieldValue("CarrierName", string.Empty);
            SendID = dr.GetFieldValue<int?>("SendID", null);
            FinalStatus = dr.GetFieldValue("FinalStatus", string.Empty);
            Reason = dr.GetFieldValue<int?>("Reason", null);
        }
    }
}
