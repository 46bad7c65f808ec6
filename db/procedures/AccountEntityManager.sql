DELIMITER //
CREATE PROCEDURE spLoadFieldsbasedonAccountEntity(IN accountentityid INT)
BEGIN
    SELECT a.ID, a.ID AS AccountEntityID, IFNULL(a.AccountEntityName, '') AS AccountEntityName, a.OriginParentName, a.AccountManagerName,
        a.AccountLeadName, a.AccountRegionName, a.ClientCategoryName, a.ClientName, a.SalesLead,
        IFNULL(a.AccountRegionID, 0) AS AccountRegionID, IFNULL(a.AccountManagerID, 0) AS AccountManagerID, IFNULL(a.OriginParentID, 0) AS OriginParentID,
        IFNULL(a.AccountLeadID, 0) AS AccountLeadID, IFNULL(a.SalesID, 0) AS SalesID, IFNULL(a.ClientCategoryID, 0) AS ClientCategoryID,
        IFNULL(a.ClientID, 0) AS ClientID, IFNULL(a.Isapproved, 0) AS Isapproved, a.CreatedDate, a.CreatedBy, a.IsActive
    FROM AccountEntity a WHERE a.ID = accountentityid;
END //
-- Also the RFP form's account-entity dropdown (RfpManager).
CREATE PROCEDURE SPgetaccountentitydetails()
BEGIN
    SELECT a.ID, a.ID AS AccountEntityID, IFNULL(a.AccountEntityName, '') AS AccountEntityName, a.OriginParentName, a.ClientName,
        IFNULL(a.ClientID, 0) AS ClientID, IFNULL(a.Isapproved, 0) AS Isapproved
    FROM AccountEntity a WHERE IFNULL(a.IsActive, 1) = 1 ORDER BY a.AccountEntityName;
END //
-- An RFP client: its account entity and its office location; returns both rows.
CREATE PROCEDURE SaveRfpClientDetails(IN OriginParentName VARCHAR(250), IN AccountManager VARCHAR(250), IN ADLead VARCHAR(250),
    IN AccountFocus VARCHAR(250), IN City VARCHAR(100), IN ClientName VARCHAR(250), IN OfficeLocation VARCHAR(250), IN EmailId VARCHAR(250),
    IN CreatedBy VARCHAR(20), IN Region VARCHAR(250), IN SalesOwner VARCHAR(250), IN Designation VARCHAR(100), IN PhoneNo VARCHAR(50))
BEGIN
    DECLARE entityId INT;
    INSERT INTO AccountEntity (AccountEntityName, OriginParentName, AccountManagerName, AccountLeadName, AccountFocus, AccountRegionName,
        ClientName, SalesLead, CreatedBy, CreatedDate, IsActive)
    VALUES (ClientName, OriginParentName, AccountManager, ADLead, AccountFocus, Region, ClientName, SalesOwner, CreatedBy, NOW(), 1);
    SET entityId = LAST_INSERT_ID();
    INSERT INTO OfficeLocation (AccountEntityID, Location, City, EmailId, ClientName, SalesOwner, PhoneNumber, Designation, CreatedBy, CreatedDate, IsActive)
    VALUES (entityId, OfficeLocation, City, EmailId, ClientName, SalesOwner, PhoneNo, Designation, CreatedBy, NOW(), 1);
    SELECT a.ID, a.AccountEntityName, a.OriginParentName, a.AccountManagerName AS AccountManager, a.AccountLeadName AS ADLead,
        a.AccountFocus, a.AccountRegionName AS Region FROM AccountEntity a WHERE a.ID = entityId;
    SELECT o.* FROM OfficeLocation o WHERE o.AccountEntityID = entityId;
END //
DELIMITER ;
