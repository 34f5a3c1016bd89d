/*
 * Loads the rows returned by GetHeighstSellingItems for a from-date and a to-date, one
 * FastMovingItems per row, in the order the rows arrive. Quantity is kept as a number, and value
 * is kept as formatted display text.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace WebDashboard.Models
{
    public class FastMovingItems
    {
        public string Itemcode { get; set; }
        public string Sku { get; set; }
        public string ItemName { get; set; }
        public double Quantity { get; set; }
        public string Value { get; set; }


        public List<FastMovingItems> GetFasMovingItems(string fromdate, string todate)
        {
            List<FastMovingItems> lstFastMovingItems = new List<FastMovingItems>();
            FastMovingItems tblFastMovingItems;

            System.Data.DataSet dsResult = new System.Data.DataSet();
            // The dates are passed as given, and the two trailing empty strings take up the call's
            // remaining parameter positions.
            DBConnection.PopulateDataset(dsResult, "GetHeighstSellingItems", fromdate, todate, "", "");

            for (int ctr = 0; ctr < dsResult.Tables[0].Rows.Count; ctr++)
            {
                tblFastMovingItems = new FastMovingItems();
                tblFastMovingItems.Itemcode = dsResult.Tables[0].Rows[ctr].ItemArray[0].ToString();
                tblFastMovingItems.Sku = dsResult.Tables[0].Rows[ctr].ItemArray[1].ToString();
                tblFastMovingItems.ItemName = dsResult.Tables[0].Rows[ctr].ItemArray[2].ToString();
                // There is no catch in this loop, so a quantity or value that Double.Parse rejects
                // throws out of the method and no list is returned.
                tblFastMovingItems.Quantity = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[3].ToString());
                // The value is turned into display text with group separators and two decimals.
                // For example, 12345.5 becomes 12,345.50 under a culture that uses a comma and a
                // point.
                tblFastMovingItems.Value = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[4].ToString()).ToString("#,##0.00");
                lstFastMovingItems.Add(tblFastMovingItems);
            }
            return lstFastMovingItems;
        }
    }
}
