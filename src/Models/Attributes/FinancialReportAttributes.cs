/*
 * Holds one financial report row: the station and media name as text, plus amounts parsed from the
 * query, tagged with the range's start date.
 */
using System.Web;

namespace WebDashboard.Models.Attributes
{
    public class FinancialReportAttributes
    {
        public string runningdate { get; set; }
        public string Station { get; set; }
        public string MediaName { get; set; }
        public double Payments { get; set; }
        public double Refunds { get; set; }
        public double Total { get; set; }
        public double TotalNet { get; set; }
        public double Tax { get; set; }
        public double FeeTotal { get; set; }
    }
}
