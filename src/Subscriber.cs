/*
 * Builds a subscriber record either from a DataRow or from an XElement. In the DataRow path each
 * column is optional, and an absent column yields an empty string, -1 or DateTime.MinValue. The
 * XElement path reads values through GetElementValue with the same kinds of fallbacks. In both
 * paths the join source text is parsed case-insensitively into FromCode, and UNKNOWN is used when
 * parsing fails. The XElement path sets no Active, SendID, QuitDate, QuitFrom or QuitBecause, so
 * those keep their type defaults.
 */
using System;
using System.Xml.Linq;
using System.Data;


namespace IxleLia.DataTypes
{
    public class Subscriber
    {
        public bool Active { get; set; }
        public string SubscriptionID { get; set; }
        public string CellNumber { get; set; }
        public string Carrier { get; set; }
        public DateTime JoinDate { get; set; }
		public FromCode JoinedFrom { get; set; }
        public int MonthlyDownlodCount { get; set; }
        public string LastSendStatus { get; set; }
        public DateTime LastSendDate { get; set; }
        public int SendID { get; set; }
        public DateTime QuitDate { get; set; }
        public FromCode QuitFrom { get; set; }

        public string QuitBecause { get; set; }

        public string SubscriberName { get; set; }

        /// <summary>
        /// Every member keeps its type default: null strings, false, 0, DateTime.MinValue and
        /// FromCode.UNKNOWN.
        /// </summary>
        public Subscriber()
        {
         }
        public Subscriber(DataRow dr)
        {
            // Active depends on whether the table has a QuitDate column, not on this row's value,
            // so a DBNull QuitDate still gives false when the column exists.
            this.Active = !dr.Table.Columns.Contains("QuitDate");
            // A present string column holding DBNull gives null here, not an empty string.
            this.SubscriptionID = !dr.Table.Columns.Contains("SubscriptionID") ?
                string.Empty : dr.Field<string>("SubscriptionID");
            this.CellNumber = !dr.Table.Columns.Contains("CellNumber") ?
                string.Empty : dr.Field<string>("CellNumber");
            this.Carrier = !dr.Table.Columns.Contains("Carrier") ?
                string.Empty : dr.Field<string>("Carrier");
            this.JoinDate = !dr.Table.Columns.Contains("JoinDate") ?
                DateTime.MinValue : dr.Field<DateTime>("JoinDate");
            // A DBNull SendID, LastSendDate or QuitDate takes the fallback; a DBNull JoinDate or
            // MonthlyDownlodCount throws.
            this.SendID = !dr.Table.Columns.Contains("SendID") ?
                -1 : dr.Field<Int32?>("SendID") ?? -1;
            this.SubscriberName = !dr.Table.Columns.Contains("SubscriberName") ?
                string.Empty : dr.Field<string>("SubscriberName");
            this.MonthlyDownlodCount = !dr.Table.Columns.Contains("MonthlyDownlodCount") ?
                -1 : dr.Field<Int32>("MonthlyDownlodCount");
            this.LastSendStatus = !dr.Table.Columns.Contains("LastSendStatus") ?
                string.Empty : dr.Field<string>("LastSendStatus");
            this.LastSendDate = !dr.Table.Columns.Contains("LastSendDate") ?
                DateTime.MinValue : dr.Field<DateTime?>("LastSendDate") ?? DateTime.MinValue;
            this.QuitDate = !dr.Table.Columns.Contains("QuitDate") ?
                DateTime.MinValue : dr.Field<DateTime?>("QuitDate") ?? DateTime.MinValue;
            this.QuitBecause = !dr.Table.Columns.Contains("QuitBecause") ?
                string.Empty : dr.Field<string>("QuitBecause");
            string fromText = !dr.Table.Columns.Contains("JoinFrom") ?
                string.Empty : dr.Field<string>("JoinFrom");
            FromCode fromCode;
            // The true argument ignores case, so "api" parses to API; empty text fails and becomes
            // UNKNOWN, while numeric text such as "2" also parses, giving API.
            if (!Enum.TryParse<FromCode>(fromText, true, out fromCode))
                fromCode = FromCode.UNKNOWN;
            this.JoinedFrom = fromCode;
            // fromCode is reused: TryParse overwrites it through its out argument, so the
            // JoinedFrom value already stored is not carried into QuitFrom.
            fromText = !dr.Table.Columns.Contains("QuitFrom") ?
                 string.Empty : dr.Field<string>("QuitFrom");
            if (!Enum.TryParse<FromCode>(fromText, true, out fromCode))
                fromCode = FromCode.UNKNOWN;
            this.QuitFrom = fromCode;
        }

        public Subscriber(XElement xElement)
        {
            // A child that exists but fails conversion, such as MonthlyDownlodCount "abc", gets
            // the same fallback as a missing child, because GetElementValue catches the conversion
            // error.
            this.SubscriptionID = xElement.GetElementValue("SubscriptionID", String.Empty);
            this.CellNumber = xElement.GetElementValue("CellNumber", String.Empty);
            this.Carrier = xElement.GetElementValue("Carrier", String.Empty);
            this.JoinDate = xElement.GetElementValue("JoinDate", DateTime.MinValue);
            FromCode joinedFrom;
            // The XML child is named JoinedFrom, while the DataRow column is JoinFrom.
            if (!Enum.TryParse<FromCode>(xElement.GetElementValue("JoinedFrom", String.Empty),
                true, out joinedFrom))
                joinedFrom = FromCode.UNKNOWN;
            this.JoinedFrom = joinedFrom;
            this.MonthlyDownlodCount = xElement.GetElementValue("MonthlyDownlodCount", -1);
            this.SubscriberName = xElement.GetElementValue("SubscriberName", String.Empty);

            this.LastSendStatus = xElement.GetElementValue("LastSendStatus", String.Empty);
            this.LastSendDate = xElement.GetElementValue("LastSendDate", DateTime.MinValue);
        }
    }
}
