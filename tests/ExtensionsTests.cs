/*
 * Tests the MyExtensions helpers: converting between XmlNode and XElement, reading element and
 * attribute values with a fallback, and reading a DataRow field with a fallback.
 */
using System;
using System.Data;
using System.Xml;
using System.Xml.Linq;
using IxleLia.DataTypes;
using Xunit;

namespace IxleLia.DataTypes.Tests
{
    /// <summary>
    /// Job J9: MyExtensions.
    /// </summary>
    public class ExtensionsTests
    {
        [Fact]
        public void XmlNodeAndXElement_ConvertBothWays()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Reply><Count>3</Count></Reply>");

            XElement element = doc.DocumentElement.GetXElement();
            Assert.Equal("3", element.Element("Count").Value);
            element.Element("Count").Value = "4";
            // The document still says 3 after the XElement was changed, so GetXElement is expected
            // to give a copy, not a live view.
            Assert.Equal("3", doc.DocumentElement.InnerText);

            XmlNode node = element.GetXmlNode();
            // GetXmlNode gives a whole XmlDocument whose OuterXml is just the element, carrying
            // its changed value.
            Assert.IsType<XmlDocument>(node);
            Assert.Equal("<Reply><Count>4</Count></Reply>", node.OuterXml);
        }

        [Fact]
        public void ElementAndAttributeValues_FallBackWhenMissingOrUnreadable()
        {
            XElement element = XElement.Parse("<R Size=\"12\" Bad=\"x\"><Count>7</Count><When>2024-03-01T08:00:00</When><Word>seven</Word></R>");

            Assert.Equal(7, element.GetElementValue("Count", -1));
            Assert.Equal(new DateTime(2024, 3, 1, 8, 0, 0), element.GetElementValue("When", DateTime.MinValue));
            // Text that does not parse as the fallback's type, such as seven for an int, gives the
            // fallback, and so does a missing element.
            Assert.Equal(-1, element.GetElementValue("Word", -1));
            Assert.Equal(-1, element.GetElementValue("Missing", -1));

            Assert.Equal(12, element.GetAttributeValue("Size", -1));
            Assert.Equal(-1, element.GetAttributeValue("Bad", -1));
            Assert.Equal("none", element.GetAttributeValue("Missing", "none"));
        }

        [Fact]
        public void FieldValue_FallsBackOnlyForAMissingColumn()
        {
            DataTable table = new DataTable();
            table.Columns.Add("SendID", typeof(int));
            table.Rows.Add(8);
            table.Rows.Add(DBNull.Value);

            Assert.Equal(8, table.Rows[0].GetFieldValue("SendID", -1));
            Assert.Equal(-1, table.Rows[0].GetFieldValue("Reason", -1));
            // Asking for int? turns DBNull into null; the fallback -1 is used only when the column
            // is absent.
            Assert.Null(table.Rows[1].GetFieldValue<int?>("SendID", -1));
            // Asking for a plain int on the same DBNull cell throws InvalidCastException instead.
            Assert.Throws<InvalidCastException>(() => table.Rows[1].GetFieldValue("SendID", -1));
        }
    }
}
