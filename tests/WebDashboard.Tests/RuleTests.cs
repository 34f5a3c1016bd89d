/*
 * Tests the rules behind the dashboard's screens mostly by calling its model and helper classes
 * directly, with a few sign-ins through the site. They cover the licence trial countdown and
 * expiry, sign-in refusals, how hourly and monthly series are paired and cut, and how budget
 * values are stored and read back. Tests that change activation or budget data put it back in
 * finally. The "site" collection keeps them from running in parallel with JobTests.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using WebDashboard.Models;
using Xunit;

namespace WebDashboard.Tests
{
    /// <summary>The rules and error paths the jobs rest on.</summary>
    [Collection("site")]
    public class RuleTests
    {
        static readonly DateTime Today = SaleData.Today;

        /// <summary>
        /// Replaces the activation data with one entry under key 4 holding an encrypted expiry
        /// date. This is the same form the first licence check is shown to create below.
        /// </summary>
        static void SetTrialExpiry(DateTime expiry)
        {
            DBConnection.UpdateRecords("clearSnap");
            DBConnection.UpdateRecords("UpdateActivation", "4", CommonMethods.Encrypt(expiry.ToString("yyyy-MM-dd")));
        }

        [Fact]
        public void LicenceCheck_StartsCountsDownExpiresAndRefusesAStrayPart()
        {
            DataTable saved = Db.Call("GetSystemSnap");
            string smtpLog = Site.Checkout("run/smtp.log");
            try
            {
                DBConnection.UpdateRecords("clearSnap");
                // With no activation data, the first check starts a 30-day trial and stores its
                // end date, encrypted, as the only entry under key 4. The expected messages end
                // with a space.
                Assert.Equal(Tuple.Create(true, "Unregistered copy 30 days left "), CommonMethods.Load_License());
                DataTable trial = Db.Call("GetSystemSnap");
                Assert.Equal("4", trial.Rows.Cast<DataRow>().Single()[0].ToString());
                Assert.Equal(Today.AddDays(30).ToString("yyyy-MM-dd"), CommonMethods.Decrypt(trial.Rows[0][1].ToString()));

                SetTrialExpiry(Today.AddDays(5));
                // An expiry five days ahead reads as 5 days left. The same warning is expected in
                // the mail log and on the sign-in page, even after a failed sign-in.
                Assert.Equal(Tuple.Create(true, "Unregistered copy 5 days left "), CommonMethods.Load_License());
                Assert.Contains("Unregistered copy 5 days left", File.ReadAllText(smtpLog));
                Assert.Contains("Unregistered copy 5 days left", Site.Text(new Site().SignIn("nobody", "x")));

                // An expiry of today already counts as expired, and sign-in is then refused even
                // with the right password.
                SetTrialExpiry(Today);
                Assert.Equal(Tuple.Create(false, "The 30 day free trial period has expired! Activate System Before Use "), CommonMethods.Load_License());
                Assert.Contains("License failed! Please Contact Administrator", Site.Text(new Site().SignIn("admin", "dashboard")));

                DBConnection.UpdateRecords("clearSnap");
                // Key 3 alone, with no trial entry, is reported as an unregistered copy that must
                // be activated, not as a trial.
                DBConnection.UpdateRecords("UpdateActivation", "3", CommonMethods.Encrypt("MainStore"));
                Assert.Equal(Tuple.Create(false, "Unregistered copy! Activate System Before Use "), CommonMethods.Load_License());
            }
            finally
            {
                DBConnection.UpdateRecords("clearSnap");
                // Writes back, row by row, the activation table read before the test, so later
                // tests see the licence state they started with.
                foreach (DataRow row in saved.Rows) DBConnection.UpdateRecords("UpdateActivation", row[0].ToString(), row[1].ToString());
            }
        }

        [Fact]
        public void SignIn_RefusesAnEmptyFieldAnUnknownUserAndAWrongPassword()
        {
            Assert.Contains("Please Provide Username", Site.Text(new Site().SignIn("", "dashboard")));
            Assert.Contains("Please provide password", Site.Text(new Site().SignIn("admin", "")));
            Assert.Contains("Invalid User Name Or Password!", Site.Text(new Site().SignIn("nobody", "dashboard")));
            Assert.Contains("Invalid User Name Or Password!", Site.Text(new Site().SignIn("admin", "wrong")));
        }

        [Fact]
        public void HourlySeries_PairsTheSame24HoursOfBothYears()
        {
            // Asking for the day one year after SaleData.Report makes that report day the
            // last-year side. So 10:00 is expected to hold 0 now and 35 a year back, over all 24
            // hours.
            HourlySales hourly = new HourlySales().GetHourlySales(SaleData.Report.AddYears(1))[0];
            Assert.Equal(24, hourly.Labels.Count);
            Assert.Equal("10:00", hourly.Labels[10]);
            Assert.Equal(0, hourly.CurrentValues[10]);
            Assert.Equal(35, hourly.LastValues[10]);
            Assert.Equal(24, hourly.LastValues.Count);
        }

        [Fact]
        public void MonthlySeries_RunFromJanuaryToTheGivenMonth()
        {
            // A mid-March date gives January to March, and a 31 January date gives January alone.
            // Only January holds sales in either year.
            MonthlySales sales = new MonthlySales().GetMonthlySales("2021-03-15")[0];
            Assert.Equal(new[] { "January", "February", "March" }, sales.Months);
            Assert.Equal(new double[] { 75, 0, 0 }, sales.CurrentYValues);
            Assert.Equal(new double[] { 10, 0, 0 }, sales.LasyYValues);
            GPModel gp = new GPModel().GetGP("2021-01-31")[0];
            Assert.Equal(new double[] { 45 }, gp.CurrentYValues);
            Assert.Equal(new double[] { 6 }, gp.LasyYValues);
        }

        [Fact]
        public void BudgetValues_RoundTripAndRefuseAnEmptyValue()
        {
            try
            {
                // Each successful write returns the year. Writing July again replaces 12.5 with
                // 20. An empty value is refused with the database's error text returned, and 20
                // stays stored.
                Assert.Equal("2020", DBConnection.UpdateRecords("UpdateBudgetValues", "2020", "7", "1", "12.5"));
                Assert.Equal("2020", DBConnection.UpdateRecords("UpdateBudgetValues", "2020", "7", "1", "20"));
                Assert.Contains("Incorrect decimal value", DBConnection.UpdateRecords("UpdateBudgetValues", "2020", "7", "1", ""));
                // Index 6 is July, counting months from zero. Type 2, which is never written here,
                // reads 0 for July.
                LoadBudget july = new LoadBudget().GetBudgetValues(2020, 1)[6];
                Assert.Equal(new DateTime(2020, 7, 1), july.dMonth);
                Assert.Equal("7", july.strMonth);
                Assert.Equal(20, july.dMonthVal);
                Assert.Equal(0, new LoadBudget().GetBudgetValues(2020, 2)[6].dMonthVal);
                Assert.Contains(2020, new LoadBudgetYears().GetBudgetYears().Select(y => y.iYear));
            }
            finally
            {
                Db.Execute("DELETE FROM BudgetValues WHERE BudgetYear = 2020");
            }
        }
    }
}
