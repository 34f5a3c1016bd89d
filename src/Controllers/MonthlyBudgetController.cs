using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using WebDashboard.Models;

namespace WebDashboard.Controllers
{
    public class MonthlyBudgetController : Controller
    {
        // GET: MonthlyBudget
        public ActionResult Index()
        {
            // As on the other staff pages, a visitor without a signed-in session goes to the login
            // page.
            if (Session["LogedUserID"] == null)
            {
                return RedirectToAction("Login", "Account");
            }

            LoadBudget loadBudget = new LoadBudget();

            LoadBudgetYears loadbudgetYears = new LoadBudgetYears();

            LoadBudgetType loadBudgetType = new LoadBudgetType();
            
            // The tuple order is what the view reads: budget values, then years, then types.
            // Budget values are always requested with 2020 and 1, whatever today's date is.
            var tuple = new Tuple<List<LoadBudget>, List<LoadBudget>, List<LoadBudget>>(loadBudget.GetBudgetValues(2020, 1),loadbudgetYears.GetBudgetYears(),loadBudgetType.GetBudgetTypes());

            return View(tuple);
        }
    }
}
