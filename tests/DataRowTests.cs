/*
 * Checks the constructors that read one DataRow into ClientListMember, MOData, MTData,
 * SendListMember, TagObject and Subscriber. Rows come from the Row helper, so each test controls
 * which columns exist and what type each one has. The tests cover full rows, rows with no columns,
 * and rows whose typed columns hold DBNull, which Subscriber turns into fallbacks and MOData does
 * not.
 */
using System;
using System.Data;
using IxleLia.DataTypes;
using Xunit;

namespace IxleLia.DataTypes.Tests
{
    /// <summary>
    /// Job J5: rows of query results.
    /// </summary>
    public class DataRowTests
    {
        private static readonly DateTime Day = new DateTime(2024, 3, 1, 9, 0, 0);

        /// <summary>
        /// One row of a table whose columns take the types of the given values.
        /// </summary>
        private static DataRow Row(params (string Column, object Value)[] cells)
        {
            DataTable table = new DataTable();
            // A DBNull cell gets a string column, because its runtime type is DBNull; this is how
            // a null text cell is made.
            foreach (var cell in cells)
                table.Columns.Add(cell.Column, cell.Value == DBNull.Value ? typeof(string) : cell.Value.GetType());
            DataRow row = table.NewRow();
            foreach (var cell in cells)
                row[cell.Column] = cell.Value;
            // Adding the row makes it a member of its table; with no cells, the row belongs to a
            // table that has no columns, which the fallback tests use.
            table.Rows.Add(row);
            return row;
        }

        [Fact]
        public void Rows_LoadIntoTheirObjects()
        {
            ClientListMember client = new ClientListMember(Row(("CellNumber", "5551234567"), ("Carrier", "Tel"), ("Keyword", "OUT"), ("ActualOptInDate", Day)));
            Assert.Equal(("5551234567", "Tel", "OUT", Day), (client.CellNumber, client.Carrier, client.Keyword, client.ActualOptInDate));

            MOData mo = new MOData(Row(("ReceiveID", 4), ("CellNumber", "5551234567"), ("Keyword", "OUT"), ("Message", "out at home"), ("DateReceived", Day)));
            Assert.Equal((4, "5551234567", "OUT", "out at home", Day), (mo.ReceiveID, mo.CellNumber, mo.Keyword, mo.Message, mo.DateReceived));

            MTData mt = new MTData(Row(("SendID", 8), ("CellNumber", "5551234567"), ("Carrier", "Tel"), ("DateSent", Day), ("Status", "Sent"), ("Message", "Thanks"), ("SendType", "qsender")));
            // The SendType text qsender is expected to map to TextSendType.QSENDER despite its
            // case.
            Assert.Equal((8, "5551234567", "Tel", Day, "Sent", "Thanks", TextSendType.QSENDER), (mt.SendID, mt.CellNumber, mt.Carrier, mt.DateSent, mt.Status, mt.Message, mt.SendType));

            SendListMember member = new SendListMember(Row(("CellNumber", "5551234567"), ("Comment", "home"), ("LastSendDate", Day), ("SendID", 8), ("Reason", 0), ("FinalStatus", "Delivered")));
            Assert.Equal(("5551234567", "home", Day, 8, 0, "Delivered"), (member.CellNumber, member.Comment, member.LastSendDate, member.SendID, member.Reason, member.FinalStatus));

            TagObject tag = new TagObject(Row(("CellNumber", "5551234567"), ("ShortCode", "55555"), ("Keyword", "OUT"), ("Tag", "north"), ("AddDate", Day)));
            // No ID column is given, so ID is expected to be an empty string, while every other
            // field comes from the row.
            Assert.Equal((string.Empty, "5551234567", "55555", "OUT", "north", Day), (tag.ID, tag.CellNumber, tag.ShortCode, tag.Keyword, tag.Tag, tag.AddDate));
        }

        [Fact]
        public void Rows_WithoutTheirColumns_TakeFallbacks()
        {
            // A row with no columns, so every field must take its fallback instead of throwing.
            DataRow empty = Row();

            ClientListMember client = new ClientListMember(empty);
            Assert.Equal((string.Empty, DateTime.MinValue), (client.CellNumber, client.ActualOptInDate));
            MOData mo = new MOData(empty);
            // The fallbacks here are -1 for numbers, an empty string for text and
            // DateTime.MinValue for dates.
            Assert.Equal((-1, string.Empty, DateTime.MinValue), (mo.ReceiveID, mo.Message, mo.DateReceived));
            MTData mt = new MTData(empty);
            Assert.Equal((-1, string.Empty, TextSendType.UNKNOWN), (mt.SendID, mt.Status, mt.SendType));
            SendListMember member = new SendListMember(empty);
            // SendListMember differs: its date, send id and reason fall back to null, and only its
            // text falls back to an empty string.
            Assert.Equal((string.Empty, null, null, null), (member.Carrier, member.LastSendDate, member.SendID, member.Reason));
            TagObject tag = new TagObject(empty);
            Assert.Equal((string.Empty, DateTime.MinValue), (tag.Keyword, tag.AddDate));
            Subscriber subscriber = new Subscriber(empty);
            // With no QuitDate column, the subscriber counts as active.
            Assert.Equal((true, string.Empty, -1, -1, DateTime.MinValue, FromCode.UNKNOWN), (subscriber.Active, subscriber.CellNumber, subscriber.SendID, subscriber.MonthlyDownlodCount, subscriber.QuitDate, subscriber.QuitFrom));
        }

        [Fact]
        public void Subscriber_QuitDateColumnMarksInactive_AndFromCodesParse()
        {
            // JoinFrom mo is read as FromCode.MO, while the unrecognised QuitFrom fax gives
            // FromCode.UNKNOWN.
            Subscriber subscriber = new Subscriber(Row(("SubscriptionID", "S1"), ("CellNumber", "5551234567"), ("SendID", 8), ("JoinFrom", "mo"),
                ("QuitFrom", "fax"), ("QuitDate", Day), ("QuitBecause", "moved")));

            // A QuitDate column that holds a value marks the subscriber inactive.
            Assert.False(subscriber.Active);
            Assert.Equal(("S1", "5551234567", 8, Day, "moved"), (subscriber.SubscriptionID, subscriber.CellNumber, subscriber.SendID, subscriber.QuitDate, subscriber.QuitBecause));
            Assert.Equal((FromCode.MO, FromCode.UNKNOWN), (subscriber.JoinedFrom, subscriber.QuitFrom));

            // Nothing sent yet and not quit: null cells take the fallbacks.
            DataTable table = new DataTable();
            table.Columns.Add("SendID", typeof(int));
            table.Columns.Add("LastSendDate", typeof(DateTime));
            table.Columns.Add("QuitDate", typeof(DateTime));
            table.Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value);
            subscriber = new Subscriber(table.Rows[0]);
            // Subscriber turns DBNull in these typed columns into the same fallbacks it uses for a
            // missing column.
            Assert.Equal((-1, DateTime.MinValue, DateTime.MinValue), (subscriber.SendID, subscriber.LastSendDate, subscriber.QuitDate));
        }

        [Fact]
        public void Rows_NullInAValueColumn_Throws_NullInATextColumnGivesNull()
        {
            DataTable table = new DataTable();
            table.Columns.Add("ReceiveID", typeof(int));
            table.Columns.Add("Message", typeof(string));
            table.Rows.Add(DBNull.Value, DBNull.Value);

            // MOData does not do this: a DBNull in its int ReceiveID column throws
            // InvalidCastException.
            Assert.Throws<InvalidCastException>(() => new MOData(table.Rows[0]));
            // A DBNull in a string column gives null, not the empty-string fallback used for a
            // missing column.
            Assert.Null(new ClientListMember(Row(("Keyword", DBNull.Value))).Keyword);
        }
    }
}
