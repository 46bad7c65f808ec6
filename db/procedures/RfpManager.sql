DELIMITER //
CREATE PROCEDURE SPgetdetails(IN accountentityid VARCHAR(20))
BEGIN
    SELECT a.ID AS AccountEntityID, a.AccountEntityName, a.OriginParentName, a.AccountManagerName, a.AccountLeadName, a.AccountRegionName,
        a.ClientName, a.SalesLead, a.AccountFocus, o.Location AS OfficeLocation, o.City, o.EmailId
    FROM AccountEntity a LEFT JOIN OfficeLocation o ON o.AccountEntityID = a.ID
    WHERE a.ID = accountentityid ORDER BY o.ID;
END //
CREATE PROCEDURE spgetbidexecutivename()
BEGIN
    SELECT e.ID, e.BidExecutiveName FROM BidExecutive e WHERE IFNULL(e.IsActive, 1) = 1 ORDER BY e.BidExecutiveName;
END //
DELIMITER ;
