DELIMITER //
-- Bid dashboard search: the filters of the dashboard (DashBoadEntity), each applied when given.
CREATE PROCEDURE spGetListofBids(IN BidID INT, IN GroupID INT, IN BidCreationFromDate DATETIME, IN BidCreationToDate DATETIME,
    IN OppurtunityName VARCHAR(250), IN ClientName VARCHAR(250), IN CountryName VARCHAR(100), IN BidExecutiveName VARCHAR(250),
    IN AudienceName VARCHAR(100), IN Keyword VARCHAR(250))
BEGIN
    SELECT b.BidID, b.OppurtunityName, b.ClientName, b.CountryName, b.BidExecutiveName, b.AudienceName, b.GroupID, b.CreatedDate
    FROM Bid b
    WHERE (BidID IS NULL OR b.BidID = BidID)
      AND (GroupID IS NULL OR b.GroupID = GroupID)
      AND (BidCreationFromDate IS NULL OR b.CreatedDate >= BidCreationFromDate)
      AND (BidCreationToDate IS NULL OR b.CreatedDate < BidCreationToDate + INTERVAL 1 DAY)
      AND (OppurtunityName IS NULL OR b.OppurtunityName LIKE CONCAT('%', OppurtunityName, '%'))
      AND (ClientName IS NULL OR b.ClientName LIKE CONCAT('%', ClientName, '%'))
      AND (CountryName IS NULL OR b.CountryName = CountryName)
      AND (BidExecutiveName IS NULL OR b.BidExecutiveName LIKE CONCAT('%', BidExecutiveName, '%'))
      AND (AudienceName IS NULL OR b.AudienceName = AudienceName)
      AND (Keyword IS NULL OR CONCAT_WS(' ', b.OppurtunityName, b.ClientName, b.RfpDescription) LIKE CONCAT('%', Keyword, '%'))
    ORDER BY b.BidID DESC;
END //
CREATE PROCEDURE spGetRevisions(IN Bidid INT)
BEGIN
    SELECT r.ID, r.BidID, r.RevisionNo, r.Comments, r.CreatedDate, r.CreatedBy FROM BidRevision r
    WHERE r.BidID = Bidid ORDER BY r.RevisionNo;
END //
DELIMITER ;
