/*
 * Handles sign-in. Both Login actions put the first column of the first row of a settings query
 * into ViewBag.CompName for the view. A posted form is checked in this order: model validation,
 * the license check, a lookup of accounts by user name, and a comparison with the decoded stored
 * password. On a match the user name is stored in the session under LogedUserID and
 * LogedUserFullname, and the user is sent to AfterLogin, which forwards signed-in users to Home's
 * MainScreen. Other controllers read the same LogedUserID key to decide whether to serve a page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Mvc;
using WebDashboard.Models;

namespace WebDashboard.Controllers
{
    public class AccountController : Controller
    {
        public ActionResult Login()
        {
            DataSet compdtset = new DataSet();
            DBConnection.PopulateDataset(compdtset, "GetSystemSettings", "");
            // Only the first row is read; with no rows CompName stays unset and the view renders
            // without it.
            if (compdtset.Tables[0].Rows.Count > 0)
            {
                ViewBag.CompName = compdtset.Tables[0].Rows[0].ItemArray[0].ToString();
            }          
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Login(UserDetail u)
        {
            DataSet compdtset = new DataSet();
            DBConnection.PopulateDataset(compdtset, "GetSystemSettings", "");
            if (compdtset.Tables[0].Rows.Count > 0)
            {
                ViewBag.CompName = compdtset.Tables[0].Rows[0].ItemArray[0].ToString();
            }
            // If model validation fails, no license or account check runs, and the form is shown
            // again with the posted values.
            if (ModelState.IsValid)
            {
                // Item1 says whether the license check passed; Item2 is the text later put in
                // AlertText.
                Tuple< bool , string > lisense = CommonMethods.Load_License();
                if (lisense.Item1)
                {
                    Accounts accounts = new Accounts();
                    List<Accounts> _accounts = accounts.GetAccounts(u.UserName);
                    if (_accounts.Count > 0)
                    {                     
                        
                        // Only the first account returned for the name is checked; its stored
                        // value is decoded with CommonMethods.PasswordLogic and compared to the
                        // typed password with case-sensitive ordinal string equality.
                        if (u.password == CommonMethods.Decode(_accounts[0].UserPass, CommonMethods.PasswordLogic))
                        {
                            // Both keys get the user name, and LogedUserID is the key that pages
                            // test for a signed-in user.
                            Session["LogedUserID"] = _accounts[0].UserName;
                            Session["LogedUserFullname"] = _accounts[0].UserName;
                            return RedirectToAction("AfterLogin");
                        }
                        else
                        {
                            ViewBag.Message = "Invalid User Name Or Password!";
                        }
                    }
                        else
                        {
                            ViewBag.Message = "Invalid User Name Or Password!";
                        }
                        // AlertText is reached only when the credentials fail, because a match has
                        // already returned a redirect.
                        ViewBag.AlertText = lisense.Item2;
                }
                else
                {
                    CommonMethods.WriteToFile("License failed! Please Contact Administrator " + DateTime.Now);
                    ViewBag.Message = "License failed! Please Contact Administrator ";
                }
            }         
            return View(u);
        }


        public ActionResult AfterLogin()
        {
            DataSet compdtset = new DataSet();
            DBConnection.PopulateDataset(compdtset, "GetSystemDetails", "");
            if (compdtset.Tables[0].Rows.Count > 0)
            {
                ViewBag.CompName = compdtset.Tables[0].Rows[0].ItemArray[0].ToString();
            }

            // The session, not the form, decides the target, so a direct request without a prior
            // login is sent away from MainScreen.
            if (Session["LogedUserID"] != null)
            {
                return RedirectToAction("MainScreen", "Home");
            }
            else
            {
                return RedirectToAction("Index");
            }
        }
    }
}
