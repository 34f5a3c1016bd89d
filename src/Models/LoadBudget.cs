using System;
using System.Collections.Generic;
using System.Web;

namespace WebDashboard.Models
{
    /// <summary>
    /// Model for one budget month. It is also the item type for the year and type lists.
    /// </summary>
    public class LoadBudget
    {
        public int iYear { get; set; }
        public int iBudgetType { get; set; }
        public string strBudgetTypeName { get; set; }
        public DateTime dMonth { get; set; } 
        public string strMonth { get; set; }
        public double dMonthVal { get; set; }


        /// <summary>
        /// Returns one entry per month row from GetBudgetValues. When there are none, a single
        /// entry carrying only year and type is returned, so callers always get at least one item.
        /// </summary>
        public List<LoadBudget> GetBudgetValues(int budYear, int budType)
        {
            List<LoadBudget> lstLoadBudget = new List<LoadBudget>();
            LoadBudget tblLoadBudget;

            System.Data.DataSet dsResult = new System.Data.DataSet();

            //--- get a list of budget values stored in DB ---//
            DBConnection.PopulateDataset(dsResult, "GetBudgetValues", budYear.ToString(), budType.ToString(), "", "");

            //--- for each month add to the list ---//
            for (int i = 0; i < dsResult.Tables[0].Rows.Count; i++)
            {
                //--- new class ---//
                tblLoadBudget = new LoadBudget();
                tblLoadBudget.iYear = budYear;
                tblLoadBudget.iBudgetType = budType;
                // Column 0 must parse as a date under the current culture and column 2 as a
                // number. Either failure throws.
                tblLoadBudget.dMonth = DateTime.Parse(dsResult.Tables[0].Rows[i].ItemArray[0].ToString());
                tblLoadBudget.strMonth = dsResult.Tables[0].Rows[i].ItemArray[1].ToString();
                tblLoadBudget.dMonthVal = Double.Parse(dsResult.Tables[0].Rows[i].ItemArray[2].ToString());

                lstLoadBudget.Add(tblLoadBudget);
            }

            // In this placeholder, dMonth stays DateTime.MinValue, strMonth stays null and
            // dMonthVal stays 0.
            if (dsResult.Tables[0].Rows.Count == 0)
            {
                tblLoadBudget = new LoadBudget();
                tblLoadBudget.iYear = budYear;
                tblLoadBudget.iBudgetType = budType;
                lstLoadBudget.Add(tblLoadBudget);
            }

            return lstLoadBudget;
        }

        /// <summary>
        /// Only iYear is filled. Non-integer text in column 0 throws.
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

        /// <summary>
        /// Column 0 is the type number and column 1 its name.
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
                tblLoadBudget.iBudgetType = Int32.Parse(dsResult.Tables[0].Rows[i].ItemArray[0].ToString());
                tblLoadBudget.strBudgetTypeName = dsResult.Tables[0].Rows[i].ItemArray[1].ToString();
                //--- get a list of budget types ---//
                lstLoadBudget.Add(tblLoadBudget);
            }

            return lstLoadBudget;
        }

    }
}
