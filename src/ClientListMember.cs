/*
 * Carries one client list entry, built either empty with blank strings and DateTime.MinValue or
 * from a DataRow whose columns are read by name.
 */
using System;
using System.Runtime.Serialization;

namespace IxleLia.DataTypes
{
    [DataContract]
    public class ClientListMember
    {
        [DataMember]
        public string CellNumber { get; set; }

        [DataMember]
        public string Carrier { get; set; }

        [DataMember]
        public string Keyword { get; set; }

        [DataMember]
        public DateTime ActualOptInDate { get; set; }

        public ClientListMember()
        {
            CellNumber = string.Empty;
            Carrier = string.Empty;
            Keyword = string.Empty;
            ActualOptInDate = DateTime.MinValue;
        }

        public ClientListMember(System.Data.DataRow dr)
        {
            // Each column is read through GetFieldValue, passing the same blank or MinValue
            // default the parameterless constructor sets.
            CellNumber = dr.GetFieldValue("CellNumber", string.Empty);
            Carrier = dr.GetFieldValue("Carrier", string.Empty);
            Keyword = dr.GetFieldValue("Keyword", string.Empty);
            ActualOptInDate = dr.GetFieldValue("ActualOptInDate", DateTime.MinValue);
        }
    }
}
