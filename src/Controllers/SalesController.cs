/*
 * Shows signed-in users their department sales for the current calendar month. It copies the
 * department names, revenues and colours from the first result row into ViewBag, and sends
 * visitors without a session to the login page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using WebDashboard.Models;

namespace WebDashboard.Controllers
{
    public class SalesController : Controller
    {
        public ActionResult ByDepartment()
        {
            DateTime today = DateTime.Now, firstDayOfMonth = new DateTime(today.Year, today.Month, 1);
            // Adding a month and stepping back a day gives the month's last day, such as 31 for
            // March or 28 for February 2023.
            DateTime lastDayOfMonth = firstDayOfMonth.AddMonths(1).AddDays(-1d);

            if (Session["LogedUserID"] != null)
            {
                List<WebDashboard.Models.Attributes.DepartmentSalesAttributes> hist =
                  new WebDashboard.Models.DepartmentSales.AllDepartmentSales().GetSales(firstDayOfMonth.ToString("yyyy-MM-dd"), lastDayOfMonth.ToString("yyyy-MM-dd"), "GetDepartmensales");

                if (hist.Count > 0)
                {
                    ViewBag.DEPARTMENTS = hist[0].Departments;
                    ViewBag.REVENUES = hist[0].Revenue;
                    ViewBag.COLOURS = hist[0].Colour;
                }

                return View();
            }
            return RedirectToAction("Login", "Account");
        }       
    }
}
