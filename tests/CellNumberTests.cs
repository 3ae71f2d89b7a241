/*
 * Pins down CellNumber and CellNumbersList: how comments are trimmed, how a phone check reply is
 * read, the formatted forms of a number, and the DataSet rows a list builds. Each test builds its
 * own values inline, so no test depends on another.
 */
using System.Data;
using System.Xml.Linq;
using IxleLia.DataTypes;
using Xunit;

namespace IxleLia.DataTypes.Tests
{
    /// <summary>
    /// Job J6: phone numbers.
    /// </summary>
    public class CellNumberTests
    {
        [Fact]
        public void CellNumber_KeepsAtMostFiftyCharactersOfComment()
        {
            // Sixty characters go in, and the assertion below expects only the first fifty back.
            CellNumber number = new CellNumber("5551234567", "TEL", new string('c', 60));

            Assert.Equal(new string('c', 50), number.Comment);
            Assert.True(number.CellPhone);
            // Assigning null reads back as an empty string, not null.
            number.Comment = null;
            Assert.Equal(string.Empty, number.Comment);
        }

        [Fact]
        public void CellNumber_FromPhoneCheckReply_IsCellOnlyForOK()
        {
            // Result holds a lowercase ok, yet CellPhone is expected to be true, so the match is
            // expected to ignore case.
            CellNumber cell = new CellNumber(XElement.Parse(
                "<Phone><Result>ok</Result><PhoneNumber>5551234567</PhoneNumber><CarrierCode>TEL</CarrierCode><CarrierName>Tel Co</CarrierName></Phone>"));
            Assert.Equal((true, "5551234567", "TEL", "Tel Co", string.Empty), (cell.CellPhone, cell.Number, cell.CarrierCode, cell.CarrierName, cell.Comment));

            Assert.False(new CellNumber(XElement.Parse("<Phone><Result>Landline</Result></Phone>")).CellPhone);
            // A reply with no Result element at all also leaves CellPhone false.
            Assert.False(new CellNumber(XElement.Parse("<Phone />")).CellPhone);
        }

        [Theory]
        [InlineData("011 555 123 4567 89", "(555) 123-4567")]
        [InlineData("555-1234", "555-1234")]
        [InlineData("123.4567", "234567")]
        [InlineData(null, "")]
        public void FormattedCellNumber_PunctuatesSevenAndTenDigits(string phoneNumber, string expected)
        {
            Assert.Equal(expected, CellNumber.FormattedCellNumber(phoneNumber));
        }

        [Fact]
        public void CellNumbersList_HoldsOneUnchangedRowPerNumber()
        {
            CellNumbersList list = new CellNumbersList(new[] { new CellNumber("5551234567", "TEL", "home"), new CellNumber("5557654321") });

            DataTable table = list.Tables["ListDB"];
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(new object[] { "5551234567", "TEL", "home" }, table.Rows[0].ItemArray);
            // The second number was built without a carrier or comment, and those cells hold empty
            // strings, not DBNull.
            Assert.Equal(new object[] { "5557654321", string.Empty, string.Empty }, table.Rows[1].ItemArray);
            // Loading the numbers leaves no pending row changes in the set.
            Assert.False(list.HasChanges());
        }
    }
}
