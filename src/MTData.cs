/*
 * Represents one sent message mapped from a DataRow, checking that each column exists before
 * reading it and otherwise falling back to -1, empty text, DateTime.MinValue or
 * TextSendType.UNKNOWN.
 */
using System;
using System.Data;

namespace IxleLia.DataTypes
{
    public class MTData
    {
        #region Properties
        public int SendID { get; set; }
        public string CellNumber { get; set; }
        public string Carrier { get; set; }
        public DateTime DateSent { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        public TextSendType SendType { get; set; }
        #endregion

        public MTData()
        {
            SendID = -1;
            CellNumber = string.Empty;
            Carrier = string.Empty;
            DateSent = DateTime.MinValue;
            Status = string.Empty;
            Message = string.Empty;
            SendType = TextSendType.UNKNOWN;
        }

        public MTData(DataRow dr)
        {
            // SendID and DateSent are read as non-nullable, so present columns must not hold
            // DBNull.
            SendID = dr.Table.Columns.Contains("SendID") ? dr.Field<int>("SendID") : -1;
            CellNumber = dr.Table.Columns.Contains("CellNumber") ? dr.Field<string>("CellNumber") : string.Empty;
            Carrier = dr.Table.Columns.Contains("Carrier") ? dr.Field<string>("Carrier") : string.Empty;
            DateSent = dr.Table.Columns.Contains("DateSent") ? dr.Field<DateTime>("DateSent") : DateTime.MinValue;
            Status = dr.Table.Columns.Contains("Status") ? dr.Field<string>("Status") : string.Empty;
            Message = dr.Table.Columns.Contains("Message") ? dr.Field<string>("Message") : string.Empty;
            TextSendType sendType;
            // SendType is stored as text and parsed case-insensitively into TextSendType; a
            // missing column supplies an empty string, which fails to parse and gives UNKNOWN, as
            // does any other unparseable text.
            SendType = Enum.TryParse(dr.Table.Columns.Contains("SendType") ? dr.Field<string>("SendType") : string.Empty, true, out sendType) ? sendType : TextSendType.UNKNOWN ;
        }
    }
}
