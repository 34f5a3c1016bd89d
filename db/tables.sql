-- The dashboard's tables, in MariaDB behind the SQL Server stand-in, and the rows that ship.
CREATE DATABASE IF NOT EXISTS dashboard CHARACTER SET utf8mb4;
USE dashboard;

CREATE TABLE IF NOT EXISTS SystemSettings (CompanyName varchar(100) NOT NULL);
CREATE TABLE IF NOT EXISTS SystemDetails (SiteName varchar(100) NOT NULL);
-- The activation parts: 3 is the site, 4 the expiry date, both encrypted.
CREATE TABLE IF NOT EXISTS SystemSnap (PartNo int PRIMARY KEY, PartValue text NOT NULL);
CREATE TABLE IF NOT EXISTS Users (
    Login varchar(50) PRIMARY KEY,
    StoredPassword varchar(200) NOT NULL,
    FullName varchar(100) NOT NULL
);
-- The till's sale lines; a refund is a line with negative quantity and value.
CREATE TABLE IF NOT EXISTS SaleLines (
    TransNo int NOT NULL,
    SaleTime datetime NOT NULL,
    Station varchar(50) NOT NULL,
    Cashier varchar(50) NOT NULL,
    Media varchar(50) NOT NULL,
    MediaType varchar(50) NOT NULL,
    ItemCode varchar(50) NOT NULL,
    Sku varchar(50) NOT NULL,
    ItemName varchar(100) NOT NULL,
    Department varchar(50) NOT NULL,
    Quantity decimal(12,3) NOT NULL,
    LineValue decimal(12,2) NOT NULL,
    Cost decimal(12,2) NOT NULL,
    Tax decimal(12,2) NOT NULL,
    Fee decimal(12,2) NOT NULL,
    KEY (SaleTime)
);
CREATE TABLE IF NOT EXISTS BudgetTypes (TypeID int PRIMARY KEY, TypeName varchar(50) NOT NULL);
CREATE TABLE IF NOT EXISTS BudgetValues (
    BudgetYear int NOT NULL,
    MonthID int NOT NULL,
    TypeID int NOT NULL,
    Amount decimal(14,2) NOT NULL,
    PRIMARY KEY (BudgetYear, MonthID, TypeID)
);

INSERT INTO SystemSettings SELECT 'Demo Retail Ltd' FROM DUAL WHERE NOT EXISTS (SELECT * FROM SystemSettings);
INSERT INTO SystemDetails SELECT 'MainStore' FROM DUAL WHERE NOT EXISTS (SELECT * FROM SystemDetails);
INSERT IGNORE INTO BudgetTypes VALUES (1, 'Sales'), (2, 'Gross Profit');
-- Sign in as admin, password dashboard (stored as CommonMethods.Decode reads it).
INSERT IGNORE INTO Users VALUES ('admin', 'AF5090AB5987BA6992', 'admin');
