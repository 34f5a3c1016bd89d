/*
 * Declares three internal generic contracts for dashboard data, each returning a list of attribute
 * records for a date range or a single date.
 */
using System;
using System.Collections.Generic;

namespace WebDashboard.Models
{
    #region Types

    /// <summary>
    /// T must be a reference type but appears in no member, so it does not change what the method
    /// takes or returns.
    /// </summary>
    internal interface IDepartmentSales<T> where T : class
    {
        List<Attributes.DepartmentSalesAttributes> GetSales(string fromdate, string todate, string storedprc);
    }

    internal interface IFinancialReportContents<T> where T : class
    {
        List<Attributes.FinancialReportAttributes> GetContents(string datefrom, string dateto, string storedPrc);
    }

    internal interface IWiseSales<T> where T : class
    {
        /// <summary>
        /// Unlike the other two methods, this one takes a single DateTime rather than a pair of
        /// date strings.
        /// </summary>
        List<Attributes.PieChartAttributes> GetWiseSales(DateTime runningDate, string storedprcName);
    }

    #endregion
}
