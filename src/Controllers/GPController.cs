/*
 * Builds the data for a chart page, but only for a session that holds LogedUserID. It takes this
 * year's and last year's numbers as labels and asks GPModel.GetGP for data using today's date as a
 * yyyy-MM-dd string. It then copies the month names and the current, last-year and budget series
 * from the first result into ViewBag. A session without LogedUserID is redirected to
 * Account/Login.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using WebDashboard.Models;

namespace WebDashboard.Controllers
{
    public class GPController : Controller
    {
        // GET: GP
        public ActionResult GP()
        {

            if (Session["LogedUserID"] != null)
            {
                string strDate = DateTime.Now.ToString("yyyy-MM-dd");
                // Formatting and then parsing drops the time of day, and only Year is read, so
                // current year N gives label N.
                DateTime dtDate = DateTime.Parse(strDate);

                string CURRENTYLABEL = dtDate.Year.ToString();

                strDate = DateTime.Now.ToString("yyyy-MM-dd");
                dtDate = DateTime.Parse(strDate);
                // Going back one year gives N-1 for the last-year label.
                dtDate = dtDate.AddYears(-1);
                string LASTYLABEL = dtDate.Year.ToString();

                GPModel objGP = new GPModel();
                List<GPModel> ListGP = objGP.GetGP(DateTime.Now.ToString("yyyy-MM-dd"));


                // An empty list leaves every ViewBag key unset, the year labels too, so the view
                // must cope with nulls.
                if (ListGP.Count > 0)
                {
                    ViewBag.CURRENTYLABEL = CURRENTYLABEL;
                    ViewBag.LASTYLABEL = LASTYLABEL;
                    ViewBag.MONTHS = ListGP[0].Months;
                    ViewBag.CURRENTVALUES = ListGP[0].CurrentYValues;
                    ViewBag.LASTYEARVALUES = ListGP[0].LasyYValues;
                    ViewBag.BUDGETVALUES = ListGP[0].BudgetValues;
                }
                return View();
            }
            else
            {
                return RedirectToAction("Login", "Account");
            }

        }
    }
}
