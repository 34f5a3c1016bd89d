/*
 * Wraps the SQL Server stored procedures and raw SQL behind the dashboard as static calls, each
 * opening its own connection from the "conStr" connection string. Reads go through the two
 * PopulateDataset overloads. They pick a procedure by name, bind the caller's strings as
 * parameters and hand the command to ExecuteQuery, which fills a DataSet table named after the
 * request. Writes go through UpdateRecords, which maps positional string arguments onto one
 * procedure's parameters and returns a failure as a message instead of throwing. ExecuteCommand
 * runs SQL text and returns the affected-row count. No connection or command is shared between
 * calls, so there is no required call order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace WebDashboard
{
    /// <summary>
    /// Every member is static and the class keeps no fields, so each call stands on its own and
    /// needs no instance.
    /// </summary>
    public class DBConnection
    {
        /// <summary>
        /// Has no body; an instance offers nothing beyond what the static members already do.
        /// </summary>
        public DBConnection() { }

        // populate dataset based on query type
        public static void PopulateDataset(DataSet ds, string type, string p1, string p2, string p3, string p4)
        {
            // Matches type exactly and case-sensitively against the labels. An unknown name falls
            // through without error, leaving the DataSet unchanged, so the caller only notices a
            // missing table. Each case builds a stored-procedure command with the case's name,
            // binds p1 to p3 by position and stores the result under the same name. For example,
            // type "GetDepartmensales" fills ds.Tables["GetDepartmensales"].
            switch (type)
            {
                // Every value is bound with AddWithValue as a string, so SQL Server receives text
                // and converts it to the type each procedure parameter declares. A value that
                // cannot convert makes the query fail inside ExecuteQuery, and the exception
                // reaches the caller.
                case "Get_SuppItemQtyPrice":
                    SqlCommand cms = new SqlCommand("Get_SuppItemQtyPrice");
                    cms.Parameters.AddWithValue("@itemcode", p1);
                    cms.Parameters.AddWithValue("@suppcode", p2);
                    cms.Parameters.AddWithValue("@Site", p3);
                    cms.CommandType = CommandType.StoredProcedure;
                    // The command is built without a connection because ExecuteQuery attaches one.
                    ExecuteQuery(cms, ds, "Get_SuppItemQtyPrice");
                    break;
                case "GetOrderItemLineNo":
                    SqlCommand cmd = new SqlCommand("GetOrderItemLineNo");
                    cmd.Parameters.AddWithValue("@ShopifyOrderNo", p1);
                    cmd.Parameters.AddWithValue("@UPC", p2);
                    cmd.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmd, ds, "GetOrderItemLineNo");
                    break;
                case "GetProductVariantID":
                    SqlCommand cmdPVID = new SqlCommand("GetProductVariantID");
                    cmdPVID.Parameters.AddWithValue("@sku", p1);
                    cmdPVID.Parameters.AddWithValue("@upc", p2);
                    cmdPVID.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdPVID, ds, "GetProductVariantID");
                    break;
                case "GetProductInventoryItemID":
                    SqlCommand cmdIID = new SqlCommand("GetProductInventoryItemID");
                    cmdIID.Parameters.AddWithValue("@sku", p1);
                    cmdIID.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdIID, ds, "GetProductInventoryItemID");
                    break;
                // GetHourlySales, GetSationWiseSales and GetMediaWiseSales also appear in the
                // reciept overload with the same single parameter. This overload has no optional
                // parameters, so only a six-argument call reaches these copies.
                case "GetHourlySales":
                    SqlCommand cmdGES = new SqlCommand("GetHourlySales");
                    cmdGES.Parameters.AddWithValue("@dDate", p1);
                    cmdGES.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGES, ds, "GetHourlySales");
                    break;
                // From here the date-range reports bind p1 as the range start and p2 as the end.
                // They use the names each procedure expects: fromDate/toDate or
                // DBdatefrom/DBdateTo.
                case "GetDepartmensales":
                    SqlCommand cmdGDS = new SqlCommand("GetDepartmensales");
                    cmdGDS.Parameters.AddWithValue("@fromDate", p1);
                    cmdGDS.Parameters.AddWithValue("@toDate", p2);
                    cmdGDS.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGDS, ds, "GetDepartmensales");
                    break;
                case "GetTop5Departmensales":
                    SqlCommand cmdGTDS = new SqlCommand("GetTop5Departmensales");
                    cmdGTDS.Parameters.AddWithValue("@fromDate", p1);
                    cmdGTDS.Parameters.AddWithValue("@toDate", p2);
                    cmdGTDS.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGTDS, ds, "GetTop5Departmensales");
                    break;
                case "GetCashireWiseSales":
                    SqlCommand cmdGCWS = new SqlCommand("GetCashireWiseSales");
                    cmdGCWS.Parameters.AddWithValue("@fromDate", p1);
                    cmdGCWS.Parameters.AddWithValue("@toDate", p2);
                    cmdGCWS.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGCWS, ds, "GetCashireWiseSales");
                    break;
                case "GetSationWiseSales":
                    SqlCommand cmdGSWS = new SqlCommand("GetSationWiseSales");
                    cmdGSWS.Parameters.AddWithValue("@todate", p1);
                    cmdGSWS.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGSWS, ds, "GetSationWiseSales");
                    break;
                case "GetMediaWiseSales":
                    SqlCommand cmdGMWS = new SqlCommand("GetMediaWiseSales");
                    cmdGMWS.Parameters.AddWithValue("@todate", p1);
                    cmdGMWS.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGMWS, ds, "GetMediaWiseSales");
                    break;
                case "GetHeighstSellingItems":
                    SqlCommand cmdGHSI = new SqlCommand("GetHeighstSellingItems");
                    cmdGHSI.Parameters.AddWithValue("@fromDate", p1);
                    cmdGHSI.Parameters.AddWithValue("@toDate", p2);
                    cmdGHSI.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGHSI, ds, "GetHeighstSellingItems");
                    break;
                // p1 goes in as @budgetMonth and p2 as @Cattype. UpdateBudgetValues writes under
                // the same two parameter names, taking them from its param1 and param3.
                case "GetBudgetValues":
                    SqlCommand cmdGBX = new SqlCommand("GetBudgetValues");
                    cmdGBX.Parameters.AddWithValue("@budgetMonth", p1);
                    cmdGBX.Parameters.AddWithValue("@Cattype", p2);
                    cmdGBX.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGBX, ds, "GetBudgetValues");
                    break;
                // The four GetFinancialReport cases share one shape, with p1 as the start of the
                // range and p2 as its end. Each lands in its own table, so one DataSet can hold
                // all of them after one call per name.
                case "GetFinancialReportMedia":
                    SqlCommand cmdGFRM = new SqlCommand("GetFinancialReportMedia");
                    cmdGFRM.Parameters.AddWithValue("@DBdatefrom", p1);
                    cmdGFRM.Parameters.AddWithValue("@DBdateTo", p2);
                    cmdGFRM.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGFRM, ds, "GetFinancialReportMedia");
                    break;
                case "GetFinancialReportType":
                    SqlCommand cmdGFRT = new SqlCommand("GetFinancialReportType");
                    cmdGFRT.Parameters.AddWithValue("@DBdatefrom", p1);
                    cmdGFRT.Parameters.AddWithValue("@DBdateTo", p2);
                    cmdGFRT.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGFRT, ds, "GetFinancialReportType");
                    break;
                case "GetFinancialReportMediaTotal":
                    SqlCommand cmdGFRMT = new SqlCommand("GetFinancialReportMediaTotal");
                    cmdGFRMT.Parameters.AddWithValue("@DBdatefrom", p1);
                    cmdGFRMT.Parameters.AddWithValue("@DBdateTo", p2);
                    cmdGFRMT.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGFRMT, ds, "GetFinancialReportMediaTotal");
                    break;
                case "GetFinancialReportTypeTotal":
                    SqlCommand cmdGFRTT = new SqlCommand("GetFinancialReportTypeTotal");
                    cmdGFRTT.Parameters.AddWithValue("@DBdatefrom", p1);
                    cmdGFRTT.Parameters.AddWithValue("@DBdateTo", p2);
                    cmdGFRTT.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGFRTT, ds, "GetFinancialReportTypeTotal");
                    break;
                case "GetFinancialReportOtherTotal":
                    SqlCommand cmdGFROT = new SqlCommand("GetFinancialReportOtherTotal");
                    cmdGFROT.Parameters.AddWithValue("@DBdatefrom", p1);
                    cmdGFROT.Parameters.AddWithValue("@DBdateTo", p2);
                    cmdGFROT.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGFROT, ds, "GetFinancialReportOtherTotal");
                    break;
            }
        }

        // overload for reciept number
        public static void PopulateDataset(DataSet ds, string type, string reciept = "0")
        {
            // With only two arguments, reciept takes its default "0", so any procedure here that
            // reads a parameter receives the string "0". For example, PopulateDataset(ds,
            // "GetUsers") runs GetUsers with @loginName = "0".
            switch (type)
            {
                // The label and table name are GetCategories, but the procedure called is
                // Get_Categories. Readers must therefore look up ds.Tables["GetCategories"].
                case "GetCategories":
                    SqlCommand cmd = new SqlCommand("Get_Categories");
                    cmd.Parameters.AddWithValue("@code", reciept);
                    cmd.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmd, ds, "GetCategories");
                    break;
                case "GetProductInfo":
                    SqlCommand cmdPI = new SqlCommand("GetProductInfo");
                    cmdPI.Parameters.AddWithValue("@sku", reciept);
                    cmdPI.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdPI, ds, "GetProductInfo");
                    break;
                case "GetProductInfoForStockLevel":
                    SqlCommand cmdPISL = new SqlCommand("GetProductInfoForStockLevel");
                    cmdPISL.Parameters.AddWithValue("@sku", reciept);
                    cmdPISL.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdPISL, ds, "GetProductInfoForStockLevel");
                    break;
                case "GetProductVariants":
                    SqlCommand cmdPV = new SqlCommand("GetProductVariants");
                    cmdPV.Parameters.AddWithValue("@upc", reciept);
                    cmdPV.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdPV, ds, "GetProductVariants");
                    break;
                case "GetProductVariantDefaultOptions":
                    SqlCommand cmdPVDO = new SqlCommand("GetProductVariantDefaultOptions");
                    cmdPVDO.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdPVDO, ds, "GetProductVariantDefaultOptions");
                    break;
                case "GetProductImages":
                    SqlCommand cmdIMG = new SqlCommand("GetProductImages");
                    cmdIMG.Parameters.AddWithValue("@upc", reciept);
                    cmdIMG.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdIMG, ds, "GetProductImages");
                    break;
                // A three-argument call such as PopulateDataset(ds, "GetHourlySales", x) resolves
                // to this overload rather than the six-argument one. Both overloads send the value
                // as @dDate to the same procedure and fill the same table name.
                case "GetHourlySales":
                    SqlCommand cmdGES = new SqlCommand("GetHourlySales");
                    cmdGES.Parameters.AddWithValue("@dDate", reciept);
                    cmdGES.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGES, ds, "GetHourlySales");
                    break;
                case "GetLastMonthsSales":
                    SqlCommand cmdGLMS = new SqlCommand("GetLastMonthsSales");
                    cmdGLMS.Parameters.AddWithValue("@dDate", reciept);
                    cmdGLMS.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGLMS, ds, "GetLastMonthsSales");
                    break;
                case "GetThumbs":
                    SqlCommand cmdGT = new SqlCommand("GetThumbs");
                    cmdGT.Parameters.AddWithValue("@dDate", reciept);
                    cmdGT.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGT, ds, "GetThumbs");
                    break;
                case "GetBasketValue":
                    SqlCommand cmdGBV = new SqlCommand("GetBasketValue");
                    cmdGBV.Parameters.AddWithValue("@todate", reciept);
                    cmdGBV.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGBV, ds, "GetBasketValue");
                    break;
                case "GetSalesValue":
                    SqlCommand cmdGSV = new SqlCommand("GetSalesValue");
                    cmdGSV.Parameters.AddWithValue("@todate", reciept);
                    cmdGSV.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGSV, ds, "GetSalesValue");
                    break;
                case "GetSationWiseSales":
                    SqlCommand cmdGSWS = new SqlCommand("GetSationWiseSales");
                    cmdGSWS.Parameters.AddWithValue("@todate", reciept);
                    cmdGSWS.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGSWS, ds, "GetSationWiseSales");
                    break;
                case "GetMediaWiseSales":
                    SqlCommand cmdGMWS = new SqlCommand("GetMediaWiseSales");
                    cmdGMWS.Parameters.AddWithValue("@todate", reciept);
                    cmdGMWS.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGMWS, ds, "GetMediaWiseSales");
                    break;
                // GetBudgetYears, GetBudgetTypes, GetSystemSettings, GetSystemSnap and
                // GetSystemDetails bind nothing, so any reciept value passed with them has no
                // effect.
                case "GetBudgetYears":
                    SqlCommand cmdGBY = new SqlCommand("GetBudgetYears");
                    cmdGBY.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGBY, ds, "GetBudgetYears");
                    break;
                case "GetBudgetTypes":
                    SqlCommand cmdGBTs = new SqlCommand("GetBudgetTypes");
                    cmdGBTs.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGBTs, ds, "GetBudgetTypes");
                    break;
                case "GetGP":
                    SqlCommand cmdGGP = new SqlCommand("GetGP");
                    cmdGGP.Parameters.AddWithValue("@dDate", reciept);
                    cmdGGP.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGGP, ds, "GetGP");
                    break;
                case "GetSystemSettings":
                    SqlCommand cmdGSS = new SqlCommand("GetSystemSettings");
                    cmdGSS.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGSS, ds, "GetSystemSettings");
                    break;
                case "GetUsers":
                    SqlCommand cmdGUS = new SqlCommand("GetUsers");
                    cmdGUS.Parameters.AddWithValue("@loginName", reciept);
                    cmdGUS.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGUS, ds, "GetUsers");
                    break;
                case "GetSystemSnap":
                    SqlCommand cmdGSNAP = new SqlCommand("GetSystemSnap");
                    cmdGSNAP.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGSNAP, ds, "GetSystemSnap");
                    break;
                case "GetSystemDetails":
                    SqlCommand cmdGSD = new SqlCommand("GetSystemDetails");
                    cmdGSD.CommandType = CommandType.StoredProcedure;
                    ExecuteQuery(cmdGSD, ds, "GetSystemDetails");
                    break;
            }
        }

        // update records
        public static string UpdateRecords(string spName, string param1 = "", string param2 = "", string param3 = "", string param4 = "", string param5 = "", string param6 = "", string param7 = "", string param8 = "", string param9 = "", string param10 = "", string param11 = "", string param12 = "", string param13 = "", string param14 = "", string param15 = "", string param16 = "", string param17 = "", string param18 = "", string param19 = "", string param20 = "", string param21 = "", string param22 = "", string param23 = "", string param24 = "", string param25 = "", string param26 = "", string param27 = "", string param28 = "", string param29 = "", string param30 = "")
        {
            // Starts empty but is overwritten on every path: with param1 after the switch on
            // success, or with the exception text on failure.
            string returnMsg = "";

            // One try covers reading the connection string, opening the connection and executing
            // the procedure. A missing conStr entry, a failed Open or a procedure error all end in
            // the catch and come back as a message rather than an exception.
            try
            {
                // Each case opens its own connection, binds a fixed number of the positional
                // params in order and runs the procedure named by spName. Params that are not
                // passed keep the default "" and are sent as empty strings, not NULL. An spName
                // with no matching case executes nothing but still returns param1, just as a
                // success would.
                switch (spName)
                {
                    case "UpdateProducts":
                        // Binds param1 to param25 in order, so callers must pass them in exactly
                        // this sequence: UPC first, SKU second, description third, and so on.
                        SqlConnection connUPs = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["conStr"].ConnectionString);
                        SqlCommand cmdUPs = new SqlCommand(spName, connUPs);
                        cmdUPs.CommandType = System.Data.CommandType.StoredProcedure;
                        cmdUPs.Parameters.AddWithValue("@UPC", param1);
                        cmdUPs.Parameters.AddWithValue("@SKU", param2);
                        cmdUPs.Parameters.AddWithValue("@Description", param3);
                        cmdUPs.Parameters.AddWithValue("@departmentID", param4);
                        cmdUPs.Parameters.AddWithValue("@subDepartmentID", param5);
                        cmdUPs.Parameters.AddWithValue("@unit", param6);
                        cmdUPs.Parameters.AddWithValue("@price1", param7);
                        cmdUPs.Parameters.AddWithValue("@price2", param8);
                        cmdUPs.Parameters.AddWithValue("@price3", param9);
                        cmdUPs.Parameters.AddWithValue("@price4", param10);
                        cmdUPs.Parameters.AddWithValue("@price5", param11);
                        cmdUPs.Parameters.AddWithValue("@price6", param12);
                        cmdUPs.Parameters.AddWithValue("@price7", param13);
                        cmdUPs.Parameters.AddWithValue("@price8", param14);
                        cmdUPs.Parameters.AddWithValue("@taxNoID", param15);
                        cmdUPs.Parameters.AddWithValue("@taxRate", param16);
                        cmdUPs.Parameters.AddWithValue("@qtyOnHand", param17);
                        cmdUPs.Parameters.AddWithValue("@inActive", param18);
                        cmdUPs.Parameters.AddWithValue("@departmentName", param19);
                        cmdUPs.Parameters.AddWithValue("@subdepartmentName", param20);
                        cmdUPs.Parameters.AddWithValue("@sellingQty", param21);
                        cmdUPs.Parameters.AddWithValue("@option1", param22);
                        cmdUPs.Parameters.AddWithValue("@option2", param23);
                        cmdUPs.Parameters.AddWithValue("@option3", param24);
                        cmdUPs.Parameters.AddWithValue("@infSku", param25);
                        connUPs.Open();
                        // The finally closes the connection even when ExecuteNonQuery throws and
                        // the catch returns the message. The same applies to every case below. The
                        // row count is not read, so a procedure that updates zero rows still
                        // reports success.
                        try { cmdUPs.ExecuteNonQuery(); } finally { connUPs.Close(); }
                        break;
                    // param1 is the UPC, param2 to param9 are price1 to price8, and param10 is the
                    // inactive flag.
                    case "UpdatePrices":
                        SqlConnection UPPs_conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["conStr"].ConnectionString);
                        SqlCommand UPPs_Cmd = new SqlCommand(spName, UPPs_conn);
                        UPPs_Cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        UPPs_Cmd.Parameters.AddWithValue("@UPC", param1);
                        UPPs_Cmd.Parameters.AddWithValue("@price1", param2);
                        UPPs_Cmd.Parameters.AddWithValue("@price2", param3);
                        UPPs_Cmd.Parameters.AddWithValue("@price3", param4);
                        UPPs_Cmd.Parameters.AddWithValue("@price4", param5);
                        UPPs_Cmd.Parameters.AddWithValue("@price5", param6);
                        UPPs_Cmd.Parameters.AddWithValue("@price6", param7);
                        UPPs_Cmd.Parameters.AddWithValue("@price7", param8);
                        UPPs_Cmd.Parameters.AddWithValue("@price8", param9);
                        UPPs_Cmd.Parameters.AddWithValue("@inActive", param10);
                        UPPs_conn.Open();
                        try { UPPs_Cmd.ExecuteNonQuery(); } finally { UPPs_conn.Close(); }
                        break;
                    // For example, UpdateRecords("UpdateStockLevel", "123", "10", "2", "8", "0")
                    // sends @UPC "123", @SOH "10", @QtyAllocated "2", @QtyAvailable "8" and
                    // @QtyOnOrder "0". It returns "123" when no exception occurs.
                    case "UpdateStockLevel":
                        SqlConnection ECsl = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["conStr"].ConnectionString);
                        SqlCommand cmdUSL = new SqlCommand(spName, ECsl);
                        cmdUSL.CommandType = System.Data.CommandType.StoredProcedure;
                        cmdUSL.Parameters.AddWithValue("@UPC", param1);
                        cmdUSL.Parameters.AddWithValue("@SOH", param2);
                        cmdUSL.Parameters.AddWithValue("@QtyAllocated", param3);
                        cmdUSL.Parameters.AddWithValue("@QtyAvailable", param4);
                        cmdUSL.Parameters.AddWithValue("@QtyOnOrder", param5);
                        ECsl.Open();
                        try { cmdUSL.ExecuteNonQuery(); } finally { ECsl.Close(); }
                        break;
                    case "UpdateResponse":
                        SqlConnection ECr = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["conStr"].ConnectionString);
                        SqlCommand cmdUR = new SqlCommand(spName, ECr);
                        cmdUR.CommandType = System.Data.CommandType.StoredProcedure;
                        cmdUR.Parameters.AddWithValue("@response", param1);
                        ECr.Open();
                        try { cmdUR.ExecuteNonQuery(); } finally { ECr.Close(); }
                        break;
                    // Takes six positional values: the two order numbers first, then UPC,
                    // quantity, line id and price, all sent as strings.
                    case "UpdateOrders":
                        SqlConnection conUO = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["conStr"].ConnectionString);
                        SqlCommand cmdUO = new SqlCommand(spName, conUO);
                        cmdUO.CommandType = CommandType.StoredProcedure;
                        cmdUO.Parameters.AddWithValue("@ShopifyOrderNo", param1);
                        cmdUO.Parameters.AddWithValue("@InfinityOrderNo", param2);
                        cmdUO.Parameters.AddWithValue("@UPC", param3);
                        cmdUO.Parameters.AddWithValue("@Quantity", param4);
                        cmdUO.Parameters.AddWithValue("@LineID", param5);
                        cmdUO.Parameters.AddWithValue("@Price", param6);
                        conUO.Open();
                        try { cmdUO.ExecuteNonQuery(); } finally { conUO.Close(); }
                        break;
                    case "UpdateOrderCustomerOrderNumber":
                        SqlConnection custConn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["conStr"].ConnectionString);
                        SqlCommand custCmd = new SqlCommand(spName, custConn);
                        custCmd.CommandType = System.Data.CommandType.StoredProcedure;
                        custCmd.Parameters.AddWithValue("@ShopifyOrderNo", param1);
                        custCmd.Parameters.AddWithValue("@customerOrderno", param2);
                        custConn.Open();
                        try { custCmd.ExecuteNonQuery(); } finally { custConn.Close(); }
                        break;
                    case "UpdateOrderDispatchOrderNumber":
                        SqlConnection disConn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["conStr"].ConnectionString);
                        SqlCommand disCmd = new SqlCommand(spName, disConn);
                        disCmd.CommandType = System.Data.CommandType.StoredProcedure;
                        disCmd.Parameters.AddWithValue("@ShopifyOrderNo", param1);
                        disCmd.Parameters.AddWithValue("@DispatchOrderno", param2);
                        disConn.Open();
                        try { disCmd.ExecuteNonQuery(); } finally { disConn.Close(); }
                        break;
                    // Unlike the other cases, param2 is bound first as @orderType and param1
                    // second as @orderMeta. A stored procedure matches parameters by name, so the
                    // add order has no effect. The success return is param1, which here is the
                    // meta value.
                    case "UpdateOrderMeta":
                        SqlConnection metaConn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["conStr"].ConnectionString);
                        SqlCommand metaCmd = new SqlCommand(spName, metaConn);
                        metaCmd.CommandType = System.Data.CommandType.StoredProcedure;
                        metaCmd.Parameters.AddWithValue("@orderType", param2);
                        metaCmd.Parameters.AddWithValue("@orderMeta", param1);
                        metaConn.Open();
                        try { metaCmd.ExecuteNonQuery(); } finally { metaConn.Close(); }
                        break;
                    case "UpdateProductMeta":
                        SqlConnection pmetaConn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["conStr"].ConnectionString);
                        SqlCommand pmetaCmd = new SqlCommand(spName, pmetaConn);
                        pmetaCmd.CommandType = System.Data.CommandType.StoredProcedure;
                        pmetaCmd.Parameters.AddWithValue("@UPC", param1);
                        pmetaCmd.Parameters.AddWithValue("@ProductMeta", param2);
                        pmetaCmd.Parameters.AddWithValue("@ShopifyProduct", param3);
                        pmetaCmd.Parameters.AddWithValue("@ShopifyMeta", param4);
                        pmetaConn.Open();
                        try { pmetaCmd.ExecuteNonQuery(); } finally { pmetaConn.Close(); }
                        break;
                    // param1 to param4 become @UPC, @sku, @variantID and @inventory_item_id, in
                    // that order.
                    case "UpdateShopifyID":
                        SqlConnection conUSID = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["conStr"].ConnectionString);
                        SqlCommand cmdUSID = new SqlCommand(spName, conUSID);
                        cmdUSID.CommandType = System.Data.CommandType.StoredProcedure;
                        cmdUSID.Parameters.AddWithValue("@UPC", param1);
                        cmdUSID.Parameters.AddWithValue("@sku", param2);
                        cmdUSID.Parameters.AddWithValue("@variantID", param3);
                        cmdUSID.Parameters.AddWithValue("@inventory_item_id", param4);
                        conUSID.Open();
                        try { cmdUSID.ExecuteNonQuery(); } finally { conUSID.Close(); }
                        break;
                    // param1 becomes @pos, param2 @sku and param3 @variantID, so on success the
                    // position value is what comes back.
                    case "UpdateImageID":
                        SqlConnection conUIM = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["conStr"].ConnectionString);
                        SqlCommand cmdUIM = new SqlCommand(spName, conUIM);
                        cmdUIM.CommandType = System.Data.CommandType.StoredProcedure;
                        cmdUIM.Parameters.AddWithValue("@pos", param1);
                        cmdUIM.Parameters.AddWithValue("@sku", param2);
                        cmdUIM.Parameters.AddWithValue("@variantID", param3);
                        conUIM.Open();
                        try { cmdUIM.ExecuteNonQuery(); } finally { conUIM.Close(); }
                        break;
                    // Writes one budget figure: param1 as @budgetMonth, param2 as @budgetMonthID,
                    // param3 as @Cattype and param4 as @value.
                    case "UpdateBudgetValues":
                        SqlConnection conBV = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["conStr"].ConnectionString);
                        SqlCommand cmdUBV = new SqlCommand(spName, conBV);
                        cmdUBV.CommandType = System.Data.CommandType.StoredProcedure;
                        cmdUBV.Parameters.AddWithValue("@budgetMonth", param1);
                        cmdUBV.Parameters.AddWithValue("@budgetMonthID", param2);
                        cmdUBV.Parameters.AddWithValue("@Cattype", param3);
                        cmdUBV.Parameters.AddWithValue("@value", param4);
                        conBV.Open();
                        try { cmdUBV.ExecuteNonQuery(); } finally { conBV.Close(); }
                        break;
                    // Binds no parameter. When called with only spName, success returns the
                    // default "", so any non-empty return is an exception message.
                    case "clearSnap":
                        SqlConnection conCLsnap = new SqlConnection(ConfigurationManager.ConnectionStrings["conStr"].ConnectionString);
                        SqlCommand cmdCLsnap = new SqlCommand(spName, conCLsnap);
                        cmdCLsnap.CommandType = CommandType.StoredProcedure;
                        conCLsnap.Open();
                        try { int iosSQLCLsnap = cmdCLsnap.ExecuteNonQuery(); } finally { conCLsnap.Close(); }
                        break;
                    case "UpdateActivation":
                        SqlConnection conctac = new SqlConnection(ConfigurationManager.ConnectionStrings["conStr"].ConnectionString);
                        SqlCommand cmdctac = new SqlCommand(spName, conctac);
                        cmdctac.CommandType = CommandType.StoredProcedure;
                        cmdctac.Parameters.AddWithValue("@para", param1);
                        cmdctac.Parameters.AddWithValue("@snap", param2);                        
                        conctac.Open();
                        try { int iosSQLctac = cmdctac.ExecuteNonQuery(); } finally { conctac.Close(); }
                        break;
                }

                // Reached only when no case threw, so the caller's own first argument comes back
                // as the success signal. Callers tell success from failure by comparing the result
                // with the param1 they passed. When param1 is empty, an empty result means
                // success.
                returnMsg = param1;
            }
            catch (Exception exp)
            {
                // Only the message text survives; the exception type and stack trace are dropped.
                // If the connection had opened, the case's finally has already closed it.
                returnMsg = exp.Message;
            }

            return returnMsg;
        }

        // private method to populate dataset
        private static void ExecuteQuery(SqlCommand command, DataSet ds, string dtName)
        {
            // Declared outside the try so the finally can see it. It stays null if reading the
            // connection string or building the connection throws, which the null check below
            // allows for.
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["conStr"].ConnectionString);
                // The command comes from PopulateDataset without a connection, so one is attached
                // here.
                command.Connection = conn;
                // Fill finds the connection already open and leaves it open. The explicit Close
                // after Fill is therefore what ends the connection on the normal path.
                conn.Open();
                SqlDataAdapter da = new SqlDataAdapter(command);
                // Fill creates the table named dtName if the DataSet lacks it; otherwise it adds
                // the new rows to the existing table. Without a primary key, calling twice with
                // the same DataSet and type piles the second result onto the first. A procedure
                // returning several result sets fills dtName, dtName1 and so on.
                da.Fill(ds, dtName);
                conn.Close();
            }
            finally
            {
                // This Close runs only on the exception path, where the Close inside the try was
                // skipped. There is no catch, so errors still reach PopulateDataset's caller.
                if (conn != null && conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
        }

        // execute command
        public static int ExecuteCommand(string command)
        {
            // Stays null until construction succeeds, so the finally can skip it.
            SqlConnection conn = null;
            int result = 0;
            try
            {
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["conStr"].ConnectionString);
                // CommandType stays Text and no parameters are added, so the caller's string runs
                // as an ad hoc SQL batch exactly as given.
                SqlCommand cmd = new SqlCommand(command);
                cmd.Connection = conn;
                conn.Open();
                // ExecuteNonQuery returns the rows affected by INSERT, UPDATE and DELETE
                // statements and -1 for other statements, so -1 does not mean failure. Failures
                // throw instead of returning.
                result = cmd.ExecuteNonQuery();
                conn.Close();
            }
            finally
            {
                if (conn != null && conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            // Reached only when nothing threw, so the starting 0 is always replaced by
            // ExecuteNonQuery's count. Any exception passes to the caller after the finally closes
            // the connection.
            return result;
        }
    }
}
