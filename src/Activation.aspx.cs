/*
 * Serves the license activation page. One button downloads a request file that describes this
 * installation, and the other uploads an activation file and stores its fields in the database.
 * The request file is built from the site name in the GetSystemDetails dataset, the web server's
 * machine name, today's date and CommonMethods.SystemName. An upload is accepted only if its fifth
 * pipe-separated field decrypts to SystemName; the stored activation rows are then cleared and
 * rewritten. Both handlers report failures to the browser through a startup alert script.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebDashboard
{
    public partial class Activation : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btnRequestLicense_Click(object sender, EventArgs e)
        {
            try
            {
                string SiteName = "";
                string MachineName = "";
                string InstalledOn = "";
                

                System.Data.DataSet DS = new System.Data.DataSet();
                DBConnection.PopulateDataset(DS, "GetSystemDetails", "");
                // Each row overwrites SiteName, so the first column of the last row wins. With no
                // rows the name stays empty and the downloaded file is named just ".BAR".
                for (int i = 0; i < DS.Tables[0].Rows.Count; i++)
                {
                    SiteName = DS.Tables[0].Rows[i].ItemArray[0].ToString();
                }

                MachineName = System.Environment.MachineName;
                InstalledOn = DateTime.Now.ToString("yyyy-MM-dd");
                System.IO.StringWriter s = new System.IO.StringWriter();
                Response.ContentType = "text/plain";
                Response.AddHeader("content-disposition", "attachment;filename=" + string.Format("{0}.BAR", new object[] { SiteName }));
                // Clearing discards any buffered page output, so the attachment holds only the
                // activation text written below.
                Response.Clear();
                using (System.IO.StreamWriter fs = new System.IO.StreamWriter(Response.OutputStream, System.Text.Encoding.UTF8))
                {
                    fs.Write("<Activation><Content>" + "<Sitename>" + SiteName + "</Sitename>" + "<Computername>" + MachineName + "</Computername>" + "<InstalledOn>" + InstalledOn + "</InstalledOn>" + "<SystemName>" + CommonMethods.SystemName + "</SystemName>" + "</Content></Activation>");
                }
                // Ending the response stops page processing, so no page markup is appended after
                // the file content.
                Response.End();



            }
            catch (Exception ex)
            {
                // Any failure, such as GetSystemDetails returning no table, is reported as
                // incomplete configuration rather than with the exception text.
                string strMsg = "Please complete the configurations first!";
                ClientScript.RegisterStartupScript(this.GetType(), "BIT Management Dashboard Error", "alert('" + strMsg + "');", true);
            }


        }

        protected void btnApplyLicense_Click(object sender, EventArgs e)
        {
            try
            {
                if (FileUpload1.FileName != "")
                {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(FileUpload1.FileContent))
                    {
                        string actDetails = sr.ReadToEnd();
                        if (actDetails != "")
                        {
                            int cnt = 1;
                            string[] licenseContents = actDetails.Split('|');
                            // Field index 4 must decrypt to SystemName. A file with fewer than
                            // five fields throws here, as does one whose field is not valid
                            // encrypted text, and the catch below shows that exception's message.
                            if (CommonMethods.Decrypt(licenseContents[4].ToString()) == CommonMethods.SystemName)
                            {
                                // Existing entries are cleared first so only the uploaded fields
                                // remain. Each field is then stored under its 1-based position, so
                                // the third field becomes entry 3 and the fourth entry 4;
                                // Load_License decrypts these as the site name and the expiry
                                // date.
                                DBConnection.UpdateRecords("clearSnap", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "");
                                foreach (string licdetails in licenseContents)
                                {
                                    DBConnection.UpdateRecords("UpdateActivation", cnt.ToString(), licdetails, "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "");
                                    cnt++;
                                }
                            }
                            else
                            {
                                throw new InvalidOperationException("Invalid Activation File");
                            }
                        }
                        // This success alert is registered even when the file was empty. When no
                        // file was chosen, no alert is shown at all.
                        string strMsg = "Uploaded Sucessfully!";
                        ClientScript.RegisterStartupScript(this.GetType(), "BIT Management Dashboard Error", "alert('" + strMsg + "');", true);
                    }
                }
            }
            catch (Exception ex)
            {
                string strMsg = ex.Message;
                ClientScript.RegisterStartupScript(this.GetType(), "BIT Management Dashboard Error", "alert('" + strMsg + "');", true);
            }
        }
    }
}
