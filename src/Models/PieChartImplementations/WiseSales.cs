/*
 * Builds pie chart data for one day by running a named procedure from the given date to the next
 * day. Column 0 of each row becomes a sales value and column 1 a label, both in row order, inside
 * one PieChartAttributes. Each row gets a colour picked by its index, and a row that fails to read
 * gets a zero value, an empty label and its colour instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebDashboard.Models.Attributes;

namespace WebDashboard.Models.PieChartImplementations
{
    public class WiseSales : IWiseSales<WiseSales>
    {
        public List<PieChartAttributes> GetWiseSales(DateTime runningDate, string storedprcName)
        {
            List<PieChartAttributes> attributes = new List<PieChartAttributes>();
            PieChartAttributes s_pie = new PieChartAttributes();
            s_pie.Cashire = new List<string>();
            s_pie.Sales = new List<double>();
            s_pie.CColour = new List<string>();
            DataSet dtst = new DataSet();
            // Both bounds are formatted as yyyy-MM-dd, the running date and the day after it, so
            // the procedure sees a one-day span.
            DBConnection.PopulateDataset(dtst, storedprcName, runningDate.ToString("yyyy-MM-dd"), runningDate.AddDays(1).ToString("yyyy-MM-dd"), "", "");
            // With no result table at all, a single zero slice with an empty label and the first
            // colour is returned; a table with no rows leaves all three lists empty.
            if (dtst.Tables.Count != 0)
            {
                for (int i = 0; i < dtst.Tables[0].Rows.Count; i++)
                {

                    // A sales value that double.Parse cannot read goes to the catch, which adds a
                    // zero slice with an empty label and the same index-based colour.
                    try
                    {
                        s_pie.Sales.Add(double.Parse(dtst.Tables[0].Rows[i].ItemArray[0].ToString()));
                        s_pie.Cashire.Add(dtst.Tables[0].Rows[i].ItemArray[1].ToString());
                        s_pie.CColour.Add("rgb(" + RandomColours.PickRGB(i) + ")");
                    }
                    catch (Exception)
                    {
                        s_pie.Sales.Add(0);
                        s_pie.Cashire.Add("");
                        s_pie.CColour.Add("rgb(" + RandomColours.PickRGB(i) + ")");
                    }

                }
            }
            else
            {
                s_pie.Sales.Add(0);
                s_pie.Cashire.Add("");
                s_pie.CColour.Add("rgb(" + RandomColours.PickRGB(0) + ")");
            }
            attributes.Add(s_pie);
            return attributes;
        }


    }
}
