/*
 * Parses an XML status reply into an SMSStatus holding either one message's status or, when the
 * element is named Errors, a list of TextError entries built from its Error children. Every value
 * is read through GetElementValue, so a missing or unconvertible child gives -1, an empty string
 * or DateTime.MinValue. The XElement constructor chains to the parameterless one first, so
 * ErrorList exists before LoadErrors appends to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace IxleLia.DataTypes
{
    public class TextError
    {
        public bool HasError { get; set; }
        public int Number { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public TextError(XElement error)
        {
            Number = error.GetElementValue("Number", -1);
            Type = error.GetElementValue("Type", String.Empty);
            Description = error.GetElementValue("Description", String.Empty);
            // HasError follows only from Number: a missing or non-numeric Number gives -1 and so
            // false, while a Number of 0 gives true.
            HasError = this.Number > -1;
        }

    }
    public class SMSStatus
    {
        public int MessageID { get; set; }
        public string FirstStatus { get; set; }
        public string LastStatus { get; set; }
        public DateTime StatusDate { get; set; }
        public int Reason { get; set; }
        public List<TextError> ErrorList { get; set; }

        public SMSStatus()
        {
            MessageID = -1;
            FirstStatus = String.Empty;
            LastStatus = String.Empty;
            StatusDate = DateTime.MinValue;
            Reason = -1;
            ErrorList = new List<TextError>();

        }
        public SMSStatus(XElement statusElement) : this()
        {
            // The string converts to an XName with no namespace, so only an unqualified element
            // named Errors takes the error path.
            if (statusElement.Name == "Errors")
                this.LoadErrors(statusElement);
            else
                this.LoadStatus(statusElement);
        }
        private void LoadStatus(XElement statusElement)
        {

            this.MessageID = statusElement.GetElementValue("MessageID", -1);
            this.FirstStatus = statusElement.GetElementValue("FirstStatus", String.Empty);
            this.LastStatus = statusElement.GetElementValue("LastStatus", String.Empty);
            this.StatusDate = statusElement.GetElementValue("StatusDate", DateTime.MinValue);
            this.Reason = statusElement.GetElementValue("Reason", -1);
        }

        private void LoadErrors(XElement statusElement)
        {
            // Only direct Error children are read, each becoming one TextError in document order;
            // with none, ErrorList stays empty.
            ErrorList.AddRange(from err in statusElement.Elements("Error")
                               select new TextError(err));

        }

    }
}
