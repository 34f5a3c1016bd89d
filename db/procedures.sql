-- The stored procedures the dashboard calls (shared/procedures.md), with their parameters in the
-- order DBConnection sends them. Sales figures come from SaleLines.
USE dashboard;

CREATE OR REPLACE FUNCTION SalesIn(fromTime datetime, toTime datetime) RETURNS decimal(14,2) READS SQL DATA
    RETURN (SELECT IFNULL(SUM(LineValue), 0) FROM SaleLines WHERE SaleTime >= fromTime AND SaleTime < toTime);
CREATE OR REPLACE FUNCTION ProfitIn(fromTime datetime, toTime datetime) RETURNS decimal(14,2) READS SQL DATA
    RETURN (SELECT IFNULL(SUM(LineValue - Cost), 0) FROM SaleLines WHERE SaleTime >= fromTime AND SaleTime < toTime);
-- Average transaction value.
CREATE OR REPLACE FUNCTION BasketIn(fromTime datetime, toTime datetime) RETURNS decimal(14,2) READS SQL DATA
    RETURN (SELECT IFNULL(SUM(LineValue) / COUNT(DISTINCT TransNo), 0) FROM SaleLines WHERE SaleTime >= fromTime AND SaleTime < toTime);
CREATE OR REPLACE FUNCTION Progress(thisValue decimal(20,4), lastValue decimal(20,4)) RETURNS decimal(14,2) DETERMINISTIC
    RETURN IF(lastValue = 0, 0, (thisValue - lastValue) / lastValue * 100);

CREATE OR REPLACE PROCEDURE GetSystemSettings() SELECT CompanyName FROM SystemSettings;
CREATE OR REPLACE PROCEDURE GetSystemDetails() SELECT SiteName FROM SystemDetails;
CREATE OR REPLACE PROCEDURE GetSystemSnap() SELECT PartNo, PartValue FROM SystemSnap ORDER BY PartNo;
CREATE OR REPLACE PROCEDURE UpdateActivation(para int, snap text) REPLACE INTO SystemSnap VALUES (para, snap);
CREATE OR REPLACE PROCEDURE clearSnap() DELETE FROM SystemSnap;
CREATE OR REPLACE PROCEDURE GetUsers(loginName varchar(50)) SELECT StoredPassword, FullName FROM Users WHERE Login = loginName;

-- This year is 1 January to dDate, last year the same span a year earlier.
CREATE OR REPLACE PROCEDURE GetThumbs(dDate date)
    WITH y AS (
        SELECT s.Years, IFNULL(ROUND(SUM(LineValue) / COUNT(DISTINCT TransNo), 2), 0) AS AvgValue, IFNULL(SUM(LineValue), 0) AS Sales,
               IFNULL(ROUND(SUM(Quantity) / COUNT(DISTINCT TransNo), 2), 0) AS UPT, COUNT(DISTINCT TransNo) AS YFT
        FROM (SELECT 0 AS Years UNION SELECT 1) s
        LEFT JOIN SaleLines ON SaleTime >= MAKEDATE(YEAR(dDate), 1) - INTERVAL s.Years YEAR
                           AND SaleTime < dDate - INTERVAL s.Years YEAR + INTERVAL 1 DAY
        GROUP BY s.Years)
    SELECT t.AvgValue, l.AvgValue, Progress(t.AvgValue, l.AvgValue), t.Sales, l.Sales, Progress(t.Sales, l.Sales),
           t.UPT, l.UPT, Progress(t.UPT, l.UPT), t.YFT, l.YFT, Progress(t.YFT, l.YFT)
    FROM y t JOIN y l ON t.Years = 0 AND l.Years = 1;

-- The 7 days ending todate, each beside the same weekday a week earlier: sales, or the average
-- transaction value.
CREATE OR REPLACE PROCEDURE DailySeries(todate date, basket bool)
    SELECT IF(basket, BasketIn(d.SaleDay, d.SaleDay + INTERVAL 1 DAY), SalesIn(d.SaleDay, d.SaleDay + INTERVAL 1 DAY)),
           IF(basket, BasketIn(d.SaleDay - INTERVAL 7 DAY, d.SaleDay - INTERVAL 6 DAY), SalesIn(d.SaleDay - INTERVAL 7 DAY, d.SaleDay - INTERVAL 6 DAY)),
           DAYNAME(d.SaleDay)
    FROM (SELECT todate - INTERVAL seq DAY AS SaleDay FROM seq_0_to_6) d ORDER BY d.SaleDay;
CREATE OR REPLACE PROCEDURE GetSalesValue(todate date) CALL DailySeries(todate, FALSE);
CREATE OR REPLACE PROCEDURE GetBasketValue(todate date) CALL DailySeries(todate, TRUE);

-- The same 24 hours for any date.
CREATE OR REPLACE PROCEDURE GetHourlySales(dDate date)
    SELECT SalesIn(dDate + INTERVAL seq HOUR, dDate + INTERVAL seq + 1 HOUR), CONCAT(LPAD(seq, 2, '0'), ':00')
    FROM seq_0_to_23 ORDER BY seq;

-- The departments with the most sales from fromDate through toDate, at most departments of them.
CREATE OR REPLACE PROCEDURE DepartmentSales(fromDate date, toDate date, departments int)
    SELECT SUM(LineValue) AS Sales, Department FROM SaleLines
    WHERE SaleTime >= fromDate AND SaleTime < toDate + INTERVAL 1 DAY
    GROUP BY Department ORDER BY Sales DESC, Department LIMIT departments;
CREATE OR REPLACE PROCEDURE GetDepartmensales(fromDate date, toDate date) CALL DepartmentSales(fromDate, toDate, 2147483647);
CREATE OR REPLACE PROCEDURE GetTop5Departmensales(fromDate date, toDate date) CALL DepartmentSales(fromDate, toDate, 5);
CREATE OR REPLACE PROCEDURE GetHeighstSellingItems(fromDate date, toDate date)
    SELECT ItemCode, Sku, ItemName, SUM(Quantity) AS Quantity, SUM(LineValue) FROM SaleLines
    WHERE SaleTime >= fromDate AND SaleTime < toDate + INTERVAL 1 DAY
    GROUP BY ItemCode, Sku, ItemName ORDER BY Quantity DESC, ItemCode LIMIT 10;

CREATE OR REPLACE PROCEDURE GetCashireWiseSales(fromDate date, toDate date)
    SELECT SUM(LineValue), Cashier FROM SaleLines WHERE SaleTime >= fromDate AND SaleTime < toDate
    GROUP BY Cashier ORDER BY Cashier;
CREATE OR REPLACE PROCEDURE GetSationWiseSales(todate date)
    SELECT SUM(LineValue), Station FROM SaleLines WHERE SaleTime >= todate AND SaleTime < todate + INTERVAL 1 DAY
    GROUP BY Station ORDER BY Station;
CREATE OR REPLACE PROCEDURE GetMediaWiseSales(todate date)
    SELECT SUM(LineValue), Media FROM SaleLines WHERE SaleTime >= todate AND SaleTime < todate + INTERVAL 1 DAY
    GROUP BY Media ORDER BY Media;

-- January to dDate's month: this year, the same month a year earlier and the budget of that type
-- (1 sales, 2 gross profit).
CREATE OR REPLACE PROCEDURE MonthlySeries(dDate date, budgetType int)
    SELECT m.MonthStart, MONTHNAME(m.MonthStart),
           IF(budgetType = 1, SalesIn(m.MonthStart, m.MonthStart + INTERVAL 1 MONTH), ProfitIn(m.MonthStart, m.MonthStart + INTERVAL 1 MONTH)),
           IF(budgetType = 1, SalesIn(m.MonthStart - INTERVAL 1 YEAR, m.MonthStart - INTERVAL 11 MONTH),
                              ProfitIn(m.MonthStart - INTERVAL 1 YEAR, m.MonthStart - INTERVAL 11 MONTH)),
           IFNULL(b.Amount, 0)
    FROM (SELECT MAKEDATE(YEAR(dDate), 1) + INTERVAL seq - 1 MONTH AS MonthStart FROM seq_1_to_12 WHERE seq <= MONTH(dDate)) m
    LEFT JOIN BudgetValues b ON b.BudgetYear = YEAR(dDate) AND b.MonthID = MONTH(m.MonthStart) AND b.TypeID = budgetType
    ORDER BY m.MonthStart;
CREATE OR REPLACE PROCEDURE GetLastMonthsSales(dDate date) CALL MonthlySeries(dDate, 1);
CREATE OR REPLACE PROCEDURE GetGP(dDate date) CALL MonthlySeries(dDate, 2);

-- From DBdatefrom to before DBdateTo, per station (or all stations) and media (or media type):
-- station, transactions, media, payments, refunds, total, total less tax, tax, fees.
CREATE OR REPLACE PROCEDURE FinancialReport(DBdatefrom date, DBdateTo date, byType bool, allStations bool)
    SELECT IF(allStations, 'All Stations', Station) AS StationName, COUNT(DISTINCT TransNo), IF(byType, MediaType, Media) AS MediaName,
           SUM(IF(LineValue > 0, LineValue, 0)), SUM(IF(LineValue < 0, LineValue, 0)), SUM(LineValue),
           SUM(LineValue - Tax), SUM(Tax), SUM(Fee)
    FROM SaleLines WHERE SaleTime >= DBdatefrom AND SaleTime < DBdateTo
    GROUP BY StationName, MediaName ORDER BY StationName, MediaName;
CREATE OR REPLACE PROCEDURE GetFinancialReportMedia(DBdatefrom date, DBdateTo date) CALL FinancialReport(DBdatefrom, DBdateTo, FALSE, FALSE);
CREATE OR REPLACE PROCEDURE GetFinancialReportType(DBdatefrom date, DBdateTo date) CALL FinancialReport(DBdatefrom, DBdateTo, TRUE, FALSE);
CREATE OR REPLACE PROCEDURE GetFinancialReportMediaTotal(DBdatefrom date, DBdateTo date) CALL FinancialReport(DBdatefrom, DBdateTo, FALSE, TRUE);
CREATE OR REPLACE PROCEDURE GetFinancialReportTypeTotal(DBdatefrom date, DBdateTo date) CALL FinancialReport(DBdatefrom, DBdateTo, TRUE, TRUE);

CREATE OR REPLACE PROCEDURE GetBudgetYears()
    SELECT YEAR(SaleTime) AS BudgetYear FROM SaleLines UNION SELECT BudgetYear FROM BudgetValues UNION SELECT YEAR(CURDATE())
    ORDER BY BudgetYear;
CREATE OR REPLACE PROCEDURE GetBudgetTypes() SELECT TypeID, TypeName FROM BudgetTypes ORDER BY TypeID;
-- budgetMonth is the year: its 12 months, 0 where no value is stored.
CREATE OR REPLACE PROCEDURE GetBudgetValues(budgetMonth int, Cattype int)
    SELECT MAKEDATE(budgetMonth, 1) + INTERVAL seq - 1 MONTH AS MonthStart, seq AS MonthID, IFNULL(b.Amount, 0) AS BudgetValue
    FROM seq_1_to_12 LEFT JOIN BudgetValues b ON b.BudgetYear = budgetMonth AND b.MonthID = seq AND b.TypeID = Cattype
    ORDER BY seq;
CREATE OR REPLACE PROCEDURE UpdateBudgetValues(budgetMonth int, budgetMonthID int, Cattype int, value decimal(14,2))
    REPLACE INTO BudgetValues VALUES (budgetMonth, budgetMonthID, Cattype, value);
