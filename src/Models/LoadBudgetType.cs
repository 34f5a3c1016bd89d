using System;
using System.Collections.Generic;
using System.Web;

namespace WebDashboard.Models
{
    public class LoadBudgetType
    {
        public int iYear { get; set; }
        public int iBudgetType { get; set; }
        public string strBudgetTypeName { get; set; }
        public DateTime dMonth { get; set; }
        public string strMonth { get; set; }
        public double dMonthVal { get; set; }

        /// <summary>
        /// Returns LoadBudget items, not LoadBudgetType, in the same form as
        /// LoadBudget.GetBudgetTypes.
        /// </summary>
        public List<LoadBudget> GetBudgetTypes()
        {
            List<LoadBudget> lstLoadBudget = new List<LoadBudget>();
            LoadBudget tblLoadBudget;

            System.Data.DataSet dsResult = new System.Data.DataSet();

            //--- get a list of budget types stored in DB ---//
            DBConnection.PopulateDataset(dsResult, "GetBudgetTypes", "");

            for (int i = 0; i < dsResult.Tables[0].Rows.Count; i++)
            {
                //--- new class ---//
                tblLoadBudget = new LoadBudget();
                // Column 0 must be integer text, or Int32.Parse throws. Column 1 is the name.
                tblLoadBudget.iBudgetType = Int32.Parse(dsResult.Tables[0].Rows[i].ItemArray[0].ToString());
                tblLoadBudget.strBudgetTypeName = dsResult.Tables[0].Rows[i].ItemArray[1].ToString();
                //--- get a list of budget types ---//
                lstLoadBudget.Add(tblLoadBudget);
            }

            return lstLoadBudget;
        }
    }
}
