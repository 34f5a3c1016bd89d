/*
 * Holds pie chart data as three parallel lists, with one slice per shared index.
 */
using System.Collections.Generic;
using System.Web;

namespace WebDashboard.Models.Attributes
{
    public class PieChartAttributes
    {
        public List<string> Cashire { get; set; }
        public List<double> Sales { get; set; }
        public List<string> CColour { get; set; }
    }
}
