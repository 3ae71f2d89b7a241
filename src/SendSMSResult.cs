/*
 * Parses a send reply into customer name, time stamp and per-number results. The XML constructor
 * reads CustomerName from the outer element, then moves to its MessageStatus child and builds one
 * SendResult per SendResult element beneath it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace IxleLia.DataTypes
{
    [DataContract]
    public class SendSMSResult
    {
        #region Properties
        [DataMember]
        public string CustomerName { get; set; }

		[DataMember]
		public DateTime TimeStamp { get; set; }

		[DataMember]
		public string MessageStatus { get; set; }

        [DataMember]
        public List<SendResult> SendResults { get; set; }
        #endregion

		public SendSMSResult() { }

        public SendSMSResult(XElement resultElement)
        {
			CustomerName = resultElement.GetElementValue("CustomerName", string.Empty);
			resultElement = resultElement.Element("MessageStatus");

			// Without MessageStatus the constructor returns early, leaving TimeStamp at its
			// default and SendResults null.
			if (resultElement == null)
				return;

			TimeStamp = resultElement.GetElementValue("TimeStamp", DateTime.MinValue);
			SendResults = new List<SendResult>();

			foreach (XElement statusElement in resultElement.Elements("SendResult"))
			{
				SendResult sendResult = new SendResult();
				sendResult.CellNumber = statusElement.GetElementValue("CellNumber", string.Empty);
				sendResult.MessageID = statusElement.GetElementValue("MessageID", -1);
				// MessageID falls back to QueueID and then DeferID, so the first of the three that
				// is not -1 wins.
				if (sendResult.MessageID == -1)
					sendResult.MessageID = statusElement.GetElementValue("QueueID", -1);
				if (sendResult.MessageID == -1)
					sendResult.MessageID = statusElement.GetElementValue("DeferID", -1);

				// Splitting at the first colon only means abc:def:ghi parses abc as the status,
				// Unknown if it names no member, with def:ghi as the note.
				string[] statusParts = statusElement.GetElementValue("Status", string.Empty).Split(new char[] { ':' }, 2);
				if (statusParts.Length < 1)
					continue;

				SendStatus sendStatus;
				sendResult.Status = Enum.TryParse(statusParts[0], true, out sendStatus) ? sendStatus : SendStatus.Unknown;

				// The note keeps any colons of its own.
				if (statusParts.Length > 1)
					sendResult.StatusNote = statusParts[1];

				SendResults.Add(sendResult);
			}
		}
    }
}
