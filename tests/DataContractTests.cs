/*
 * Sends each [DataContract] type, and the SendStatus enum, through DataContractSerializer and
 * back, then checks that every field the assertions name keeps its value. The reply types are
 * first built from XML, so the round trip carries the values that their parsing produced.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using IxleLia.DataTypes;
using Xunit;

namespace IxleLia.DataTypes.Tests
{
    /// <summary>
    /// Job J8: the [DataContract] types through DataContractSerializer and back.
    /// </summary>
    public class DataContractTests
    {
        /// <summary>
        /// Writes the value to an in-memory stream and reads it back with the same serializer,
        /// giving a separate object with the same data members.
        /// </summary>
        private static T RoundTrip<T>(T value)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                // Rewinds to the start, because reading from where writing stopped would find no
                // object.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void ReplyTypes_SurviveTheSerializer()
        {
            SendSMSResultList results = RoundTrip(new SendSMSResultList
            {
                new SendSMSResult(XElement.Parse("<Reply><CustomerName>City Power</CustomerName><MessageStatus><TimeStamp>2024-03-01T10:30:00</TimeStamp>" +
                    "<SendResult><CellNumber>5551234567</CellNumber><MessageID>10</MessageID><Status>Queued:later</Status></SendResult></MessageStatus></Reply>"))
            });
            SendSMSResult result = Assert.Single(results);
            Assert.Equal(("City Power", new DateTime(2024, 3, 1, 10, 30, 0)), (result.CustomerName, result.TimeStamp));
            SendResult sent = Assert.Single(result.SendResults);
            // The status text Queued:later is split by the reply parsing into SendStatus.Queued
            // and the note later, and both parts survive the trip.
            Assert.Equal((10, "5551234567", SendStatus.Queued, "later"), (sent.MessageID, sent.CellNumber, sent.Status, sent.StatusNote));

            AccountStats stats = RoundTrip(new AccountStats(XElement.Parse("<Stats><Clients SubscriptionID=\"3\" SubscriptionName=\"Outages\" Count=\"40\" /></Stats>")));
            Assert.Equal(1, stats.TotalCount);
            Assert.Equal((3, "Outages", 40), (stats.Subscriptions[0].SubscriptionID, stats.Subscriptions[0].SubscriptionName, stats.Subscriptions[0].Count));

            // These two types take an XmlNode, so XmlReplyTests.Node supplies one; Count stays the
            // string 12.
            SendToClientsResult clients = RoundTrip(new SendToClientsResult(XmlReplyTests.Node("<R><Type>Outage</Type><TimeFrame>Now</TimeFrame><Count>12</Count></R>")));
            Assert.Equal(("Outage", "Now", "12"), (clients.Type, clients.TimeFrame, clients.Count));
            SendtoClientsByTagResult byTag = RoundTrip(new SendtoClientsByTagResult(XmlReplyTests.Node("<R><Type>Tag</Type><TimeFrame>Today</TimeFrame><Count>3</Count></R>")));
            Assert.Equal(("Tag", "Today", "3"), (byTag.Type, byTag.TimeFrame, byTag.Count));
            Assert.Equal(SendStatus.NotSent, RoundTrip(SendStatus.NotSent));
        }

        [Fact]
        public void PlainTypes_SurviveTheSerializer()
        {
            // CellPhone is set to false after construction, so the round trip shows that an
            // assigned false is carried, not just a constructor value.
            CellNumber number = RoundTrip(new CellNumber("5551234567", "TEL", "Tel Co", "home") { CellPhone = false });
            Assert.Equal(("5551234567", "TEL", "Tel Co", "home", false), (number.Number, number.CarrierCode, number.CarrierName, number.Comment, number.CellPhone));

            DateTime day = new DateTime(2024, 3, 1);
            ClientListMember client = RoundTrip(new ClientListMember { CellNumber = "5551234567", Carrier = "TEL", Keyword = "OUT", ActualOptInDate = day });
            Assert.Equal(("5551234567", "TEL", "OUT", day), (client.CellNumber, client.Carrier, client.Keyword, client.ActualOptInDate));

            // The braces in Value come back untouched, because the serializer does not fill
            // placeholders.
            ReturnMessageInfo info = RoundTrip(new ReturnMessageInfo { Type = "Help", Value = "Call {phone}" });
            Assert.Equal(("Help", "Call {phone}"), (info.Type, info.Value));
        }
    }
}
