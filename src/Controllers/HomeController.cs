/*
 * Builds a sales dashboard for a session-authenticated user and sends anyone else to the Account
 * controller's Login action. MainScreen works from one fixed report date and derives a month
 * range, the prior year and a ten-day window from it. It asks several model classes for weekly,
 * hourly, department, basket, pie-chart and comparison figures and copies the first row of each
 * result into ViewBag. Only the fast-moving items travel in the ViewModel passed to the view. The
 * other actions just redirect or render a named view.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using WebDashboard.Models;
using NLog;

namespace WebDashboard.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// Because this field is static, one value is shared by every request and controller
        /// instance in the application domain.
        /// </summary>
        public static string systemAlert = "";

        /// <summary>
        /// Responds to GET only and never renders a view of its own, so a request here always ends
        /// at Account/Login.
        /// </summary>
        [HttpGet]
        public ActionResult Index()
        {
            return RedirectToAction("Login", "Account");
        }
        public ActionResult MainScreen()
        {
            // DateTime.Parse reads the literal with the current thread culture, so which part
            // becomes the day and which the month depends on that culture.
            DateTime reportdate = DateTime.Parse("01/08/2021");
            // The month range runs from the first to the last day of the report month; for a March
            // date, startDate is March 1 and adding a month then subtracting a day gives March 31,
            // and in a leap year February ends on the 29th.
            DateTime startDate = new DateTime(reportdate.Year, reportdate.Month, 1);
            DateTime endDate = startDate.AddMonths(1).AddDays(-1);


            // Any non-null session value counts as logged in; without one, the else branch
            // redirects to Login before any model is queried.
            if (Session["LogedUserID"] != null)
            {
                ViewModel viewModel = new ViewModel();
                string ReportDate = reportdate.ToString("yyyy-MM-dd");
                #region Thumbs Model Variables
                ThumbsModel thumbsModel = new ThumbsModel();
                List<ThumbsModel> thumbsData = thumbsModel.GetThumbs(ReportDate);

                // Every section reads only element zero of its result list; when a list is empty
                // its ViewBag keys are never set and the view sees null for them.
                if (thumbsData.Count > 0)
                {
                    ViewBag.ThisAvgVal = thumbsData[0].ThisYearAvgValue;
                    ViewBag.LastAvgVal = thumbsData[0].LastYearAvgValue;
                    ViewBag.AvgProgress = thumbsData[0].ProgressAvgValue;
                    // Only a strictly positive progress value gives "Increase"; zero, as well as
                    // any negative value, gives "Decrease".
                    if (thumbsData[0].ProgressAvgValue > 0)
                    {
                        ViewBag.AvgDirecttion = "Increase"; //green color
                    }

                    else
                    {
                        ViewBag.AvgDirecttion = "Decrease"; //red color
                    }

                    ViewBag.ThisSales = thumbsData[0].ThisYearSales;
                    ViewBag.LastSales = thumbsData[0].LastYearSales;
                    ViewBag.TsalesProgress = thumbsData[0].ProgressSales;
                    if (thumbsData[0].ProgressSales > 0)
                    {
                        ViewBag.SalesDirection = "Increase"; //green color
                    }

                    else
                    {
                        ViewBag.SalesDirection = "Decrease"; //red color
                    }

                    ViewBag.ThisUPT = thumbsData[0].ThisYearUPT;
                    ViewBag.LastUPT = thumbsData[0].LastYearUPT;
                    ViewBag.UPTprogress = thumbsData[0].ProgressUPT;
                    if (thumbsData[0].ProgressUPT > 0 )
                    {
                        ViewBag.UPTDirection = "Increase"; //green color
                    }

                    else
                    {
                        ViewBag.UPTDirection = "Decrease"; //red color
                    }

                    ViewBag.ThisYFT = thumbsData[0].ThisYearYFT;
                    ViewBag.LastYFT = thumbsData[0].LastYearYFT;
                    ViewBag.YFTProgress = thumbsData[0].ProgressYFT;
                    if (thumbsData[0].ProgressYFT > 0)
                    {
                        ViewBag.YFTDirection = "Increase"; //green color
                    }

                    else
                    {
                        ViewBag.YFTDirection = "Decrease"; //red color
                    }
                }
                #endregion

                #region Yearly Sales
                string CurrentYear = reportdate.Year.ToString();
                string LastYear = reportdate.AddYears(-1).Year.ToString();
                WeekSales WeekSalesObj = new WeekSales();
                // Week sales are requested for the clock's current day, not for reportdate, so
                // this chart is the only section that is not tied to the fixed report date.
                List<WeekSales> ysalesData = WeekSalesObj.GetWeekSales(DateTime.Now.ToString("yyyy-MM-dd"));

                if (ysalesData.Count > 0)
                {
                    ViewBag.CURRENTYLABEL = "This Week";
                    ViewBag.LASTYLABEL = "Last Week";
                    ViewBag.MONTHS = ysalesData[0].Months;
                    ViewBag.CURRENTVALUES = ysalesData[0].CurrentYValues;
                    ViewBag.LASTYEARVALUES = ysalesData[0].LasyYValues;
                }

                #endregion

                #region Tope Selling Department Month To Date
                // The range is passed as yyyy-MM-dd strings built from the month bounds above, so
                // it covers the whole report month.
                List<Models.Attributes.DepartmentSalesAttributes> departmentSales = new Models.DepartmentSales.AllDepartmentSales().GetSales(startDate.ToString("yyyy-MM-dd"), endDate.ToString("yyyy-MM-dd"),"GetTop5Departmensales");

                if (departmentSales.Count > 0)
                {
                    ViewBag.DEPARTMENTS = departmentSales[0].Departments;
                    ViewBag.REVENUES = departmentSales[0].Revenue;
                    ViewBag.COLOURS = departmentSales[0].Colour;
                }
                #endregion

                #region  HourlySales Model
                // These recompute the same years held since the yearly section, now with the
                // "yyyy" format, which zero-pads to four digits.
                CurrentYear = reportdate.ToString("yyyy");
                LastYear = reportdate.AddYears(-1).ToString("yyyy");

                HourlySales HourlyObj = new HourlySales();
                List<HourlySales> GetSalesHourly = HourlyObj.GetHourlySales(reportdate);

                if (GetSalesHourly.Count > 0)
                {
                    ViewBag.SALESHOURS = GetSalesHourly[0].Labels;
                    ViewBag.CURRENTHOURS = GetSalesHourly[0].CurrentValues;
                    ViewBag.LASTHOURS = GetSalesHourly[0].LastValues;
                    ViewBag.CURRENTHYEAR = CurrentYear;
                    ViewBag.LASTHYEAR = LastYear;
                }

                #endregion

                #region  Fast Moving Items Models
                // The window starts ten days before reportdate and ends on it; both ends are
                // passed as yyyy-MM-dd strings.
                DateTime historyDate = reportdate.AddDays(-10);
                viewModel.FastMovingItems = new FastMovingItems().GetFasMovingItems(historyDate.ToString("yyyy-MM-dd"), reportdate.ToString("yyyy-MM-dd"));
                #endregion

                #region Get Basket Values
                BasketValue BasktObj = new BasketValue();
                List<BasketValue> getBasketValues = BasktObj.GetBasketValues(reportdate);

                if (getBasketValues.Count > 0)
                {
                    ViewBag.DLBASKETVAL = getBasketValues[0].LastBasktVal;
                    ViewBag.DBASKETVAL = getBasketValues[0].BasktVal;
                    ViewBag.DSALESDAY = getBasketValues[0].BDay;
                }
                #endregion

                #region Piechart Section Implementations

                #region Wise Cashire Sales
                // The three pie-chart sections call GetWiseSales with the same date and differ
                // only in the string argument. Each copies the result's Cashire, Sales and CColour
                // fields into its own ViewBag keys, so the station and media labels also come from
                // the Cashire field.
                List<Models.Attributes.PieChartAttributes> wiseCashireSales = new Models.PieChartImplementations.WiseSales().GetWiseSales(reportdate, "GetCashireWiseSales");
                if (wiseCashireSales.Count > 0)
                {
                    ViewBag.CASHIRE = wiseCashireSales[0].Cashire;
                    ViewBag.CSALES = wiseCashireSales[0].Sales;
                    ViewBag.CCOLOURS = wiseCashireSales[0].CColour;
                }
                #endregion

                #region Wise Station Sales
                List<Models.Attributes.PieChartAttributes> wiseStationSales = new Models.PieChartImplementations.WiseSales().GetWiseSales(reportdate, "GetSationWiseSales");
                if (wiseStationSales.Count > 0)
                {
                    ViewBag.ISTATION = wiseStationSales[0].Cashire;
                    ViewBag.DTSALES = wiseStationSales[0].Sales;
                    ViewBag.STCOLOUR = wiseStationSales[0].CColour;
                }
                #endregion

                #region Wise Media Sales
                List<Models.Attributes.PieChartAttributes> wiseMediaSales = new Models.PieChartImplementations.WiseSales().GetWiseSales(reportdate, "GetMediaWiseSales");
                if (wiseMediaSales.Count > 0)
                {
                    ViewBag.MSTATION = wiseMediaSales[0].Cashire;
                    ViewBag.MSALES = wiseMediaSales[0].Sales;
                    ViewBag.SMCOLOUR = wiseMediaSales[0].CColour;
                }
                #endregion

                #endregion


                // Only FastMovingItems is carried in the model; every other figure reaches the
                // view through ViewBag.
                return View(viewModel);
            }

            else
                return RedirectToAction("Login", "Account");
        }
        [HttpGet]
        public ActionResult AnotherLink()
        {
            // Renders the Index view by name without running the Index action, so this request
            // does not redirect to Login.
            return View("Index");
        }

        public ActionResult RedirectResult()
        {
            // Sends the browser to MainScreen, where the session check still applies.
            return RedirectToAction("MainScreen", "Home");
        }
    }
}
