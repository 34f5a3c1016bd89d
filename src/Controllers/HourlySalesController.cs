/*
 * For a session holding LogedUserID, fetches hourly sales for the current moment through
 * HourlySales.GetHourlySales and puts the first result's hour labels and its current and last-year
 * series into ViewBag, with two four-digit year strings. Other sessions are redirected to
 * Account/Login.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using WebDashboard.Models;

namespace WebDashboard.Controllers
{
    public class HourlySalesController : Controller
    {
        
        public ActionResult HourlySales()
        {

            if (Session["LogedUserID"] != null)
            {
                string CURRENTHYEAR = DateTime.Now.ToString("yyyy");
                string LASTHYEAR = DateTime.Now.AddYears(-1).ToString("yyyy");

                HourlySales objHourlySales = new HourlySales();
                // The full DateTime.Now, time of day included, is passed here, where GPController
                // passes a date string.
                List<HourlySales> ListHourlySales = objHourlySales.GetHourlySales(DateTime.Now);


                // When the list is empty, no ViewBag keys are set, the year strings included.
                if (ListHourlySales.Count > 0)
                {
                    ViewBag.SALESHOURS = ListHourlySales[0].Labels;
                    ViewBag.CURRENTHOURS = ListHourlySales[0].CurrentValues;
                    ViewBag.LASTHOURS = ListHourlySales[0].LastValues;
                    ViewBag.CURRENTHYEAR = CURRENTHYEAR;
                    ViewBag.LASTHYEAR = LASTHYEAR;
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
