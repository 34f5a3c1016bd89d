/*
 * Adds the application's routes to the global route table when the site starts.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace WebDashboard
{
    public class MvcApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }
    }
}
