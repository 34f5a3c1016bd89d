/*
 * Turns the rows of a named report procedure, run for a date range, into FinancialReportAttributes
 * objects, one per row in row order, each tagged with the start date. Columns 0 and 2 give the
 * station and the media name, column 1 is not read, and columns 3 to 8 give the amounts. A row
 * whose reading throws is kept as a zeroed entry, and an empty result yields one zeroed entry, so
 * a returned list always has at least one item.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebDashboard.Models.Attributes;

namespace WebDashboard.Models.FiancialReport
{
    public class GetFinancialReport : IFinancialReportContents<GetFinancialReport>
    {
        public List<FinancialReportAttributes> GetContents(string datefrom, string dateto, string storedPrc)
        {
            List<FinancialReportAttributes> attributes = new List<FinancialReportAttributes>();
            FinancialReportAttributes s;
            DataSet dtst = new DataSet();
            DBConnection.PopulateDataset(dtst,storedPrc,datefrom,dateto,"","");

            for (int i = 0; i < dtst.Tables[0].Rows.Count; i++)
            {
                // Rows with fewer than nine columns throw when indexed; the catch keeps such a row
                // in its place as a zeroed entry with empty text.
                try
                {
                    s = new FinancialReportAttributes();
                    s.runningdate = datefrom;
                    s.Station = dtst.Tables[0].Rows[i].ItemArray[0].ToString();
                    s.MediaName = dtst.Tables[0].Rows[i].ItemArray[2].ToString();
                    // A missing or unreadable amount counts as 0, and the rest of the row stays.
                    s.Payments = double.TryParse(dtst.Tables[0].Rows[i].ItemArray[3].ToString(), out double payments) ? payments : 0;
                    s.Refunds = double.TryParse(dtst.Tables[0].Rows[i].ItemArray[4].ToString(), out double refunds) ? refunds : 0;
                    // For example, a cell of "12.5" stores 12.5, while DBNull converts to an empty
                    // string, fails TryParse and stores 0.
                    s.Total = double.TryParse(dtst.Tables[0].Rows[i].ItemArray[5].ToString(), out double total) ? total : 0;
                    s.TotalNet = double.TryParse(dtst.Tables[0].Rows[i].ItemArray[6].ToString(), out double totalNet) ? totalNet : 0;
                    s.Tax = double.TryParse(dtst.Tables[0].Rows[i].ItemArray[7].ToString(), out double tax) ? tax : 0;
                    s.FeeTotal = double.TryParse(dtst.Tables[0].Rows[i].ItemArray[8].ToString(), out double feeTotal) ? feeTotal : 0;
                }
                catch (Exception)
                {
                    s = new FinancialReportAttributes();
                    s.runningdate = datefrom;
                    s.Station = "";
                    s.MediaName = "";
                    s.Payments = 0;
                    s.Refunds = 0;
                    s.Total = 0;
                    s.TotalNet = 0;
                    s.Tax = 0;
                    s.FeeTotal = 0;
                }               

                attributes.Add(s);
            }
            // With no rows the loop adds nothing, and this single zeroed entry with the start date
            // is returned instead.
            if (dtst.Tables[0].Rows.Count == 0)
            {
                s = new FinancialReportAttributes();
                s.runningdate = datefrom;
                s.Station = "";
                s.MediaName = "";
                s.Payments = 0;
                s.Refunds = 0;
                s.Total = 0;
                s.TotalNet = 0;
                s.Tax = 0;
                s.FeeTotal = 0;
                attributes.Add(s);
            }
            return attributes;
        }
    }
}
