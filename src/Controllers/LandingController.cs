/*
 * Fills ViewBag with fixed in-code arrays for two charts, one comparing months across two years
 * and one showing departments, then renders the view. There is no session check, so the page
 * renders without a login.
 */
using System.Web;
using System.Web.Mvc;

namespace WebDashboard.Controllers
{
    public class LandingController : Controller
    {
        public ActionResult LandingIndex()
        {
            //TEST DATA - SALES AND PROFIT
            string CURRENTYLABEL = "2020";
            string LASTYLABEL = "2019";
            // MONTHS, CURRENTVALUES and LASTYEARVALUES line up by index, six entries each, so
            // index 0 pairs "June" with 30598.73 and 39116.13.
            string[] MONTHS = { "June", "July", "August", "September", "October", "November" };
            double[] CURRENTVALUES = { 30598.73, 51668.34, 38593.37, 30161.88, 74401.97, 40060.34 };
            double[] LASTYEARVALUES = { 39116.13, 26733.87, 47863.44, 45432.06, 38234.87, 52730.46 };

            ViewBag.CURRENTYLABEL = CURRENTYLABEL;
            ViewBag.LASTYLABEL = LASTYLABEL;
            ViewBag.MONTHS = MONTHS;
            ViewBag.CURRENTVALUES = CURRENTVALUES;
            ViewBag.LASTYEARVALUES = LASTYEARVALUES;

            //TEST DATA - REVENUE
            string[] DEPARTMENTS = { "Socks", "Bags", "Ties", "Belts", "Swim Wear", "Thermal tops" };
            // REVENUES uses the same six numbers as CURRENTVALUES and lines up by index with
            // DEPARTMENTS.
            double[] REVENUES = { 30598.73, 51668.34, 38593.37, 30161.88, 74401.97, 40060.34 };
            // Each entry is a CSS rgb() string, matched by index to a department, so "Socks" gets
            // rgb(255, 99, 132).
            string[] COLOURS = { "rgb(255, 99, 132)", "rgb(54, 162, 235)", "rgb(255, 205, 86)", "rgb(0, 0, 102)", "rgb(0, 76, 153)", "rgb(153, 0, 76)" };
            ViewBag.DEPARTMENTS = DEPARTMENTS;
            ViewBag.REVENUES = REVENUES;
            ViewBag.COLOURS = COLOURS;
            
            return View();
        }

	}
}
