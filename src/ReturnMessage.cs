/*
 * Builds customer text replies: one enum carries fixed texts in Description attributes, the other
 * names per-utility templates held in the database. GetRtnMsg checks the message type and calls
 * GetUtilityReturnMessage, which queries the utility's custom templates, formal name and outage
 * number. When no custom template matches, it falls back to a shared default set held in the
 * static DefaultReturnMessages and then fills placeholders. That cache is shared by every caller
 * in the process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using LANSARAUtilityServices;

namespace IxleLia.DataTypes
{
    public class ReturnMessage
    {
        #region Enums
        /// <summary>
        /// These replies carry their text in Description attributes and are read through
        /// GetEnumDescription, not from the database.
        /// </summary>
        public enum FixedRtnMsgType
        {
            [Description("Unable to report outage via text at this time. Please call your utility to report outage.")]
            ErrorNoUtility,
            [Description("Please go to your utility website to sign up for outage texting. Call your utility to report your outage now.")]
            NoSubscription,
            [Description("Your keyword was Not Found or it may have been more than 30 minutes since your last message.")]
            TimeoutNoUtility,
            [Description("Unable to report outage via text at this time, Please call your utility to report outage.")]
            UnableToReportNoUtility,
        }

        /// <summary>
        /// Each name is matched as text against the Type of a ReturnMessageInfo entry, so renaming
        /// a member breaks its lookup of stored templates.
        /// </summary>
        public enum CustRtnMsgType
        {
            AlreadyReported,
            KeywordsList,
            ErrorWithUtility,
            KeywordsNotSetUp,
            Success,
            TimeoutWithUtility,
            UnableToReportWithUtility,
            Help,
            Welcome
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reflects on the enum field named by the value and returns its first Description
        /// attribute, or the member name when there is none; for example ErrorNoUtility yields its
        /// attached sentence.
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            FieldInfo fi = value.GetType().GetField(value.ToString());

            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }

        public static string GetRtnMsg(CustRtnMsgType messageType, string utilityId, string keywords = null)
        {
            string returnMessage = string.Empty;

            // Every listed type goes to the same lookup, but only KeywordsList forwards the
            // keywords argument; for other types {keywd} is replaced by an empty string.
            switch (messageType)
            {
                case CustRtnMsgType.AlreadyReported:
                case CustRtnMsgType.ErrorWithUtility:
                case CustRtnMsgType.KeywordsNotSetUp:
                case CustRtnMsgType.Success:
                case CustRtnMsgType.TimeoutWithUtility:
                case CustRtnMsgType.UnableToReportWithUtility:
                case CustRtnMsgType.Help:
                case CustRtnMsgType.Welcome:
                    returnMessage = GetUtilityReturnMessage(messageType, utilityId);
                    break;
                case CustRtnMsgType.KeywordsList:
                    returnMessage = GetUtilityReturnMessage(messageType, utilityId, keywords);
                    break;
                // Reached only for an integer cast to CustRtnMsgType that names no member.
                default:
                    throw new ArgumentException("Must enter a valid message type");
            }

            return returnMessage;
        }

        private static string GetUtilityReturnMessage(CustRtnMsgType messageType, string utilityId, string keywords = null)
        {
            string returnMessage = string.Empty;
            string customXml;
            string utilityName;
            string outageNumber;
            string outageNumberFormatted = string.Empty;
            string customReturnMessage = string.Empty;
            List<ReturnMessageInfo> customReturnMsgs;

            // A blank or whitespace utility id skips all database work and returns an empty
            // string.
            if (!string.IsNullOrWhiteSpace(utilityId))
            {
                using (DataAccess dataAccess = new DataAccess())
                {
                    // Column and table names are formatted into the query text from fixed
                    // constants, while the utility id is bound as a parameter.
                    string queryFormat = "Select {0} FROM {1} (NOLOCK) WHERE UtilityId = @UtilityId";
                    customXml = RunUtilityQuery(dataAccess, string.Format(queryFormat, "ReturnMessages", "TextingSettings"), utilityId);
                    utilityName = RunUtilityQuery(dataAccess, string.Format(queryFormat, "FormalName", "Utility"), utilityId);
                    outageNumber = RunUtilityQuery(dataAccess, string.Format(queryFormat, "OutageNumber", "Utility"), utilityId);
                    // Each RunUtilityQuery call reads one scalar, and all three share the single
                    // DataAccess instance disposed at the end of this block.
                    outageNumberFormatted = CellNumber.FormattedCellNumber(outageNumber);
                }

                customReturnMsgs = XMLConverter.FromXml<List<ReturnMessageInfo>>(customXml);
                // Takes the first custom template whose Type equals the enum name, compared
                // case-sensitively.
                foreach (ReturnMessageInfo messageInfo in customReturnMsgs.Where(msgInfo => msgInfo.Type == messageType.ToString()))
                {
                    customReturnMessage = messageInfo.Value;
                    break;
                }

                if (string.IsNullOrWhiteSpace(customReturnMessage))
                {
                    // Defaults load once and then stay cached in the static list; blank defaults
                    // give no text.
                    LoadDefaultReturnMessages();
                    // The null-coalescing fallback lets the lookup run with no match when the
                    // defaults could not be loaded.
                    foreach (ReturnMessageInfo messageInfo in (DefaultReturnMessages ?? new List<ReturnMessageInfo>()).Where(msgInfo => msgInfo.Type == messageType.ToString()))
                    {
                        customReturnMessage = messageInfo.Value;
                        break;
                    }
                }

                // Replacement runs only when the template contains both braces; each token is
                // matched case-insensitively, so {Name} and {NAME} also work.
                if (customReturnMessage.Contains("{") && customReturnMessage.Contains("}"))
                {
                    Regex keywdRgx = new Regex("{keywd}", RegexOptions.IgnoreCase);
                    customReturnMessage = keywdRgx.Replace(customReturnMessage, keywords ?? string.Empty);

                    Regex loginRgx = new Regex("{login}", RegexOptions.IgnoreCase);
                    customReturnMessage = loginRgx.Replace(customReturnMessage, $"%lurl https://notifications.example/?uid={utilityId} lurl%");

                    Regex newlineRgx = new Regex("{newln}", RegexOptions.IgnoreCase);
                    customReturnMessage = newlineRgx.Replace(customReturnMessage, Environment.NewLine);

                    Regex nameRgx = new Regex("{name}", RegexOptions.IgnoreCase);
                    // Blank utility names and outage numbers become "your utility"; a non-blank
                    // outage number is inserted in its formatted form, such as (555) 123-4567.
                    customReturnMessage = nameRgx.Replace(customReturnMessage, string.IsNullOrWhiteSpace(utilityName) ? "your utility" : utilityName);

                    Regex phoneRgx = new Regex("{phone}", RegexOptions.IgnoreCase);
                    customReturnMessage = phoneRgx.Replace(customReturnMessage, string.IsNullOrWhiteSpace(outageNumber) ? "your utility" : outageNumberFormatted);
                }

                returnMessage = customReturnMessage;
            }

            return returnMessage;
        }

        private static string RunUtilityQuery(DataAccess dataAccess, string query, string utilityId)
        {
            using (SqlCommand cmd = new SqlCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = query;
                cmd.Parameters.AddWithValue("@UtilityId", utilityId);
                return dataAccess.runSqlCommandScalar<string>(cmd);
            }
        }

        /// <summary>
        /// Shared cache of default templates, null until a non-blank default set has been loaded.
        /// </summary>
        public static List<ReturnMessageInfo> DefaultReturnMessages;

        public static void LoadDefaultReturnMessages()
        {
            if (ReturnMessage.DefaultReturnMessages == null)
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = System.Data.CommandType.Text;
                    // Defaults come from the TextingSettings row with a fixed UtilityID rather
                    // than the caller's id.
                    cmd.CommandText = "SELECT ReturnMessages FROM TextingSettings (NOLOCK) WHERE UtilityID ='0000'";

                    using (DataAccess dataAccess = new DataAccess())
                    {
                        string returnMessagesXml = dataAccess.runSqlCommandScalar<string>(cmd);

                        // A blank result leaves the cache null, so the next call queries again.
                        if (!string.IsNullOrWhiteSpace(returnMessagesXml))
                        {
                            ReturnMessage.DefaultReturnMessages = XMLConverter.FromXml<List<ReturnMessageInfo>>(returnMessagesXml);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
