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
                try
                {
                    s = new FinancialReportAttributes();
                    s.runningdate = datefrom;
                    s.Station = dtst.Tables[0].Rows[i].ItemArray[0].ToString();
                    s.MediaName = dtst.Tables[0].Rows[i].ItemArray[2].ToString();
                    s.Payments = double.Parse(dtst.Tables[0].Rows[i].ItemArray[3].ToString());
                    s.Refunds = double.Parse(dtst.Tables[0].Rows[i].ItemArray[4].ToString());
                    s.Total = double.Parse(dtst.Tables[0].Rows[i].ItemArray[5].ToString());
                    s.TotalNet = double.Parse(dtst.Tables[0].Rows[i].ItemArray[6].ToString());
                    s.Tax = double.Parse(dtst.Tables[0].Rows[i].ItemArray[7].ToString());
                    s.FeeTotal = double.Parse(dtst.Tables[0].Rows[i].ItemArray[8].ToString());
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
