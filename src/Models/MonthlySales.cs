/*
 * Loads monthly sales chart series for a process date from GetLastMonthsSales. Each row gives a
 * month label with current-year, last-year and budget values, and these are kept as four parallel
 * lists on one MonthlySales returned inside a one-element list.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace WebDashboard.Models
{
    public class MonthlySales
    {
        public List<string> Months { get; set; }
        public List<double> CurrentYValues { get; set; }
        public List<double> LasyYValues { get; set; }
        public List<double> BudgetValues { get; set; }

        /// <summary>
        /// The process date text is passed through as given. Column 0 of each row is skipped.
        /// Labels come from column 1 and values from columns 2, 3 and 4 in that order.
        /// </summary>
        public List<MonthlySales> GetMonthlySales(string strProcessDate)
        {
            List<MonthlySales> lstMonthlySales = new List<MonthlySales>();
            MonthlySales tblMonthlySales;
            tblMonthlySales = new MonthlySales();
            tblMonthlySales.Months = new List<string>();
            tblMonthlySales.CurrentYValues = new List<double>();
            tblMonthlySales.LasyYValues = new List<double>();
            tblMonthlySales.BudgetValues = new List<double>();

            System.Data.DataSet dsResult = new System.Data.DataSet();
            DBConnection.PopulateDataset(dsResult, "GetLastMonthsSales", strProcessDate);

            // Each row fills one index in all four lists. With rows for three months, index 0 in
            // every list belongs to the first row returned, so callers can plot the lists side by
            // side.
            for (int ctr = 0; ctr < dsResult.Tables[0].Rows.Count; ctr++)
            {
                try
                {
                    // The values are parsed before any list grows, so a failing row adds nothing
                    // here.
                    double dCurrent = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[2].ToString());
                    double dLast = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[3].ToString());
                    double dBudget = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[4].ToString());
                    // The label is added only after all three values have parsed, so a row with a
                    // bad number never leaves a label here without its values.
                    tblMonthlySales.Months.Add(dsResult.Tables[0].Rows[ctr].ItemArray[1].ToString());
                    tblMonthlySales.CurrentYValues.Add(dCurrent);
                    tblMonthlySales.LasyYValues.Add(dLast);
                    tblMonthlySales.BudgetValues.Add(dBudget);
                }
                catch (Exception)
                {
                    // A failing row adds an empty label and zeros instead of stopping the load.
                    tblMonthlySales.Months.Add("");
                    tblMonthlySales.CurrentYValues.Add(0);
                    tblMonthlySales.LasyYValues.Add(0);
                    tblMonthlySales.BudgetValues.Add(0);
                }
            }
            // With no rows the result is still one object, and its four lists are empty.
            lstMonthlySales.Add(tblMonthlySales);
            return lstMonthlySales;
        }
    }
}
