/*
 * Loads sales values for a running date from GetSalesValue into three parallel lists on one
 * WeekSales: label, current value and last-year value. The object is returned in a one-element
 * list.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace WebDashboard.Models
{
    public class WeekSales
    {
        public List<string> Months { get; set; }
        public List<double> CurrentYValues { get; set; }
        public List<double> LasyYValues { get; set; }

        public List<WeekSales> GetWeekSales(string runningDate)
        {
            List<WeekSales> lstWeekSales = new List<WeekSales>();
            WeekSales tblWeekSales;
            tblWeekSales = new WeekSales();
            tblWeekSales.Months = new List<string>();
            tblWeekSales.CurrentYValues = new List<double>();
            tblWeekSales.LasyYValues = new List<double>();

            System.Data.DataSet dsResult = new System.Data.DataSet();
            // The date text is passed on as given, whereas HourlySales formats a DateTime itself
            // before the call.
            DBConnection.PopulateDataset(dsResult, "GetSalesValue",  runningDate);

            // The label comes from column 2 and the values from columns 0 and 1. There is no
            // catch, so one non-numeric value ends the whole call with an exception.
            for (int ctr = 0; ctr < dsResult.Tables[0].Rows.Count; ctr++)
            {
                tblWeekSales.Months.Add(dsResult.Tables[0].Rows[ctr].ItemArray[2].ToString());
                tblWeekSales.CurrentYValues.Add(Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[0].ToString()));
                tblWeekSales.LasyYValues.Add(Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[1].ToString()));
            }
            // With no rows the caller still gets one object whose lists are empty.
            lstWeekSales.Add(tblWeekSales);
            return lstWeekSales;
        }
    }
}
