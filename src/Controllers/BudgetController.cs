/*
 * Serves the budget page's view, and a redirect that hands the browser to the MonthlyBudget.aspx
 * page at the site root.
 */
using System;
using System.Web;
using System.Web.Mvc;
using WebDashboard.Models;
using WebDashboard.Models.Attributes;
using WebDashboard.Models.DepartmentSales;
namespace WebDashboard.Controllers
{
    public class BudgetController : Controller
    {
        // GET: Budget
        public ActionResult Index()
        {
            return View();
        }

        public RedirectResult RedirectToAspx()
        {
            return Redirect("/MonthlyBudget.aspx");
        }
    }
}
