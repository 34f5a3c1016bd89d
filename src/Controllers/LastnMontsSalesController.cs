/*
 * Serves the monthly sales chart page to signed-in users. It puts this year's and last year's
 * labels into ViewBag, along with the months and the current-year, last-year and budget series
 * from the first row that GetMonthlySales returns for today's date. Other visitors go to the login
 * page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using WebDashboard.Models;

namespace WebDashboard.Controllers
{
    public class LastnMontsSalesController : Controller
    {
        public ActionResult LastMonthsSales()
        {
            if (Session["LogedUserID"] != null)
            {
                string currentDate = DateTime.Now.ToString("yyyy-MM-dd"), currentYear = DateTime.Parse(currentDate).Year.ToString();
                string lastYear = DateTime.Parse(currentDate).AddYears(-1).Year.ToString();

                MonthlySales sales = new MonthlySales();

                List<MonthlySales> hist = sales.GetMonthlySales(DateTime.Now.ToString("yyyy-MM-dd"));

                // With no rows the view still renders, but the chart entries stay unset.
                if (hist.Count > 0)
                {
                    ViewBag.CURRENTYLABEL = currentYear;
                    ViewBag.LASTYLABEL = lastYear;
                    ViewBag.MONTHS = hist[0].Months;
                    ViewBag.CURRENTVALUES = hist[0].CurrentYValues;
                    ViewBag.LASTYEARVALUES = hist[0].LasyYValues;
                    ViewBag.BUDGETVALUES = hist[0].BudgetValues;
                }
                return View();
            }
            return RedirectToAction("Login", "Account");
            
        }
    }
}
