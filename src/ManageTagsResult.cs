/*
 * Parses a tag management reply into command, result, tag count, skipped tags and tag names. The
 * XML constructor runs the parameterless one first, so both lists are non-null even when the
 * element lacks SkippedTags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace IxleLia.DataTypes
{
    public class ManageTagsResult
    {
        #region Properties
        public string Command { get; set; }
        public OperationSuccess Result { get; set; }
        public int TagCount { get; set; }
        public List<TagObject> SkippedTags { get; set; }
        public List<string> TagList { get; set; }
        #endregion

        public ManageTagsResult()
        {
            Command = string.Empty;
            Result = OperationSuccess.UNKNOWN;
            TagCount = -1;
            SkippedTags = new List<TagObject>();
            TagList = new List<string>();
        }

        public ManageTagsResult(XElement resultElement)
            : this()
        {
            Command = resultElement.GetElementValue("Command", string.Empty);
            OperationSuccess opSuccess;
            // Result is matched case-insensitively to OperationSuccess, falling back to UNKNOWN
            // for absent or unparseable text.
            Result = Enum.TryParse(resultElement.GetElementValue("Result", string.Empty), true, out opSuccess) ? opSuccess : OperationSuccess.UNKNOWN;
            XElement skipTags = resultElement.Element("SkippedTags");

            if (skipTags != null)
                SkippedTags = skipTags.Descendants("Tag").Select(t => new TagObject()
                {
                    ID = t.GetAttributeValue("ID", string.Empty),
                    Tag = t.Value
                }).ToList();

            TagCount = resultElement.GetElementValue("TagCount", -1);

            string joinedTagList = resultElement.GetElementValue("TagList", string.Empty);
            // Split does not trim, so "a, b" yields "a" and " b", and an absent TagList yields a
            // single empty entry.
            TagList = new List<string>(joinedTagList.Split(','));
        }
    }
}
