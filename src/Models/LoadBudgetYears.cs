using System;
using System.Collections.Generic;
using System.Web;

namespace WebDashboard.Models
{
    public class LoadBudgetYears
    {
        public int iYear { get; set; }
        public int iBudgetType { get; set; }
        public string strBudgetTypeName { get; set; }
        public DateTime dMonth { get; set; }
        public string strMonth { get; set; }
        public double dMonthVal { get; set; }

        /// <summary>
        /// Returns one LoadBudget per row of the first result table, with only iYear set. Column 0
        /// must be integer text, or Int32.Parse throws and no list is returned. An empty table
        /// gives an empty list.
        /// </summary>
        public List<LoadBudget> GetBudgetYears()
        {
            List<LoadBudget> lstLoadBudget = new List<LoadBudget>();
            LoadBudget tblLoadBudget;

            System.Data.DataSet dsResult = new System.Data.DataSet();

            //--- get a list of budget years stored in DB ---//
            DBConnection.PopulateDataset(dsResult, "GetBudgetYears", "");

            //--- for each year add to the list ---//
            for (int i = 0; i < dsResult.Tables[0].Rows.Count; i++)
            {
                //--- new class ---//
                tblLoadBudget = new LoadBudget();

                //--- get a list of budget year ---//
                tblLoadBudget.iYear = Int32.Parse(dsResult.Tables[0].Rows[i].ItemArray[0].ToString());
                lstLoadBudget.Add(tblLoadBudget);
            }

            return lstLoadBudget;
        }
    }
}
