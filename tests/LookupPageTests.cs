/*
 * Drives the running site the way a browser would, through Lookup, and checks the returned HTML:
 * the filter lists for the signed-in user's exchanges, rebinding on an exchange or plan change,
 * the search grid with its columns, buttons and pager, Clear, and a masters load that fails while
 * the database file is moved away. Each test opens a new page, and the tests run one at a time.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace MFSchemeLookup.Tests
{
    /// <summary>
    /// What a user does on the lookup, through the running site as a browser drives it.
    /// </summary>
    public class LookupPageTests
    {
        [Fact]
        public void OpenFillsTheFiltersOfTheUsersFirstExchange()
        {
            var page = new Lookup();
            // Only exchanges 1 and 3 are allowed for the user the site signs in, and the first one
            // is selected.
            Assert.Equal(new[] { "1", "3" }, page.Options("ddlExchange"));
            // "0" is the all entry placed ahead of the rows of exchange 1's masters.
            Assert.Equal(new[] { "0", "A01", "B01", "C01" }, page.Options("ddlAMCName"));
            Assert.Equal(new[] { "0", "20", "49", "50", "10" }, page.Options("ddlPlanName"));
            Assert.Equal(new[] { "0", "D", "G" }, page.Options("ddlOptionName"));
            Assert.Equal(new[] { "0", "N", "P", "R" }, page.Options("ddlSubOption"));
            Assert.Equal(new[] { "0", "1", "2", "3", "4", "5" }, page.Options("ddlRating"));
            Assert.Equal(7, page.Options("ddlColorCodeAll").Length);
            // The NFO row shows for exchange 1, and no grid renders before a search.
            Assert.Contains("id=\"trPanel\"", page.Html);
            Assert.DoesNotContain("grdSchemeList", page.Html);
        }

        [Fact]
        public void ChangingTheExchangeRebindsTheListsAndResetsTheNewOfferFilter()
        {
            // Setting __EVENTTARGET makes the server raise the list's change event, as the
            // browser's autopostback script would.
            var page = new Lookup().Post("__EVENTTARGET", "ddlPlanName", "ddlPlanName", "49");
            page.Post("__EVENTTARGET", "ddlExchange", "ddlExchange", "3");
            Assert.Equal(new[] { "0", "B01", "D01" }, page.Options("ddlAMCName"));
            Assert.Equal(new[] { "0", "N", "R" }, page.Options("ddlSubOption"));
            // Exchange 3 shows no NFO row.
            Assert.DoesNotContain("id=\"trPanel\"", page.Html);
            page.Post("__EVENTTARGET", "ddlExchange", "ddlExchange", "1");
            // Returning to exchange 1 resets NFO to 0, although plan 49 had been chosen earlier.
            Assert.Contains("id=\"rdlstNFO_0\" type=\"radio\" name=\"rdlstNFO\" value=\"0\" checked", page.Html);
        }

        [Fact]
        public void PlanFortyNineOrItsChildLocksTheNewOfferFilterAtOne()
        {
            // NFO is locked when the radio is both disabled and checked at 1.
            const string locked = "name=\"rdlstNFO\" disabled=\"disabled\" value=\"1\" checked";
            var page = new Lookup().Post("__EVENTTARGET", "ddlPlanName", "ddlPlanName", "50");
            Assert.Contains(locked, page.Html);
            Assert.Contains(locked, page.Post("__EVENTTARGET", "ddlPlanName", "ddlPlanName", "49").Html);
            // Any other plan, such as 10, unlocks NFO and puts it back at 0.
            page.Post("__EVENTTARGET", "ddlPlanName", "ddlPlanName", "10");
            Assert.Contains("name=\"rdlstNFO\" value=\"0\" checked", page.Html);
        }

        [Fact]
        public void SearchListsTheMatchingSchemesAndASecondSearchTheNewOnes()
        {
            var page = new Lookup().Post("btnSearch", "Search");
            // Default filters return the first page in name order; the sixth scheme is on page 2.
            Assert.Equal(new[] { "Alpha Equity Fund", "Alpha Tax Saver Fund", "Beta Investor's Bond & Income Fund", "Beta Liquid Fund", "Gamma Balanced Fund" }, page.Schemes);
            Assert.Contains("<th scope=\"col\">Scheme Name</th>", page.Html);
            string liquid = page.Row("Beta Liquid Fund");
            // The risk cell carries the colour of its description.
            Assert.Contains("<td></td><td style=\"background-color:#00B050;color:Black;\">Low</td>", liquid);
            // AMC C01 and rating 1 apply together.
            Assert.Equal(new[] { "Gamma Balanced Fund" }, page.Post("btnSearch", "Search", "ddlAMCName", "C01", "ddlRating", "1").Schemes);

            // PageName=Profile hides the Action column, and PageName=OE prints scheme names as
            // plain cells instead of links, so Schemes finds none.
            var profile = new Lookup("?PageName=Profile").Post("btnSearch", "Search");
            Assert.Contains("<th class=\"noDisplay\" scope=\"col\">Action</th>", profile.Html);
            var orderEntry = new Lookup("?PageName=OE").Post("btnSearch", "Search");
            Assert.Empty(orderEntry.Schemes);
            Assert.Contains("<td>Gamma Balanced Fund</td>", orderEntry.Html);
        }

        [Fact]
        public void RowButtonsFollowTheFlagsAndHandTheRowToTheOpener()
        {
            var page = new Lookup().Post("btnSearch", "Search");
            // Row searches the raw HTML, so the ampersand is given encoded.
            string bond = page.Row("Bond &amp; Income");
            Assert.Contains("btn_buy.jpg\" alt=\"Buy\" onclick=\"javascript:return false;\"", bond);
            // The apostrophe in the scheme name comes out as a backtick, so the quoted script
            // argument stays intact.
            Assert.Contains("PopulateScrip(&#39;MW&#39;,&#39;104&#39;,&#39;Beta Investor`s Bond &amp; Income Fund&#39;,&#39;B01&#39;,&#39;R&#39;,&#39;1&#39;", bond);
            Assert.Contains("btn_SIP_enabled.gif", bond);
            Assert.Contains("AddScheme(&#39;1&#39;,&#39;BSE&#39;,&#39;104&#39;,&#39;Beta Investor`s Bond &amp; Income Fund&#39;,&#39;Beta Mutual Fund&#39;,&#39;Direct&#39;,&#39;G&#39;,&#39;B01&#39;,&#39;23.9000&#39;", bond);
            Assert.Contains("&#39;Low to Moderate&#39;,&#39;#92D050&#39;);", bond);

            page.Post("__EVENTTARGET", "ddlExchange", "ddlExchange", "3").Post("btnSearch", "Search");
            Assert.Equal(2, page.Schemes.Length);
            // The search starts at the grid, so script elsewhere on the page is not counted;
            // exchange 3's rows carry no PopulateScrip.
            Assert.DoesNotContain("PopulateScrip", page.Html.Substring(page.Html.IndexOf("grdSchemeList")));
        }

        [Fact]
        public void ThePagerShowsTheNextPage()
        {
            var page = new Lookup().Post("btnSearch", "Search");
            // The pager link posts Page$2 back to the grid.
            Assert.Contains("__doPostBack(&#39;grdSchemeList&#39;,&#39;Page$2&#39;)", page.Html);
            Assert.Equal(new[] { "Gamma Midcap Fund" }, page.Post("__EVENTTARGET", "grdSchemeList", "__EVENTARGUMENT", "Page$2").Schemes);
        }

        [Fact]
        public void ClearResetsEveryFilterAndHidesTheGrid()
        {
            var page = new Lookup().Post("__EVENTTARGET", "ddlExchange", "ddlExchange", "3");
            page.Post("btnSearch", "Search", "ddlAMCName", "D01", "ddlPlanName", "20", "ddlOptionName", "G", "ddlSubOption", "N",
                "ddlRating", "3", "ddlColorCodeAll", "4", "ddlPageSize", "10", "txtSchemeName", "tax", "rdlstTaxSaving", "1");
            // All filters combined on exchange 3 leave one scheme.
            Assert.Equal(new[] { "Delta Tax Advantage Fund" }, page.Schemes);
            page.Post("btnClear", "Clear");
            foreach (string list in new[] { "ddlExchange", "ddlAMCName", "ddlPlanName", "ddlOptionName", "ddlSubOption", "ddlRating", "ddlColorCodeAll", "ddlPageSize" })
            {
                // Selected falls back to the first option when none is marked, so each list must
                // sit on its first entry.
                Assert.Equal(page.Options(list)[0], page.Selected(list));
            }
            // The name is followed directly by id, meaning the box has no value attribute.
            Assert.Contains("name=\"txtSchemeName\" id", page.Html);
            // Tax saving returns to 2, the all choice.
            Assert.Contains("name=\"rdlstTaxSaving\" value=\"2\" checked", page.Html);
            Assert.DoesNotContain("grdSchemeList", page.Html);
        }

        [Fact]
        public void AFailingMastersListIsLoggedAndLeavesOnlyAll()
        {
            // This page is opened while the database is present so that its form can post back
            // after the file is moved.
            var opened = new Lookup();
            string db = Path.Combine(Lookup.AppData, "MF.db"), log = Path.Combine(Lookup.AppData, "ErrorLog.txt");
            // Counts the existing lines so that only the lines this test adds are checked.
            int lines = File.Exists(log) ? File.ReadAllLines(log).Length : 0;
            File.Move(db, db + ".away");
            try
            {
                var page = new Lookup();
                // Only the all entry is left when the masters fail to load.
                Assert.Equal(new[] { "0" }, page.Options("ddlAMCName"));
                Assert.Equal(new[] { "0" }, page.Options("ddlSubOption"));
                // The plan 49 lock still applies with no database.
                Assert.Contains("disabled=\"disabled\" value=\"1\" checked", opened.Post("__EVENTTARGET", "ddlPlanName", "ddlPlanName", "49").Html);
            }
            finally
            {
                // Restoring in finally keeps the database in place for the next tests even if an
                // assertion fails.
                File.Move(db + ".away", db);
            }
            // The two requests made while the database was away add two BindDropDownLists lines
            // between them.
            Assert.Equal(2, File.ReadAllLines(log).Skip(lines).Count(line => line.Contains("frmMFSchemeLookup.aspx BindDropDownLists: ")));
        }
    }
}
