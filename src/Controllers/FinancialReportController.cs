/*
 * Shows the financial report to signed-in users. Index checks the LogedUserID session value, runs
 * four report procedures over the range from yesterday to today, and passes the four lists to the
 * view as one tuple. Anyone without that session value is sent to the Account login page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using WebDashboard.Models;
using WebDashboard.Models.Attributes;
using WebDashboard.Models.FiancialReport;

namespace WebDashboard.Controllers
{
    public class FinancialReportController : Controller
    {
        // GET: FinancialReport
        // Default action
        public ActionResult Index()
        {
            if (Session["LogedUserID"] != null)
            {
                // Both dates are yyyy-MM-dd strings, so at any time on the 15th the range is the
                // 14th to the 15th, and the 14th becomes RUNNINGDATE.
                var dateyesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
                var datetoday = DateTime.Now.ToString("yyyy-MM-dd");
                // The order matters, because the view receives the media, type, media total and
                // type total lists as Item1 to Item4.
                Tuple<List<FinancialReportAttributes>, List<FinancialReportAttributes>, List<FinancialReportAttributes>, List<FinancialReportAttributes>> result = new Tuple<List<FinancialReportAttributes>, List<FinancialReportAttributes>, List<FinancialReportAttributes>, List<FinancialReportAttributes>>(
                new GetFinancialReport().GetContents(dateyesterday, datetoday, "GetFinancialReportMedia"),
                new GetFinancialReport().GetContents(dateyesterday, datetoday, "GetFinancialReportType"),
                new GetFinancialReport().GetContents(dateyesterday, datetoday, "GetFinancialReportMediaTotal"),
                new GetFinancialReport().GetContents(dateyesterday, datetoday, "GetFinancialReportTypeTotal"));

                ViewBag.RUNNINGDATE = dateyesterday;
                return View(result);
            }

            else
            {
                return RedirectToAction("Login", "Account");
            }

        }
    }
}
