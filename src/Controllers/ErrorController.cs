using System.Web.Mvc;

namespace WebDashboard.Controllers
{
    /// <summary>
    /// Both actions only render their view, with no model and no session check, so signed-out
    /// visitors can see them.
    /// </summary>
    public class ErrorController : Controller
    {
        /// <summary>
        /// Notify internal server error
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult InternalServerError()
        {
            return View();
        }

        /// <summary>
        /// Notify page not found error
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult NotFound()
        {
            return View();
        }
    }
}
