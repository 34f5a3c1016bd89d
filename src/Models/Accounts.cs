/*
 * Loads user rows for a login name by calling DBConnection.PopulateDataset with GetUsers, and
 * copies column 0 into UserPass and column 1 into UserName of one Accounts object returned inside
 * a list.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace WebDashboard.Models
{
    public class Accounts
    {
        public string UserPass { get; set; }
        public string UserName { get; set; }


        /// <summary>
        /// The list always holds exactly one Accounts. Each row overwrites the same object, so with
        /// rows ("p1","a") and ("p2","b") the result is "p2","b". With no rows both fields stay
        /// empty.
        /// </summary>
        public List<Accounts> GetAccounts(string loginName)
        {
            List<Accounts> lstAccounts = new List<Accounts>();
            Accounts tblAccounts;
            tblAccounts = new Accounts();
            tblAccounts.UserPass = "";
            tblAccounts.UserName = "";

            System.Data.DataSet dsResult = new System.Data.DataSet();
            DBConnection.PopulateDataset(dsResult, "GetUsers", loginName);

            for (int ctr = 0; ctr < dsResult.Tables[0].Rows.Count; ctr++)
            {
                try
                {
                    tblAccounts.UserPass = dsResult.Tables[0].Rows[ctr].ItemArray[0].ToString();
                    tblAccounts.UserName = dsResult.Tables[0].Rows[ctr].ItemArray[1].ToString();
                }
                catch (Exception)
                {
                    // A row that cannot be read blanks both fields, which also wipes any values
                    // taken from earlier rows.
                    tblAccounts.UserPass = "";
                    tblAccounts.UserName = "";
                }
            }
            lstAccounts.Add(tblAccounts);
            return lstAccounts;
        }
    }
}
