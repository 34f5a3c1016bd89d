/*
 * Carries the fast-moving item rows and the summary figure rows together, so one view can receive
 * both.
 */
using System.Collections.Generic;
using System.Web;

namespace WebDashboard.Models
{
    public class ViewModel
    {
        public IEnumerable<FastMovingItems> FastMovingItems { get; set; }
        public IEnumerable<ThumbsModel> Thumbs { get; set; }
    }
}
