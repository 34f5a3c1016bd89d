using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebDashboard.Tests
{
    /// <summary>
    /// The site that start.sh runs on 127.0.0.1:8080, seen as a browser sees it: a session with
    /// cookies, forms and their hidden fields, and the tables of a page.
    /// </summary>
    public class Site
    {
        public const string Root = "http://127.0.0.1:8080";
        readonly HttpClient client;

        public Site(bool follow = true)
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = follow });
        }

        public HttpResponseMessage Send(string path, HttpContent form = null)
        {
            return form == null ? client.GetAsync(Root + path).Result : client.PostAsync(Root + path, form).Result;
        }

        public string Get(string path)
        {
            return Send(path).Content.ReadAsStringAsync().Result;
        }

        /// <summary>A file of the checkout that the tests run from.</summary>
        public static string Checkout(string path)
        {
            return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../..", path);
        }

        public static string Text(HttpResponseMessage response)
        {
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Posts the login form with the page's anti-forgery token; returns the last page.</summary>
        public HttpResponseMessage SignIn(string user, string password)
        {
            var fields = Hidden(Get("/Account/Login"));
            fields["UserName"] = user;
            fields["password"] = password;
            return Send("/Account/Login", new FormUrlEncodedContent(fields));
        }

        public static Dictionary<string, string> Hidden(string html)
        {
            return Regex.Matches(html, "<input[^>]*type=\"hidden\"[^>]*>").Cast<Match>().ToDictionary(
                m => Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value,
                m => WebUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value));
        }

        /// <summary>The part of a page from a heading to the next one.</summary>
        public static string Section(string html, string title)
        {
            int start = html.IndexOf("<h3>" + title + "</h3>", StringComparison.Ordinal);
            Assert.True(start >= 0, "no section " + title);
            int end = html.IndexOf("<h3>", start + 1, StringComparison.Ordinal);
            return end < 0 ? html.Substring(start) : html.Substring(start, end - start);
        }

        /// <summary>The cells of the first table row that has a cell reading key.</summary>
        public static string[] Row(string html, string key)
        {
            foreach (Match tr in Regex.Matches(html, "<tr>(.*?)</tr>", RegexOptions.Singleline))
            {
                string[] cells = Regex.Matches(tr.Groups[1].Value, "<t[dh][^>]*>(.*?)</t[dh]>", RegexOptions.Singleline)
                    .Cast<Match>().Select(c => WebUtility.HtmlDecode(Regex.Replace(c.Groups[1].Value, "<[^>]*>", "").Trim())).ToArray();
                if (cells.Contains(key)) return cells;
            }
            Assert.Fail("no row " + key);
            return null;
        }
    }

    /// <summary>MariaDB behind the stand-in, for the tests' own sale lines and clean-up.</summary>
    public static class Db
    {
        public static void Execute(string sql, params object[] values)
        {
            using (var connection = new MySqlConnection("Server=127.0.0.1;Port=3307;User ID=root;Database=dashboard"))
            {
                connection.Open();
                var command = new MySqlCommand(sql, connection);
                foreach (object value in values) command.Parameters.Add(new MySqlParameter { Value = value });
                command.ExecuteNonQuery();
            }
        }

        public static DataTable Call(string procedure, string p1 = "", string p2 = "")
        {
            DataSet ds = new DataSet();
            if (p2 == "") DBConnection.PopulateDataset(ds, procedure, p1);
            else DBConnection.PopulateDataset(ds, procedure, p1, p2, "", "");
            return ds.Tables[0];
        }
    }

    /// <summary>
    /// The tests' sale lines: around the dashboard's fixed report date (8 January 2021) and around
    /// today. Transaction numbers from 900001 on are the tests' own.
    /// </summary>
    public class SaleData : IDisposable
    {
        public static readonly DateTime Report = new DateTime(2021, 1, 8), Today = DateTime.Today;
        static readonly List<Tuple<DateTime, double, double>> lines = new List<Tuple<DateTime, double, double>>();

        /// <summary>Value (or value less cost) of the lines in the month of day.</summary>
        public static double InMonth(DateTime day, bool profit = false)
        {
            return lines.Where(l => l.Item1.Year == day.Year && l.Item1.Month == day.Month).Sum(l => profit ? l.Item2 - l.Item3 : l.Item2);
        }

        public SaleData()
        {
            Dispose();
            // transaction, time, station, cashier, media, media type, item, department, quantity, value, cost, tax, fee
            Add(1, Report.AddHours(10.25), "ST1", "Alice", "Visa", "Card", "Socks", 2, 20, 8, 2, 0.5);
            Add(1, Report.AddHours(10.25), "ST1", "Alice", "Visa", "Card", "Ties", 1, 15, 5, 1.5, 0.5);
            Add(2, Report.AddHours(14.5), "ST2", "Bob", "Cash", "Cash", "Socks", 3, 30, 12, 3, 0);
            Add(3, Report.AddHours(14.75), "ST2", "Bob", "Cash", "Cash", "Ties", -1, -15, -5, -1.5, 0);
            Add(4, Report.AddDays(-7).AddHours(9), "ST1", "Alice", "Visa", "Card", "Belts", 1, 25, 10, 2.5, 0.3);
            Add(5, Report.AddYears(-1).AddHours(10.5), "ST1", "Alice", "Cash", "Cash", "Socks", 1, 10, 4, 1, 0);
            Add(10, Today.AddHours(11), "ST1", "Carol", "Visa", "Card", "Bags", 1, 40, 16, 4, 0.4);
            Add(11, Today.AddDays(-7).AddHours(11), "ST1", "Carol", "Cash", "Cash", "Gloves", 1, 20, 8, 2, 0);
            Add(12, Today.AddYears(-1).AddHours(11), "ST1", "Carol", "Cash", "Cash", "Caps", 1, 60, 24, 6, 0);
            Add(20, Today.AddDays(-1).AddHours(9), "ST1", "Dave", "Visa", "Card", "Hats", 2, 50, 20, 5, 1);
            Add(21, Today.AddDays(-1).AddHours(12), "ST2", "Dave", "Cash", "Cash", "Hats", 1, 25, 10, 2.5, 0);
            Add(22, Today.AddDays(-1).AddHours(13), "ST1", "Dave", "Visa", "Card", "Hats", -1, -25, -10, -2.5, -0.5);
        }

        static void Add(int trans, DateTime time, string station, string cashier, string media, string mediaType, string item,
            double quantity, double value, double cost, double tax, double fee)
        {
            lines.Add(Tuple.Create(time, value, cost));
            Db.Execute("INSERT INTO SaleLines VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", 900000 + trans, time, station, cashier,
                media, mediaType, "I-" + item, "S-" + item, item, item, quantity, value, cost, tax, fee);
        }

        public void Dispose()
        {
            Db.Execute("DELETE FROM SaleLines WHERE TransNo > 900000");
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SaleData> { }
}
