/*
 * Builds department sales chart data from a stored procedure run over a date range. The result is
 * a list holding a single DepartmentSalesAttributes, whose three lists are filled in row order.
 */
using System.Collections.Generic;
using System.Data;
using System.Web;
using WebDashboard.Models.Attributes;

namespace WebDashboard.Models.DepartmentSales
{
    public class AllDepartmentSales : IDepartmentSales<AllDepartmentSales>
    {
        public List<DepartmentSalesAttributes> GetSales(string fromdate, string todate, string storedprc)
        {
            List<DepartmentSalesAttributes> attributes = new List<DepartmentSalesAttributes>();
            DepartmentSalesAttributes s = new DepartmentSalesAttributes();
            s.Departments = new List<string>();
            s.Revenue = new List<double>();
            s.Colour = new List<string>();
            DataSet dtst = new DataSet();
            DBConnection.PopulateDataset(dtst, storedprc, fromdate, todate,"","");
           
                // Column 0 is parsed as revenue and column 1 is read as the department name, and
                // the colour is picked from the row index, so index i matches across all three
                // lists. A revenue value that double.Parse cannot read throws out of the method.
                for (int i = 0; i < dtst.Tables[0].Rows.Count; i++)
                {                    
                        s.Revenue.Add(double.Parse(dtst.Tables[0].Rows[i].ItemArray[0].ToString()));
                        s.Departments.Add(dtst.Tables[0].Rows[i].ItemArray[1].ToString());
                        s.Colour.Add("rgb(" + RandomColours.PickRGB(i) + ")");                                                    
                }
           
            attributes.Add(s);
            return attributes;
        }
    }
}
