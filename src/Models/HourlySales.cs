/*
 * Builds hourly sales series for a date and for the same date one year earlier by calling
 * GetHourlySales twice, each time with the date as yyyy-MM-dd text. Labels and current values come
 * from the first result and last-year values from the second. All three lists sit on one
 * HourlySales returned in a one-element list.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace WebDashboard.Models
{
    public class HourlySales
    {
        public List<string> Labels { get; set; }
        public List<double> CurrentValues { get; set; }
        public List<double> LastValues { get; set; }

        public List<HourlySales> GetHourlySales(DateTime runningDate)
        {
            List<HourlySales> lstHourlyReport = new List<HourlySales>();
            HourlySales tblHourlyReport;
            tblHourlyReport = new HourlySales();
            tblHourlyReport.Labels = new List<string>();
            tblHourlyReport.CurrentValues = new List<double>();
            tblHourlyReport.LastValues = new List<double>();


            System.Data.DataSet dsResult = new System.Data.DataSet();
            // From this result, column 1 is the label and column 0 the value. There is no catch,
            // so a non-numeric value throws out of the method.
            DBConnection.PopulateDataset(dsResult, "GetHourlySales",  runningDate.ToString("yyyy-MM-dd"));

            for (int ctr = 0; ctr < dsResult.Tables[0].Rows.Count; ctr++)
            {
                tblHourlyReport.Labels.Add(dsResult.Tables[0].Rows[ctr].ItemArray[1].ToString());
                tblHourlyReport.CurrentValues.Add(Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[0].ToString()));
            }

            System.Data.DataSet dsResult2 = new System.Data.DataSet();
            // AddYears(-1) moves a leap day to the 28th of February of the previous year, so that
            // day is compared with the nearest valid date.
            DBConnection.PopulateDataset(dsResult2, "GetHourlySales",  runningDate.AddYears(-1).ToString("yyyy-MM-dd"));

            // Only column 0 is read here, and LastValues lines up with Labels by position alone.
            // If the two queries return different row counts, the lists differ in length.
            for (int ctr = 0; ctr < dsResult2.Tables[0].Rows.Count; ctr++)
            {
                tblHourlyReport.LastValues.Add(Double.Parse(dsResult2.Tables[0].Rows[ctr].ItemArray[0].ToString()));
            }

            lstHourlyReport.Add(tblHourlyReport);

            return lstHourlyReport;
        }
    }
}
