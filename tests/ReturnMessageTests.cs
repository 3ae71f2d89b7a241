/*
 * Runs ReturnMessage.GetRtnMsg against a local SQL server and checks how placeholders are filled
 * and where blank or absent templates fall back. StandInFixture starts that server once for the
 * test class on port 14331 and seeds it through DataAccess, which connects with the App.config
 * connection string. ReturnMessage keeps its loaded defaults in the static DefaultReturnMessages,
 * so each test clears that field first.
 */
using System;
using System.Data.SqlClient;
using System.Net.Sockets;
using IxleLia.DataTypes;
using LANSARAUtilityServices;
using Xunit;

namespace IxleLia.DataTypes.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on the port of the tests' App.config, with the schema and
    /// the rows that the tests read.
    /// </summary>
    public sealed class StandInFixture : IDisposable
    {
        /// <summary>
        /// This is a field initializer, so the server is listening before the constructor's inserts
        /// open their connections.
        /// </summary>
        private readonly TcpListener _listener = SqlServerStandIn.Program.Start(14331, "Schema.sql");

        internal static readonly string DefaultTemplates = Templates(("Success", "Default success for {name}"), ("Help", "Call {phone}"));

        public StandInFixture()
        {
            // Seeds DefaultTemplates, the texts the tests expect to get when a utility lacks a
            // usable template.
            Insert("INSERT INTO TextingSettings (UtilityId, ReturnMessages) VALUES (@p0, @p1)",
                "0000", DefaultTemplates);
            // U1 writes {NAME} in upper case, yet the tests expect it to be filled; its Help
            // template is a single space, which counts as blank.
            Insert("INSERT INTO TextingSettings (UtilityId, ReturnMessages) VALUES (@p0, @p1)",
                "U1", Templates(("Success", "Thanks {NAME}!{newln}Call {phone} or {login}"), ("KeywordsList", "Keywords: {keywd}"), ("Help", " ")));
            Insert("INSERT INTO Utility (UtilityId, FormalName, OutageNumber) VALUES (@p0, @p1, @p2)",
                "U1", "City Power", "+1 555 123 4567");
            // U2 has a blank name, an empty outage number and no TextingSettings row.
            Insert("INSERT INTO Utility (UtilityId, FormalName, OutageNumber) VALUES (@p0, @p1, @p2)",
                "U2", " ", "");
        }

        /// <summary>
        /// Builds the ArrayOfReturnMessageInfo element that XmlSerializer reads as a list of
        /// ReturnMessageInfo, with one entry per pair.
        /// </summary>
        private static string Templates(params (string Type, string Value)[] templates)
        {
            string xml = "<ArrayOfReturnMessageInfo>";
            foreach (var template in templates)
                xml += $"<ReturnMessageInfo><Type>{template.Type}</Type><Value>{template.Value}</Value></ReturnMessageInfo>";
            return xml + "</ArrayOfReturnMessageInfo>";
        }

        internal static void Insert(string sql, params string[] values)
        {
            using (SqlCommand cmd = new SqlCommand(sql))
            using (DataAccess dataAccess = new DataAccess())
            {
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                dataAccess.runSqlCommandScalar<object>(cmd);
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }

    public class ReturnMessageTests : IClassFixture<StandInFixture>
    {
        /// <summary>
        /// xUnit creates a new instance of this class for each test, so this constructor runs
        /// before every test.
        /// </summary>
        public ReturnMessageTests()
        {
            // Each test loads the defaults afresh.
            ReturnMessage.DefaultReturnMessages = null;
        }

        [Fact]
        public void GetRtnMsg_FillsTheUtilitysOwnTemplate()
        {
            // {NAME} takes City Power, {newln} becomes a line break, and {phone} turns +1 555 123
            // 4567 into (555) 123-4567.
            Assert.Equal($"Thanks City Power!{Environment.NewLine}Call (555) 123-4567 or %lurl https://notifications.example/?uid=U1 lurl%",
                ReturnMessage.GetRtnMsg(ReturnMessage.CustRtnMsgType.Success, "U1"));
            Assert.Equal("Keywords: OUT, STATUS", ReturnMessage.GetRtnMsg(ReturnMessage.CustRtnMsgType.KeywordsList, "U1", "OUT, STATUS"));
        }

        [Fact]
        public void GetRtnMsg_AbsentOrBlankTemplate_FallsBackToTheDefault()
        {
            // U1's blank Help gives way to the default Call {phone}, which is still filled with
            // U1's number.
            Assert.Equal("Call (555) 123-4567", ReturnMessage.GetRtnMsg(ReturnMessage.CustRtnMsgType.Help, "U1"));
            Assert.Equal(string.Empty, ReturnMessage.GetRtnMsg(ReturnMessage.CustRtnMsgType.Welcome, "U1"));

            // Blank defaults give no text.
            StandInFixture.Insert("UPDATE TextingSettings SET ReturnMessages = @p0 WHERE UtilityId = @p1", "", "0000");
            // The cache still holds the defaults read earlier, so it must be cleared for the
            // blanked row to be read.
            ReturnMessage.DefaultReturnMessages = null;
            try
            {
                Assert.Equal(string.Empty, ReturnMessage.GetRtnMsg(ReturnMessage.CustRtnMsgType.Welcome, "U1"));
            }
            finally
            {
                // Restores the seeded templates so that later tests sharing the fixture see them.
                StandInFixture.Insert("UPDATE TextingSettings SET ReturnMessages = @p0 WHERE UtilityId = @p1", StandInFixture.DefaultTemplates, "0000");
            }
        }

        [Fact]
        public void GetRtnMsg_UtilityWithoutSettingsOrNames_GetsDefaultsAndYourUtility()
        {
            // U2 has no templates of its own, and its blank name becomes your utility.
            Assert.Equal("Default success for your utility", ReturnMessage.GetRtnMsg(ReturnMessage.CustRtnMsgType.Success, "U2"));
            Assert.Equal("Call your utility", ReturnMessage.GetRtnMsg(ReturnMessage.CustRtnMsgType.Help, "U2"));
        }

        [Fact]
        public void GetRtnMsg_BlankUtilityId_GivesEmptyTextWithoutQuery()
        {
            Assert.Equal(string.Empty, ReturnMessage.GetRtnMsg(ReturnMessage.CustRtnMsgType.Success, " "));
            // The cache is still null, which shows that no defaults were loaded for a blank id.
            Assert.Null(ReturnMessage.DefaultReturnMessages);
        }

        [Fact]
        public void GetEnumDescription_GivesFixedTextElseTheName()
        {
            Assert.Equal("Please go to your utility website to sign up for outage texting. Call your utility to report your outage now.",
                ReturnMessage.GetEnumDescription(ReturnMessage.FixedRtnMsgType.NoSubscription));
            Assert.Equal("Welcome", ReturnMessage.GetEnumDescription(ReturnMessage.CustRtnMsgType.Welcome));
        }
    }
}
