/*
 * Drives the running dashboard over HTTP and checks its HTML against known sample sales, usually
 * one table row at a time through Site.Row. Helpers near the top sign in, post WebForms pages back
 * with their hidden state, and build the activation upload, and the tests below call them. Tests
 * that write budget values clean up in a finally block, so a failing assertion leaves no 2020 or
 * current-month budget behind. Membership of the "site" collection means xUnit never runs these
 * tests in parallel with RuleTests, which shares the same data.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace WebDashboard.Tests
{
    /// <summary>One test for each job of the dashboard, through the running site.</summary>
    [Collection("site")]
    public class JobTests
    {
        static readonly DateTime Today = SaleData.Today;

        public static Site SignedIn()
        {
            Site site = new Site();
            // Fails the calling test unless the admin/dashboard sign-in ends on the dashboard
            // address. The tests below then use the returned Site for pages that expect a
            // signed-in user.
            Assert.Equal("/Home/MainScreen", site.SignIn("admin", "dashboard").RequestMessage.RequestUri.AbsolutePath);
            return site;
        }

        [Fact]
        public void SignIn_ShowsTheCompanyAndLeadsToTheDashboard()
        {
            Assert.Contains("Demo Retail Ltd", new Site().Get("/Account/Login"));
            SignedIn(); // the first sign-in of all starts the trial
            string log = Site.Checkout("src/Logs/ServiceLog.txt");
            // Takes the log length before the second sign-in, so the match below only sees text
            // written after that point. Anything logged by the first sign-in or by earlier tests
            // is excluded.
            int before = File.Exists(log) ? File.ReadAllText(log).Length : 0;
            Assert.Contains("<h2>Dashboard</h2>", SignedIn().Get("/Home/MainScreen"));
            Assert.Matches("Unregistered copy [0-9]+ days left", File.ReadAllText(log).Substring(before));
        }

        [Fact]
        public void Dashboard_ShowsTheReportDatesFigures()
        {
            string html = SignedIn().Get("/Home/RedirectResult");
            // The expected figures fit together: 75 in sales over 4 transactions gives 18.75. Each
            // fourth column is the rise over the earlier figure in percent, e.g. (75 − 10) / 10 ×
            // 100 = 650 and (4 − 1) / 1 × 100 = 300.
            Assert.Equal(new[] { "Average transaction value", "18.75", "10", "87.5", "Increase" }, Site.Row(html, "Average transaction value"));
            Assert.Equal(new[] { "Sales", "75", "10", "650", "Increase" }, Site.Row(html, "Sales"));
            Assert.Equal(new[] { "Units per transaction", "1.5", "1", "50", "Increase" }, Site.Row(html, "Units per transaction"));
            Assert.Equal(new[] { "Transactions", "4", "1", "300", "Increase" }, Site.Row(html, "Transactions"));
            Assert.Equal(new[] { Today.DayOfWeek.ToString(), "40.00", "20.00" }, Site.Row(Site.Section(html, "Weekly sales"), Today.DayOfWeek.ToString()));
            string top = Site.Section(html, "Top 5 departments");
            Assert.Equal(new[] { "rgb(95,158,160)", "Socks", "50.00" }, Site.Row(top, "Socks"));
            Assert.Equal(new[] { "rgb(213, 235, 52)", "Belts", "25.00" }, Site.Row(top, "Belts"));
            Assert.Equal(new[] { "rgb(174, 235, 52)", "Ties", "0.00" }, Site.Row(top, "Ties"));
            string hourly = Site.Section(html, "Hourly sales");
            Assert.Equal(new[] { "10:00", "35.00", "10.00" }, Site.Row(hourly, "10:00"));
            Assert.Equal(new[] { "14:00", "15.00", "0.00" }, Site.Row(hourly, "14:00"));
            Assert.Equal(new[] { "I-Socks", "S-Socks", "Socks", "5", "50.00" }, Site.Row(html, "I-Socks"));
            Assert.Equal(new[] { "Friday", "16.67", "25.00" }, Site.Row(Site.Section(html, "Basket values"), "Friday"));
            Assert.Equal(new[] { "rgb(213, 235, 52)", "Bob", "15.00" }, Site.Row(Site.Section(html, "Sales by cashier"), "Bob"));
            Assert.Equal(new[] { "rgb(95,158,160)", "ST1", "35.00" }, Site.Row(Site.Section(html, "Sales by station"), "ST1"));
            Assert.Equal(new[] { "rgb(213, 235, 52)", "Visa", "35.00" }, Site.Row(Site.Section(html, "Sales by media"), "Visa"));

            // A client that has not signed in is expected to be sent to the login page instead of
            // seeing the dashboard.
            HttpResponseMessage anonymous = new Site(false).Send("/Home/MainScreen");
            Assert.Equal("/Account/Login", anonymous.Headers.Location.OriginalString);
        }

        [Fact]
        public void SalesByDepartment_ShowsThisMonthWithColours()
        {
            string[] bags = Site.Row(SignedIn().Get("/Sales/ByDepartment"), "Bags");
            Assert.StartsWith("rgb(", bags[0]);
            Assert.Equal("40.00", bags[2]);
        }

        [Fact]
        public void MonthlySales_ShowsThisYearAgainstLastYearAndBudget()
        {
            // Sales budgets are written with type 1 and gross-profit budgets with type 2, which
            // matches the "2: Gross Profit" entry the budget overview lists.
            MonthlySeries("/LastnMontsSales/LastMonthsSales", "1", "1000.00", SaleData.InMonth(Today), "60.00");
        }

        [Fact]
        public void GrossProfit_ShowsThisYearAgainstLastYearAndBudget()
        {
            MonthlySeries("/GP/GP", "2", "500.00", SaleData.InMonth(Today, true), "36.00");
        }

        /// <summary>
        /// Stores a budget for the current year and month under the given type, then expects two
        /// rows. The header row must name this year, last year and Budget. The current month's row
        /// must show this year's figure to two places, the fixed last-year figure, and the budget
        /// exactly as passed, e.g. "1000.00". The cleanup in finally runs even when an assertion
        /// throws.
        /// </summary>
        static void MonthlySeries(string page, string type, string budget, double thisYear, string lastYear)
        {
            DBConnection.UpdateRecords("UpdateBudgetValues", Today.Year.ToString(), Today.Month.ToString(), type, budget);
            try
            {
                string html = SignedIn().Get(page);
                Assert.Equal(new[] { "", Today.Year.ToString(), (Today.Year - 1).ToString(), "Budget" }, Site.Row(html, "Budget"));
                string month = Today.ToString("MMMM");
                Assert.Equal(new[] { month, thisYear.ToString("0.00"), lastYear, budget }, Site.Row(html, month));
            }
            finally
            {
                Db.Execute("DELETE FROM BudgetValues WHERE BudgetYear = ? AND MonthID = ?", Today.Year, Today.Month);
            }
        }

        [Fact]
        public void HourlySales_ShowsTodayAgainstLastYear()
        {
            Assert.Equal(new[] { "11:00", "40.00", "60.00" }, Site.Row(SignedIn().Get("/HourlySales/HourlySales"), "11:00"));
        }

        [Fact]
        public void FinancialReport_ShowsYesterdayPerStationMediaAndType()
        {
            string html = SignedIn().Get("/FinancialReport/Index");
            // The report is expected to cover yesterday, not today.
            Assert.Contains("Financial report for " + Today.AddDays(-1).ToString("yyyy-MM-dd"), html);
            // The money columns balance in every row below: 50.00 and -25.00 give 25.00, and 22.50
            // and 2.50 add back up to that 25.00.
            Assert.Equal(new[] { "ST1", "Visa", "50.00", "-25.00", "25.00", "22.50", "2.50", "0.50" }, Site.Row(Site.Section(html, "By station and media"), "Visa"));
            Assert.Equal(new[] { "ST2", "Cash", "25.00", "0.00", "25.00", "22.50", "2.50", "0.00" }, Site.Row(Site.Section(html, "By station and media type"), "Cash"));
            Assert.Equal(new[] { "All Stations", "Visa", "50.00", "-25.00", "25.00", "22.50", "2.50", "0.50" }, Site.Row(Site.Section(html, "Media totals"), "Visa"));
            Assert.Equal(new[] { "All Stations", "Card", "50.00", "-25.00", "25.00", "22.50", "2.50", "0.50" }, Site.Row(Site.Section(html, "Media type totals"), "Card"));
        }

        [Fact]
        public void BudgetOverview_ShowsThe2020SalesBudget()
        {
            // Writes a March 2020 budget of type 1 first. The page must then refuse an anonymous
            // client and, once signed in, list that budget as 750.00 along with the year and the
            // type in its lists.
            DBConnection.UpdateRecords("UpdateBudgetValues", "2020", "3", "1", "750");
            try
            {
                Assert.Equal("/Account/Login", new Site(false).Send("/MonthlyBudget/Index").Headers.Location.OriginalString);
                string html = SignedIn().Get("/MonthlyBudget/Index");
                Assert.Equal(new[] { "2020", "1", "March", "750.00" }, Site.Row(html, "March"));
                Assert.Contains("<li>2020</li>", html);
                Assert.Contains("<li>2: Gross Profit</li>", html);
            }
            finally
            {
                Db.Execute("DELETE FROM BudgetValues WHERE BudgetYear = 2020");
            }
        }

        /// <summary>Posts the WebForms page back as its form would, with the control's event.</summary>
        public static HttpResponseMessage PostBack(Site site, string html, string target, string argument, params string[] fields)
        {
            // Starts from the hidden fields of the page last received, so each post carries that
            // page's state. The fields arrive as name/value pairs and later pairs overwrite
            // earlier ones of the same name. An odd count throws at fields[i + 1]. Every post goes
            // to /MonthlyBudget.aspx, whichever page html came from.
            var form = Site.Hidden(html);
            // These two fields tell WebForms which control raised the postback. The tests pass an
            // empty target when a button's name and value are among the fields, making the post a
            // click of that button.
            form["__EVENTTARGET"] = target;
            form["__EVENTARGUMENT"] = argument;
            for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
            return site.Send("/MonthlyBudget.aspx", new FormUrlEncodedContent(form));
        }

        [Fact]
        public void BudgetEditing_ListsSelectsUpdatesAndGoesHome()
        {
            Assert.Equal("/Account/Login", new Site(false).Send("/MonthlyBudget.aspx").Headers.Location.OriginalString);
            Site site = SignedIn();
            // The MVC address is expected to redirect to the WebForms page.
            Assert.Equal("/MonthlyBudget.aspx", site.Send("/Budget/RedirectToAspx").RequestMessage.RequestUri.AbsolutePath);
            string html = site.Get("/MonthlyBudget.aspx");
            try
            {
                // Posting with the category dropdown as event target reloads the grid with the
                // 2020 months of category 2, where March still holds 0.00.
                html = Site.Text(PostBack(site, html, "dpBudCategory", "", "dpYearPicker", "2020", "dpBudCategory", "2"));
                Assert.Equal(new[] { "Select", "03/01/2020 00:00:00", "3", "0.00" }, Site.Row(html, "03/01/2020 00:00:00"));
                // Update with no month selected stores nothing and asks for one.
                Assert.Contains("alert('Select a month first');", Site.Text(PostBack(site, html, "", "", "dpYearPicker", "2020", "dpBudCategory", "2", "txtBudVal", "1", "btnUpdate", "Update")));
                // Select$2 picks the grid's third row, since rows count from zero, which is March.
                // The text box is then expected to hold March's value.
                html = Site.Text(PostBack(site, html, "gridBudget", "Select$2", "dpYearPicker", "2020", "dpBudCategory", "2"));
                Assert.Contains("value=\"0.00\"", Regex.Match(html, "<input[^>]*name=\"txtBudVal\"[^>]*>").Value);
                // Clicking Update with March selected stores 1234.5, which the grid shows back as
                // 1234.50. Row index 2 of the values checked next is March again.
                html = Site.Text(PostBack(site, html, "", "", "dpYearPicker", "2020", "dpBudCategory", "2", "txtBudVal", "1234.5", "btnUpdate", "Update"));
                Assert.Equal(new[] { "Select", "03/01/2020 00:00:00", "3", "1234.50" }, Site.Row(html, "03/01/2020 00:00:00"));
                Assert.Equal(1234.5m, Db.Call("GetBudgetValues", "2020", "2").Rows[2][2]);
                HttpResponseMessage home = PostBack(site, html, "", "", "dpYearPicker", "2020", "dpBudCategory", "2", "btnHome", "Home");
                Assert.Equal("/Home/MainScreen", home.RequestMessage.RequestUri.AbsolutePath);
            }
            finally
            {
                Db.Execute("DELETE FROM BudgetValues WHERE BudgetYear = 2020");
            }
        }

        /// <summary>
        /// Posts the activation page as a multipart form with its hidden fields and the button
        /// named by its label. Any label other than "Request License" presses the apply button.
        /// When file is not empty, it is attached as the upload licence.txt.
        /// </summary>
        public static HttpResponseMessage Activation(string button, string file)
        {
            Site site = new Site();
            var form = new MultipartFormDataContent();
            foreach (var field in Site.Hidden(site.Get("/Activation.aspx"))) form.Add(new StringContent(field.Value), field.Key);
            form.Add(new StringContent(button), button == "Request License" ? "btnRequestLicense" : "btnApplyLicense");
            if (file != "") form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes(file)), "FileUpload1", "licence.txt");
            return site.Send("/Activation.aspx", form);
        }

        [Fact]
        public void Activation_DownloadsTheRequestAndRefusesAFileThatIsNoActivationFile()
        {
            HttpResponseMessage request = Activation("Request License", "");
            // The downloaded request is named after the site, MainStore, and its text must carry
            // the site, this machine's name, today's install date and the system name.
            Assert.Equal("MainStore.BAR", request.Content.Headers.ContentDisposition.FileName);
            string text = Site.Text(request);
            Assert.Contains("<Sitename>MainStore</Sitename><Computername>" + Environment.MachineName + "</Computername><InstalledOn>" + Today.ToString("yyyy-MM-dd") + "</InstalledOn><SystemName>BIT Management Dashboard</SystemName>", text);

            var before = Db.Call("GetSystemSnap").Rows.Count;
            // A file whose fifth part decrypts to another system's name is refused as invalid. A
            // file with only three '|'-separated parts makes the page show the .NET
            // index-out-of-range message.
            Assert.Contains("alert('Invalid Activation File');", Site.Text(Activation("Apply License", "1|2|3|4|" + CommonMethods.Encrypt("Another System"))));
            Assert.Contains("alert('Index was outside the bounds of the array.');", Site.Text(Activation("Apply License", "1|2|3")));
            // Neither refused file may change the number of stored activation rows.
            Assert.Equal(before, Db.Call("GetSystemSnap").Rows.Count);
        }

        [Fact]
        public void LandingPage_ShowsTheSampleFigures()
        {
            string html = new Site().Get("/Landing/LandingIndex");
            // The landing page is fetched without signing in and is expected to show these fixed
            // figures.
            Assert.Equal(new[] { "July", "51668.34", "26733.87" }, Site.Row(html, "July"));
            Assert.Equal(new[] { "rgb(255, 99, 132)", "Socks", "30598.73" }, Site.Row(html, "Socks"));
        }

        [Fact]
        public void ErrorPages_ShowNotFoundForAnUnknownAddressAndTheErrorPageForAFailure()
        {
            HttpResponseMessage missing = new Site().Send("/No/Such/Page");
            // An unknown address is expected to end on the NotFound page instead of a server
            // error.
            Assert.Equal("/Error/NotFound", missing.RequestMessage.RequestUri.AbsolutePath);
            Assert.Contains("Page not found", Site.Text(missing));

            // A sign-in form posted without its anti-forgery token fails in the page.
            HttpResponseMessage failure = new Site().Send("/Account/Login", new StringContent("UserName=admin&password=x", Encoding.UTF8, "application/x-www-form-urlencoded"));
            Assert.Equal("/Error/InternalServerError", failure.RequestMessage.RequestUri.AbsolutePath);
            Assert.Contains("Something went wrong", Site.Text(failure));
        }

        [Fact]
        public void Menu_LinksToTheScreens()
        {
            // The menu is fetched without signing in, and each listed address must appear as an
            // href.
            string html = new Site().Get("/Home/AnotherLink");
            foreach (string link in new[] { "/Home/MainScreen", "/Sales/ByDepartment", "/LastnMontsSales/LastMonthsSales", "/GP/GP", "/HourlySales/HourlySales", "/FinancialReport", "/MonthlyBudget", "/Budget", "/Activation.aspx" })
                Assert.Contains("href=\"" + link + "\"", html);
        }
    }
}
