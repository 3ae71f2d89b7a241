/*
 * Represents one received message mapped from a DataRow; each property is filled only when the
 * row's table has a column of that exact name and otherwise keeps a -1, empty or DateTime.MinValue
 * default.
 */
using System;
using System.Data;

namespace IxleLia.DataTypes
{
    public class MOData
    {
        #region Properties
        public int ReceiveID { get; set; }
        public string CellNumber { get; set; }
        public string Keyword { get; set; }
        public string Message { get; set; }
        public DateTime DateReceived { get; set; }
        #endregion

        public MOData()
        {
            ReceiveID = -1;
            CellNumber = string.Empty;
            Keyword = string.Empty;
            Message = string.Empty;
            DateReceived = DateTime.MinValue;
        }

        public MOData(DataRow dr)
        {
            // ReceiveID and DateReceived are read as non-nullable value types, so when those
            // columns exist they must hold non-DBNull values or Field throws.
            ReceiveID = dr.Table.Columns.Contains("ReceiveID") ? dr.Field<int>("ReceiveID") : -1;
            CellNumber = dr.Table.Columns.Contains("CellNumber") ? dr.Field<string>("CellNumber") : string.Empty;
            Keyword = dr.Table.Columns.Contains("Keyword") ? dr.Field<string>("Keyword") : string.Empty;
            Message = dr.Table.Columns.Contains("Message") ? dr.Field<string>("Message") : string.Empty;
            DateReceived = dr.Table.Columns.Contains("DateReceived") ? dr.Field<DateTime>("DateReceived") : DateTime.MinValue;
        }
    }
}
