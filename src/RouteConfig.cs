/*
 * Registers MVC routes. Requests for .axd handlers bypass routing, and every other URL maps to
 * controller, action and an optional id, with Home and Index as the defaults.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.UI.WebControls;

namespace WebDashboard
{
    public class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            // Default is the route name that MonthlyBudget passes to GetRouteUrl when it builds
            // its login and home links.
            routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "Home", action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
