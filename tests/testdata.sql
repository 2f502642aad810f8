-- Test data, loaded after db/schema.sql by ./run.sh test.
INSERT INTO SystemUser (ObjectID, ObjectName, Password, AccessRights) VALUES ('USR-VIEWER', 'viewer', SHA2('viewer123', 256), 'CLNT_UAR_R');
INSERT INTO SystemUser (ObjectID, ObjectName, Password, AccessRights) VALUES ('USR-READER', 'reader', SHA2('reader123', 256), 'WEB_LOGIN,CLNT_UAR_R');

INSERT INTO Customer (ObjectID, ObjectName, CustomerReferenceNumber, CustomerType, ContactPerson, PostalAddressLine01, PostalAddressForDisplay, PhoneNumber, ServiceContractActive) VALUES
('C-ALPHA', 'Alpha Plumbing', '1001', 2, 'Anna Archer', '1 Mill Lane', '1 Mill Lane', '0111 222', 'False'),
('C-BETA', 'Beta Bakery', '10012', 1, 'Ben Baker', '7 Harbour Road', '7 Harbour Road', '0999 888', 'True'),
('C-GAMMA', 'Gamma Garden', '2002', 3, 'Gina Green', '9 Park View', '9 Park View', '0555 444', 'False'),
('C-DELTA', 'Delta Dairy', '3003', 1, 'Dan Dean', '3 Farm Way', '3 Farm Way', '0333 777', 'False');

INSERT INTO SiteLocation (ObjectID, Customer, ObjectName) VALUES ('S-1', 'C-ALPHA', 'Depot'), ('S-2', 'C-ALPHA', 'Office');

INSERT INTO Customer (ObjectID, ObjectName, CustomerReferenceNumber, CustomerType, ContactPerson, PhoneNumber, ServiceContractActive) VALUES
('C-EDIT', 'Edit Target', '4004', 1, 'Eve Edwards', '0444 100', 'False'),
('C-DELETE', 'Delete Target', '5005', 1, 'Don Doyle', '0444 200', 'False');
