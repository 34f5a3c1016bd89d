/*
 * Loads basket values for a date into three parallel lists: current value, previous value and day
 * label. The date is sent to GetBasketValue as yyyy-MM-dd text. Each result row appends at the
 * same index in the lists, and the one filled object is returned inside a one-element list.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace WebDashboard.Models
{
    public class BasketValue
    {
        public List<string> BDay { get; set; }
        public List<double> BasktVal { get; set; }
        public List<double> LastBasktVal { get; set; }

        public List<BasketValue> GetBasketValues(DateTime runningDate)
        {
            List<BasketValue> lstBasketValue = new List<BasketValue>();
            BasketValue tblBasketValue;
            tblBasketValue = new BasketValue();
            tblBasketValue.BDay = new List<string>();
            tblBasketValue.BasktVal = new List<double>();
            tblBasketValue.LastBasktVal = new List<double>();


            System.Data.DataSet dsResult = new System.Data.DataSet();
            DBConnection.PopulateDataset(dsResult, "GetBasketValue", runningDate.ToString("yyyy-MM-dd"));

            // Column 0 is the current value, column 1 the previous value and column 2 the day
            // label. With three rows, BasktVal[2], LastBasktVal[2] and BDay[2] all come from the
            // third row.
            for (int ctr = 0; ctr < dsResult.Tables[0].Rows.Count; ctr++)
            {
                try
                {
                    // Both values are parsed before any list grows, so a failing row adds nothing
                    // here.
                    double dBasket = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[0].ToString());
                    double dLastBasket = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[1].ToString());
                    tblBasketValue.BasktVal.Add(dBasket);
                    tblBasketValue.LastBasktVal.Add(dLastBasket);
                    tblBasketValue.BDay.Add(dsResult.Tables[0].Rows[ctr].ItemArray[2].ToString());
                } catch (Exception)
                {
                    // If either number fails to parse, the row adds 0, 0 and an empty label
                    // instead, so it still takes one index in each list and later rows keep their
                    // positions.
                    tblBasketValue.BasktVal.Add(0);
                    tblBasketValue.LastBasktVal.Add(0);
                    tblBasketValue.BDay.Add("");
                }
            }
            // With no rows the caller still gets one object, whose three lists are empty.
            lstBasketValue.Add(tblBasketValue);
            return lstBasketValue;
        }
    }
}
