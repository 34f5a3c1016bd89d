/*
 * Holds chart data as three parallel lists, where index i of each list describes the same
 * department.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace WebDashboard.Models.Attributes
{
    public class DepartmentSalesAttributes
    {
        public List<string> Departments { get; set; }
        public List<double> Revenue { get; set; }
        public List<String> Colour { get; set; }
    }
}
