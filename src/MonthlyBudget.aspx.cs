/*
 * Web Forms page for viewing and editing monthly budget figures. A year dropdown and a category
 * dropdown choose which figures fill the grid. Selecting a grid row copies its value into the text
 * box. The update button stores that value for the selected row's month and then reloads the grid
 * so it shows the stored figures. Page_Load sends visitors who have no LogedUserID session entry
 * to the login route.
 */
using System;

namespace WebDashboard
{
    public partial class MonthlyBudget : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a signed-in session the page ends here and the visitor goes to the login
            // page.
            if (Session["LogedUserID"] == null)
            {
                Response.Redirect(GetRouteUrl("Default", new { controller = "Account", action = "Login" }));
            }
        }

        /// <summary>
        /// Rebinds the grid from GetBudgetValues for a year and a category. Callers pass the year
        /// as the dropdown's display text and the category as its selected value.
        /// </summary>
        private void loadFigures(string budYear, string BudType)
        {
            gridBudget.DataSource = null;
            System.Data.DataSet dsResult = new System.Data.DataSet();
            DBConnection.PopulateDataset(dsResult, "GetBudgetValues", budYear, BudType, "", "");
            // Tables[0].DataSet is the dataset itself, so the grid binds to the whole dataset and
            // shows its first table.
            gridBudget.DataSource = dsResult.Tables[0].DataSet;
            gridBudget.DataBind();
        }

        /// <summary>
        /// Both dropdown handlers reload using the current pair of selections, so changing either
        /// one refreshes the grid.
        /// </summary>
        protected void dpYearPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            loadFigures(dpYearPicker.SelectedItem.ToString(), dpBudCategory.SelectedValue);
        }

        protected void dpBudCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            loadFigures(dpYearPicker.SelectedItem.ToString(), dpBudCategory.SelectedValue);
        }

        protected void gridBudget_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Cell 3 of the selected row is taken as the budget value, so changing the grid's
            // column order changes what lands in the text box.
            txtBudVal.Text = gridBudget.SelectedRow.Cells[3].Text;
        }


        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            // Arguments are year, the selected row's month cell, category and new value. The
            // trailing empty strings fill the remaining argument slots. Without a selected month
            // nothing is stored and the page asks for one.
            if (gridBudget.SelectedRow == null)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "BIT Management Dashboard Error", "alert('Select a month first');", true);
                return;
            }
            DBConnection.UpdateRecords("UpdateBudgetValues"
                                            , dpYearPicker.SelectedItem.ToString()
                                            , gridBudget.SelectedRow.Cells[2].Text
                                            ,dpBudCategory.SelectedValue
                                            , txtBudVal.Text
                                            , "","", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "");

            // Rebinding after the update makes the grid show the figures as they are now stored.
            loadFigures(dpYearPicker.SelectedItem.ToString(), dpBudCategory.SelectedValue);
        }

        protected void btnHome_Click(object sender, EventArgs e)
        {
            // Passing false lets the current request finish instead of ending the response
            // straight away.
            Response.Redirect(GetRouteUrl("Default", new { controller = "Home", action = "MainScreen" }), false);
        }
    }
}
