-- The tables that the client pages and the login page use (MariaDB).

CREATE TABLE CustomerType (
    ObjectID INT NOT NULL PRIMARY KEY,
    ObjectName VARCHAR(100) NOT NULL
);

CREATE TABLE Customer (
    ObjectID VARCHAR(40) NOT NULL PRIMARY KEY,
    UserID VARCHAR(40),
    Active TINYINT(1) NOT NULL DEFAULT 1,
    ObjectName VARCHAR(100),
    CustomerShortName VARCHAR(50),
    CustomerReferenceNumber VARCHAR(20),
    CustomerType INT,
    ContactPerson VARCHAR(100),
    PostalAddressLine01 VARCHAR(100),
    PostalAddressLine02 VARCHAR(100),
    PostalAddressLine03 VARCHAR(100),
    PostalAddressLine04 VARCHAR(100),
    PostalAddressLine05 VARCHAR(100),
    PostalAddressLine06 VARCHAR(100),
    PostalAddressLine07 VARCHAR(100),
    PostalAddressLine08 VARCHAR(100),
    PostalAddressLine09 VARCHAR(100),
    PostalAddressForDisplay VARCHAR(1000),
    BillingAddressLine01 VARCHAR(100),
    BillingAddressLine02 VARCHAR(100),
    BillingAddressLine03 VARCHAR(100),
    BillingAddressLine04 VARCHAR(100),
    BillingAddressLine05 VARCHAR(100),
    BillingAddressLine06 VARCHAR(100),
    BillingAddressLine07 VARCHAR(100),
    BillingAddressLine08 VARCHAR(100),
    BillingAddressLine09 VARCHAR(100),
    BillingAddressForDisplay VARCHAR(1000),
    PhoneNumber VARCHAR(50),
    FaxNumber VARCHAR(50),
    EmailAddress VARCHAR(100),
    Notes TEXT,
    ServiceContractActive VARCHAR(5),
    ServiceContractExpirsOn DATETIME,
    TopupPercentage DECIMAL(5,2),
    WarningMessage VARCHAR(255),
    SageAccountID VARCHAR(50)
);

CREATE TABLE SiteLocation (
    ObjectID VARCHAR(40) NOT NULL PRIMARY KEY,
    Customer VARCHAR(40) NOT NULL,
    ObjectName VARCHAR(100)
);

CREATE TABLE SystemUser (
    ObjectID VARCHAR(40) NOT NULL PRIMARY KEY,
    ObjectName VARCHAR(50) NOT NULL UNIQUE,
    Password CHAR(64) NOT NULL,
    AccessRights VARCHAR(255) NOT NULL,
    Active TINYINT(1) NOT NULL DEFAULT 1
);

INSERT INTO CustomerType (ObjectID, ObjectName) VALUES (1, 'Residential'), (2, 'Commercial'), (3, 'Public Sector');

-- Password: SHA-256 of the plain password.
INSERT INTO SystemUser (ObjectID, ObjectName, Password, AccessRights) VALUES ('USR-ADMIN', 'admin', SHA2('admin123', 256), 'WEB_LOGIN,CLNT_UAR_RW');
