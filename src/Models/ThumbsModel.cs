/*
 * Reads summary figures for a process date from GetThumbs and turns each result row into one
 * ThumbsModel. A row carries four metrics in groups of three columns: this year, last year and
 * progress. The metrics are average value, sales, UPT and YFT, and all are parsed as doubles.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace WebDashboard.Models
{
    public class ThumbsModel
    {
        /// <summary>
        /// Filled from columns 0, 1 and 2 of the row, in the order of these three properties.
        /// </summary>
        public double ThisYearAvgValue { get; set; }
        public double LastYearAvgValue { get; set; }
        public double ProgressAvgValue { get; set; }

        /// <summary>
        /// Filled from columns 3, 4 and 5.
        /// </summary>
        public double ThisYearSales { get; set; }
        public double LastYearSales { get; set; }
        public double ProgressSales { get; set; }

        /// <summary>
        /// Filled from columns 6, 7 and 8.
        /// </summary>
        public double ThisYearUPT { get; set; }
        public double LastYearUPT { get; set; }
        public double ProgressUPT { get; set; }

        /// <summary>
        /// Filled from columns 9, 10 and 11.
        /// </summary>
        public double ThisYearYFT { get; set; }
        public double LastYearYFT { get; set; }
        public double ProgressYFT { get; set; }

        /// <summary>
        /// Every row needs at least twelve columns of numeric text. A missing column, or an empty
        /// value that Double.Parse rejects, throws out of the method and nothing is returned. Zero
        /// rows give an empty list.
        /// </summary>
        public List<ThumbsModel> GetThumbs(string strProcessDate)
        {
            System.Data.DataSet dsResult = new System.Data.DataSet();
            List<ThumbsModel> lstGetThumbs = new List<ThumbsModel>();
            ThumbsModel tblGetThumbs;

            DBConnection.PopulateDataset(dsResult, "GetThumbs", strProcessDate);

            for (int ctr = 0; ctr < dsResult.Tables[0].Rows.Count; ctr++)
            {
                tblGetThumbs = new ThumbsModel();
                tblGetThumbs.ThisYearAvgValue = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[0].ToString());
                tblGetThumbs.LastYearAvgValue = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[1].ToString());
                // Progress figures are taken as the query supplies them; they are not computed
                // here from the this-year and last-year pair.
                tblGetThumbs.ProgressAvgValue = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[2].ToString());

                tblGetThumbs.ThisYearSales = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[3].ToString());
                tblGetThumbs.LastYearSales = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[4].ToString());
                tblGetThumbs.ProgressSales = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[5].ToString());

                tblGetThumbs.ThisYearUPT = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[6].ToString());
                tblGetThumbs.LastYearUPT = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[7].ToString());
                tblGetThumbs.ProgressUPT = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[8].ToString());

                tblGetThumbs.ThisYearYFT = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[9].ToString());
                tblGetThumbs.LastYearYFT = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[10].ToString());
                tblGetThumbs.ProgressYFT = Double.Parse(dsResult.Tables[0].Rows[ctr].ItemArray[11].ToString());

                lstGetThumbs.Add(tblGetThumbs);
            }

            return lstGetThumbs;
        }
    }
}
