/*
 * Loads chart series for a process date from GetGP. Each row gives a label and three values, and
 * these are kept as four parallel lists on one GPModel returned inside a one-element list.
 * MonthlySales reads its rows with the same layout and the same error handling.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace WebDashboard.Models
{
    public class GPModel
    {
        public List<string> Months { get; set; }
        public List<double> CurrentYValues { get; set; }
        public List<double> LasyYValues { get; set; }
        public List<double> BudgetValues { get; set; }

        /// <summary>
        /// The process date text is passed through unchanged, so it must already be in the form
        /// GetGP accepts. Column 0 of each row is never read.
        /// </summary>
        public List<GPModel> GetGP(string strProcessDate)
        {
            List<GPModel> lstGP = new List<GPModel>();
            GPModel tblGP;
            tblGP = new GPModel();
            tblGP.Months = new List<string>();
            tblGP.CurrentYValues = new List<double>();
            tblGP.LasyYValues = new List<double>();
            tblGP.BudgetValues = new List<double>();

            System.Data.DataSet dsResult = new System.Data.DataSet();
            DBConnection.PopulateDataset(dsResult, "GetGP", strProcessDate);

            // Each row fills one index across all four lists. With three rows, Months[2] and
            // BudgetValues[2] both come from the third row returned.
            for (int ctr = 0; ctr < dsResult.Tables[0].Rows.Count; ctr++)
            {
                try
                {
                    // Columns 1 to 4 are month label, current year, last year and budget.
                    // The values are parsed before any list grows, so a failing row adds nothing
                    // here.
                    double dCurrent = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[2].ToString());
                    double dLast = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[3].ToString());
                    double dBudget = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[4].ToString());
                    tblGP.Months.Add(dsResult.Tables[0].Rows[ctr].ItemArray[1].ToString());
                    tblGP.CurrentYValues.Add(dCurrent);
                    tblGP.LasyYValues.Add(dLast);
                    tblGP.BudgetValues.Add(dBudget);
                }
                catch (Exception)
                {
                    // A failing row adds an empty label and zeros instead of stopping the load.
                    tblGP.Months.Add("");
                    tblGP.CurrentYValues.Add(0);
                    tblGP.LasyYValues.Add(0);
                    tblGP.BudgetValues.Add(0);
                }
            }
            // An empty result still gives the caller one GPModel, with four empty lists.
            lstGP.Add(tblGP);
            return lstGP;
        }
    }
}
