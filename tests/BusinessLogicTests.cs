/*
 * Checks the business rules directly, without the site: exchange filtering and exchange mode, each
 * filter of the scheme query run on the seeded MF database, the seven-table masters list and its
 * failure path, ACL ids read from a session the test builds itself, and the error log's line
 * format. Each test builds its own input, so none depends on another.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using FT.GenericBL;
using FT.MutualFundBL;
using TradingBL;
using Xunit;

namespace MFSchemeLookup.Tests
{
    /// <summary>
    /// The business rules that the lookup rests on, called directly on the seeded MF database.
    /// </summary>
    public class BusinessLogicTests
    {
        /// <summary>
        /// FailIfMissing makes opening a missing file throw instead of creating an empty database,
        /// so a misplaced MF.db fails the tests.
        /// </summary>
        private static readonly string Connection = "Data Source=" + Path.Combine(Lookup.AppData, "MF.db") + ";FailIfMissing=True";

        /// <summary>
        /// Exchanges 1 and 2 have mode 1 and exchange 3 has mode 0; the codes are longs, as SQLite
        /// columns load.
        /// </summary>
        private static DataTable Exchanges()
        {
            var table = new DataTable();
            table.Columns.Add("nExchangeCode", typeof(long));
            table.Columns.Add("nExchangeMode", typeof(long));
            table.Rows.Add(1L, 1L);
            table.Rows.Add(2L, 1L);
            table.Rows.Add(3L, 0L);
            return table;
        }

        /// <summary>
        /// Joins the column's values with spaces in row order, so one string checks both content
        /// and order.
        /// </summary>
        private static string Column(DataTable table, string column)
        {
            return string.Join(" ", table.Rows.Cast<DataRow>().Select(r => r[column]));
        }

        [Fact]
        public void AllowedExchangesAndExchangeMode()
        {
            DataTable master = Exchanges();
            DataTable admin = MFManager.GetAllowedExchange(master, "", true);
            Assert.NotSame(master, admin);
            Assert.Equal(3, admin.Rows.Count);
            // "3, 2" splits into "3" and " 2", and the trim makes " 2" match; rows come out in
            // master order, hence "2 3".
            DataTable user = MFManager.GetAllowedExchange(master, "3, 2", false);
            Assert.Equal("2 3", Column(user, "nExchangeCode"));
            Assert.True(MFManager.IsExchangeModeAllowed(user));
            // Only exchange 3 is left and its mode is 0, so no row matches "nExchangeMode = 1".
            Assert.False(MFManager.IsExchangeModeAllowed(MFManager.GetAllowedExchange(master, "3", false)));
        }

        /// <summary>
        /// Arguments are exchange, AMC, plan, option, sub-option, search text, NFO flag, tax
        /// saving, rating and colour. Empty strings, tax saving 2, rating 0 and colour 0 mean all,
        /// while NFO 0 keeps only non-NFO schemes. Expected codes follow scheme-name order, and
        /// "gAmMa" matches because both sides are lowered.
        /// </summary>
        [Theory]
        [InlineData(1, "", "", "", "", "", 0, 2, 0, 0, "101 102 104 103 106 105")]
        [InlineData(2, "", "", "", "", "", 0, 2, 0, 0, "201 202")]
        [InlineData(1, "B01", "", "", "", "", 0, 2, 0, 0, "104 103")]
        [InlineData(1, "", "20", "", "", "", 0, 2, 0, 0, "102 104")]
        [InlineData(1, "", "", "D", "", "", 0, 2, 0, 0, "103 106")]
        [InlineData(1, "", "", "", "P", "", 0, 2, 0, 0, "106")]
        [InlineData(1, "", "", "", "", "gAmMa", 0, 2, 0, 0, "106 105")]
        [InlineData(1, "", "", "", "", "", 1, 2, 0, 0, "108 107")]
        [InlineData(1, "", "", "", "", "", 0, 0, 0, 0, "101 104 103 106 105")]
        [InlineData(1, "", "", "", "", "", 0, 1, 0, 0, "102")]
        [InlineData(1, "", "", "", "", "", 0, 2, 3, 0, "104")]
        [InlineData(1, "", "", "", "", "", 0, 2, 0, 3, "106")]
        public void SchemeListAppliesEachFilter(int exchange, string amc, string plan, string option, string subOption, string text,
            int nfo, int taxSaving, int rating, int colour, string expected)
        {
            // Scheme status 1 keeps active schemes; the token and the user and group ids do not
            // appear in the SQL.
            DataTable schemes = MFManager.GetSchemeList(exchange, amc, plan, option, subOption, "A", text, 1, nfo, taxSaving,
                "token", Connection, "XP01", "U1001", "G01", rating, colour, 0);
            Assert.Equal(expected, Column(schemes, "nSchemeCode"));
        }

        [Fact]
        public void MastersListHasSevenTablesOrAnError()
        {
            // Tables 0, 1, 2 and 6 hold only what exchange 3's active schemes use, sorted by name
            // through ORDER BY 2, so plan codes read "20 10".
            GenericResponse response = MFManager.GetMastersList(Connection, "XP01", 3);
            Assert.True(response.ResponseStatus);
            DataTableCollection tables = response.ResponseDataset.Tables;
            Assert.Equal(7, tables.Count);
            Assert.Equal("B01 D01", Column(tables[0], "sAMCCode"));
            Assert.Equal("20 10", Column(tables[1], "sPlanCode"));
            Assert.Equal("D G", Column(tables[2], "sOptionCode"));
            Assert.Equal("N R", Column(tables[6], "sSubOptionCode"));

            // The missing file throws on open; GetMastersList catches it, sets the status to false
            // and keeps the message.
            response = MFManager.GetMastersList("Data Source=" + Path.Combine(Lookup.AppData, "none.db") + ";FailIfMissing=True", "XP01", 3);
            Assert.False(response.ResponseStatus);
            Assert.NotEmpty(response.Messages[0]);
        }

        [Fact]
        public void AclIsAllowedOnlyForAnIdTheUserHolds()
        {
            // SessionManager reads HttpContext.Current.Session, so the test builds a context with
            // an in-process session first.
            var context = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("test", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
            // " 29" is trimmed to match 29, while "290" does not match because ids are compared
            // whole.
            SessionManager.GetLoggedinUser = new LoggedinUser { ACLIds = "2,290, 29" };
            Assert.True(ACLManager.IsACLAllowed(29));
            SessionManager.GetLoggedinUser.ACLIds = "2,290";
            Assert.False(ACLManager.IsACLAllowed(29));
        }

        [Fact]
        public void ErrorLogAppendsADatedLineWithTheStackTraceWhenAsked()
        {
            // Builds the same path that ErrorLog writes to; deleting the file makes the first line
            // belong to this test.
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "ErrorLog.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(log));
            File.Delete(log);
            Exception ex;
            // Throwing the exception gives it a stack trace, which names this method.
            try { throw new InvalidOperationException("boom"); } catch (Exception thrown) { ex = thrown; }
            ErrorLog.WriteLog("page.aspx", "Method", false, ex);
            // With true the whole ex.ToString() is logged: the second line starts with the type
            // and message, and the stack trace follows on later lines.
            ErrorLog.WriteLog("page.aspx", "Method", true, ex);
            string[] lines = File.ReadAllLines(log);
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d page\.aspx Method: boom$", lines[0]);
            Assert.Contains("System.InvalidOperationException: boom", lines[1]);
            Assert.Contains("ErrorLogAppendsADatedLine", string.Join("\n", lines.Skip(2)));
        }
    }
}
