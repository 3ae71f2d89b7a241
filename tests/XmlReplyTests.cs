/*
 * Builds each reply type from a small XML sample and checks the values it reads, along with the
 * fallbacks for missing or unreadable parts: -1 for numbers, an empty string for text,
 * DateTime.MinValue for dates, and UNKNOWN or Unknown for enums. Most types take an XElement,
 * while SendToClientsResult and SendtoClientsByTagResult take an XmlNode, which Node supplies.
 * Several tests also show which child elements count and which are skipped.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using IxleLia.DataTypes;
using Xunit;

namespace IxleLia.DataTypes.Tests
{
    /// <summary>
    /// Jobs J1 to J4: the service's XML replies.
    /// </summary>
    public class XmlReplyTests
    {
        /// <summary>
        /// Returns the root element of a fresh XmlDocument, for the types that read an XmlNode.
        /// </summary>
        internal static XmlNode Node(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }

        [Fact]
        public void AccountData_ReadsTheAccountElement()
        {
            // The root is Account, and it holds a child also named Account, which supplies the
            // account number.
            AccountData data = new AccountData(XElement.Parse(
                "<Account><Account>12</Account><SendsLeft>400</SendsLeft><ShortCode>55555</ShortCode><OptInLevel>2</OptInLevel>" +
                "<TimeStamp>2024-03-01T10:30:00</TimeStamp><TimeAdjust>-5</TimeAdjust><LastReceiveID>77</LastReceiveID><LastSendID>88</LastSendID></Account>"));

            Assert.Equal(12, data.Account);
            Assert.Equal(400, data.SendsLeft);
            Assert.Equal("55555", data.ShortCode);
            Assert.Equal(2, data.OptInLevel);
            Assert.Equal(new DateTime(2024, 3, 1, 10, 30, 0), data.TimeStamp);
            Assert.Equal(-5, data.TimeAdjust);
            Assert.Equal(77, data.LastReceiveID);
            Assert.Equal(88, data.LastSendID);
        }

        [Fact]
        public void AccountData_MissingOrUnreadableFieldsFallBack()
        {
            // many and soon do not parse, so SendsLeft gives -1 and TimeStamp gives
            // DateTime.MinValue; Account and ShortCode are missing altogether.
            AccountData data = new AccountData(XElement.Parse("<Account><SendsLeft>many</SendsLeft><TimeStamp>soon</TimeStamp></Account>"));

            Assert.Equal(-1, data.Account);
            Assert.Equal(-1, data.SendsLeft);
            Assert.Equal(string.Empty, data.ShortCode);
            Assert.Equal(DateTime.MinValue, data.TimeStamp);
        }

        [Fact]
        public void AccountStats_KeepsOnlyClientsWithACount()
        {
            // There are four Clients entries: the second has no Count and the third has an
            // unreadable one, so only the first and fourth are kept.
            AccountStats stats = new AccountStats(XElement.Parse(
                "<Stats><Clients SubscriptionID=\"3\" SubscriptionName=\"Outages\" Count=\"40\" />" +
                "<Clients SubscriptionID=\"4\" SubscriptionName=\"Billing\" />" +
                "<Clients SubscriptionName=\"News\" Count=\"x1\" /><Clients Count=\"7\" /></Stats>"));

            // TotalCount is the number of kept entries, 2, not the sum of their counts, 47.
            Assert.Equal(2, stats.TotalCount);
            AccountStats.SubscriptionStats first = stats.Subscriptions[0];
            Assert.Equal((3, "Outages", 40), (first.SubscriptionID, first.SubscriptionName, first.Count));
            AccountStats.SubscriptionStats second = stats.Subscriptions[1];
            // The fourth entry has only Count 7, so its id and name take their fallbacks.
            Assert.Equal((-1, string.Empty, 7), (second.SubscriptionID, second.SubscriptionName, second.Count));
        }

        [Fact]
        public void SMSStatus_ReadsAStatusElement()
        {
            SMSStatus status = new SMSStatus(XElement.Parse(
                "<Status><MessageID>901</MessageID><FirstStatus>Queued</FirstStatus><LastStatus>Delivered</LastStatus>" +
                "<StatusDate>2024-03-01T10:31:00</StatusDate><Reason>0</Reason></Status>"));

            Assert.Equal(901, status.MessageID);
            Assert.Equal("Queued", status.FirstStatus);
            Assert.Equal("Delivered", status.LastStatus);
            Assert.Equal(new DateTime(2024, 3, 1, 10, 31, 0), status.StatusDate);
            Assert.Equal(0, status.Reason);
            // A Status root gives an empty error list, not null.
            Assert.Empty(status.ErrorList);
        }

        [Fact]
        public void SMSStatus_ErrorsElementFillsOnlyTheErrorList()
        {
            SMSStatus status = new SMSStatus(XElement.Parse(
                "<Errors><MessageID>5</MessageID><Error><Number>0</Number><Type>Input</Type><Description>Bad number</Description></Error>" +
                "<Error><Number>n/a</Number></Error><Other><Error><Number>3</Number></Error></Other></Errors>"));

            // With an Errors root, the MessageID child is ignored and stays -1.
            Assert.Equal(-1, status.MessageID);
            // Only the two Error children directly under the root count; the one inside Other is
            // skipped.
            Assert.Equal(2, status.ErrorList.Count);
            TextError error = status.ErrorList[0];
            Assert.True(error.HasError);
            Assert.Equal((0, "Input", "Bad number"), (error.Number, error.Type, error.Description));
            // Number 0 reads as an error; n/a does not parse, so it falls back to -1 and gives
            // HasError false.
            Assert.False(status.ErrorList[1].HasError);
            Assert.Equal(-1, status.ErrorList[1].Number);
        }

        [Fact]
        public void CountReplies_ReadTheirCounts_MergeOnlyWithoutAnErrorNumber()
        {
            MergeSendResponse merged = new MergeSendResponse(XElement.Parse("<R><NumbersSupplied>5</NumbersSupplied><NumbersAdded>3</NumbersAdded><NumbersUpdated>2</NumbersUpdated></R>"));
            Assert.Equal((5, 3, 2), (merged.NumbersSupplied, merged.NumbersAdded, merged.NumbersUpdated));
            Assert.False(merged.HasError);

            // A Number element marks the merge as failed, and the counts are then left at 0 rather
            // than read or set to -1.
            MergeSendResponse failed = new MergeSendResponse(XElement.Parse("<R><Number>12</Number><Description>No list</Description><NumbersSupplied>5</NumbersSupplied></R>"));
            Assert.True(failed.HasError);
            Assert.Equal((0, 0, 0), (failed.NumbersSupplied, failed.NumbersAdded, failed.NumbersUpdated));

            // Unlike the merge reply, a Number element here does not stop the counts from being
            // read.
            SendListDeleteResponse deleted = new SendListDeleteResponse(XElement.Parse("<R><Number>1</Number><ListCount>1</ListCount><MemberCount>30</MemberCount></R>"));
            Assert.Equal((1, 30), (deleted.ListCount, deleted.MemberCount));

            SendListMemberDelResponse members = new SendListMemberDelResponse(XElement.Parse("<R><NumbersSupplied>4</NumbersSupplied></R>"));
            // NumbersDeleted is missing, so it falls back to -1.
            Assert.Equal((4, -1), (members.NumbersSupplied, members.NumbersDeleted));
        }

        [Fact]
        public void SendSMSResult_ReadsOneEntryPerNumber()
        {
            SendSMSResult result = new SendSMSResult(XElement.Parse(
                "<Reply><CustomerName>City Power</CustomerName><MessageStatus><TimeStamp>2024-03-01T10:30:00</TimeStamp>" +
                "<SendResult><CellNumber>5551234567</CellNumber><MessageID>10</MessageID><QueueID>20</QueueID><Status>Sent:delivered:late</Status></SendResult>" +
                "<SendResult><CellNumber>5557654321</CellNumber><QueueID>20</QueueID><DeferID>30</DeferID><Status>queued</Status></SendResult>" +
                "<SendResult><CellNumber>5550000000</CellNumber><DeferID>30</DeferID><Status>NotSent:blocked</Status></SendResult>" +
                "<SendResult><CellNumber>5551111111</CellNumber><Status>lost</Status></SendResult>" +
                "</MessageStatus></Reply>"));

            Assert.Equal("City Power", result.CustomerName);
            Assert.Equal(new DateTime(2024, 3, 1, 10, 30, 0), result.TimeStamp);
            // MessageID comes from MessageID, else QueueID, else DeferID, else -1: the first entry
            // has 10 and QueueID 20 and gets 10, and the second has QueueID 20 and DeferID 30 and
            // gets 20.
            Assert.Equal(new[] { 10, 20, 30, -1 }, result.SendResults.Select(r => r.MessageID));
            // The status word is matched regardless of case, as queued shows, and an unknown word
            // such as lost gives SendStatus.Unknown.
            Assert.Equal(new[] { SendStatus.Sent, SendStatus.Queued, SendStatus.NotSent, SendStatus.Unknown }, result.SendResults.Select(r => r.Status));
            // Only the first colon splits, so Sent:delivered:late leaves the note delivered:late;
            // without a colon, the note is empty.
            Assert.Equal(new[] { "delivered:late", string.Empty, "blocked", string.Empty }, result.SendResults.Select(r => r.StatusNote));
            Assert.Equal("5557654321", result.SendResults[1].CellNumber);
        }

        [Fact]
        public void SendSMSResult_WithoutMessageStatus_HasNoResults()
        {
            SendSMSResult result = new SendSMSResult(XElement.Parse("<Reply><CustomerName>City Power</CustomerName></Reply>"));

            Assert.Equal("City Power", result.CustomerName);
            // Without a MessageStatus element, SendResults is null, not empty, so callers must
            // check it before enumerating.
            Assert.Null(result.SendResults);
        }

        [Fact]
        public void ClientSendReplies_ReadTypeTimeFrameAndCount()
        {
            SendToClientsResult clients = new SendToClientsResult(Node("<Result><Type>Outage</Type><TimeFrame>Now</TimeFrame><Count>12</Count></Result>"));
            // Count is kept as the text 12, not parsed.
            Assert.Equal(("Outage", "Now", "12"), (clients.Type, clients.TimeFrame, clients.Count));

            SendtoClientsByTagResult byTag = new SendtoClientsByTagResult(Node("<Result><Type>Tag</Type><Count>3</Count></Result>"));
            // A missing TimeFrame gives an empty string.
            Assert.Equal(("Tag", string.Empty, "3"), (byTag.Type, byTag.TimeFrame, byTag.Count));

            SendListResult list = new SendListResult(XElement.Parse("<Result><MemberCount>9</MemberCount><SendTime>2024-03-01T11:00:00</SendTime></Result>"));
            Assert.Equal((9, new DateTime(2024, 3, 1, 11, 0, 0)), (list.MemberCount, list.SendTime));
        }

        [Fact]
        public void SendList_ReadsNameAttributeAndElements()
        {
            SendList list = new SendList(XElement.Parse(
                "<SendList Name=\"Storm\"><Count>250</Count><SendStartTime>2024-03-01T08:00:00</SendStartTime></SendList>"));

            Assert.Equal("Storm", list.Name);
            Assert.Equal(250, list.Count);
            Assert.Equal(new DateTime(2024, 3, 1, 8, 0, 0), list.SendStartTime);
            // There is no SendEndTime element, so it falls back to DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, list.SendEndTime);
        }

        [Fact]
        public void ManageTagsResult_ReadsTheCommandResult()
        {
            // The root and the status child are both named Result; the child's partial gives
            // OperationSuccess.PARTIAL.
            ManageTagsResult result = new ManageTagsResult(XElement.Parse(
                "<Result><Command>Add</Command><Result>partial</Result><TagCount>3</TagCount><TagList>north,south</TagList>" +
                "<SkippedTags><Tag ID=\"7\">east</Tag><Group><Tag>west</Tag></Group></SkippedTags></Result>"));

            Assert.Equal("Add", result.Command);
            Assert.Equal(OperationSuccess.PARTIAL, result.Result);
            Assert.Equal(3, result.TagCount);
            // The TagList text is split at commas.
            Assert.Equal(new[] { "north", "south" }, result.TagList);
            // Skipped tags are found at any depth, so west inside Group counts; a Tag without an
            // ID attribute gets an empty ID.
            Assert.Equal(new[] { ("7", "east"), (string.Empty, "west") }, result.SkippedTags.Select(t => (t.ID, t.Tag)));
        }

        [Fact]
        public void ManageTagsResult_MissingParts_TakeDefaults()
        {
            ManageTagsResult result = new ManageTagsResult(XElement.Parse("<Result><Result>maybe</Result></Result>"));

            Assert.Equal(OperationSuccess.UNKNOWN, result.Result);
            Assert.Equal(-1, result.TagCount);
            Assert.Empty(result.SkippedTags);
            // With no TagList element, the list still holds one empty string, not nothing.
            Assert.Equal(new[] { string.Empty }, result.TagList);
        }

        [Fact]
        public void Subscriber_ReadsTheJoinFieldsFromXml()
        {
            // The XML element is named JoinedFrom, unlike the JoinFrom column read from a DataRow.
            Subscriber subscriber = new Subscriber(XElement.Parse(
                "<Subscriber><SubscriptionID>S1</SubscriptionID><CellNumber>5551234567</CellNumber><Carrier>Tel</Carrier>" +
                "<JoinDate>2024-01-05T00:00:00</JoinDate><JoinedFrom>api</JoinedFrom><MonthlyDownlodCount>4</MonthlyDownlodCount>" +
                "<SubscriberName>Pat</SubscriberName><LastSendStatus>Sent</LastSendStatus></Subscriber>"));

            Assert.Equal(("S1", "5551234567", "Tel", "Pat", "Sent"), (subscriber.SubscriptionID, subscriber.CellNumber, subscriber.Carrier, subscriber.SubscriberName, subscriber.LastSendStatus));
            Assert.Equal(new DateTime(2024, 1, 5), subscriber.JoinDate);
            Assert.Equal(FromCode.API, subscriber.JoinedFrom);
            Assert.Equal(4, subscriber.MonthlyDownlodCount);
            Assert.Equal(DateTime.MinValue, subscriber.LastSendDate);
            // Active is false here even though there is no QuitDate, unlike a DataRow without that
            // column, which stays active.
            Assert.False(subscriber.Active);
        }
    }
}
