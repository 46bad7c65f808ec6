DELIMITER //
-- One procedure for the three parameter sets the code sends: (MarketID, FromMonth),
-- (MarketID, FromDate, ToDate) and none. FromMonth is 'yyyy-MM' (or a date in that month);
-- an empty (or 0) market or month means all.
CREATE PROCEDURE PanelistIncentivesToExcelGet(IN FromMonth VARCHAR(20), IN MarketID VARCHAR(20),
    IN FromDate DATETIME, IN ToDate DATETIME)
BEGIN
    DECLARE v_market VARCHAR(20) DEFAULT NULLIF(NULLIF(MarketID, ''), '0');
    SET FromMonth = NULLIF(FromMonth, '');
    SELECT i.ID, i.PanelistId, p.FirstName, p.LastName, p.Email, p.MobileNo, p.MarketID, i.Points,
        c.ItemName, i.TransactionDate
    FROM PanelistIncentive i
    LEFT JOIN Panelist p ON p.ID = i.PanelistId
    LEFT JOIN PSCatalog c ON c.ID = i.PSCatalogueId
    WHERE (v_market IS NULL OR p.MarketID = v_market)
      AND (FromMonth IS NULL OR i.TransactionDate >= CAST(CONCAT(LEFT(FromMonth, 7), '-01') AS DATE))
      AND (FromDate IS NULL OR i.TransactionDate >= FromDate)
      AND (ToDate IS NULL OR i.TransactionDate <= ToDate)
    ORDER BY i.TransactionDate, i.ID;
END //
CREATE PROCEDURE PanelistIncentivesToExcelGet_Demo1()
BEGIN
    CALL PanelistIncentivesToExcelGet(NULL, NULL, NULL, NULL);
END //
CREATE PROCEDURE PanelistOfflineIncentivesToExcelGet(IN MarketID VARCHAR(20), IN FromMonth VARCHAR(20))
BEGIN
    SET MarketID = NULLIF(NULLIF(MarketID, ''), '0'), FromMonth = NULLIF(FromMonth, '');
    SELECT o.ID, o.PanelistID, p.FirstName, p.LastName, p.Email, p.MarketID, o.Points, o.CreatedDate
    FROM PanelistOfflineIncentives o
    LEFT JOIN Panelist p ON p.ID = o.PanelistID
    WHERE (MarketID IS NULL OR p.MarketID = MarketID)
      AND (FromMonth IS NULL OR o.CreatedDate >= CAST(CONCAT(LEFT(FromMonth, 7), '-01') AS DATE))
    ORDER BY o.ID;
END //
-- Points a panelist has: the sum of everything earned (positive) and spent (negative).
CREATE FUNCTION PanelistPointsAvailable(p_PanelistId INT) RETURNS INT READS SQL DATA
BEGIN
    RETURN (SELECT IFNULL(SUM(i.Points), 0) FROM PanelistIncentive i WHERE i.PanelistId = p_PanelistId);
END //
CREATE PROCEDURE PanelistIncentivesRedeem(IN PanelistId INT, IN Points INT, IN PSCatalogueId INT, IN CreatedBy INT)
BEGIN
    IF Points > PanelistPointsAvailable(PanelistId) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Insufficient points.';
    END IF;
    INSERT INTO PanelistIncentive (PanelistId, Points, PSCatalogueId, TransactionDate, CreatedBy, CreatedDate)
    VALUES (PanelistId, -Points, PSCatalogueId, NOW(), CreatedBy, NOW());
END //
CREATE PROCEDURE spPanelistRedemptionSaveMobileAPI(IN PanelistId INT, IN Points INT, IN PSCatalogueId INT,
    IN CreatedBy INT, OUT ErrorMessage VARCHAR(500))
BEGIN
    SET ErrorMessage = NULL;
    IF NOT EXISTS (SELECT 1 FROM PSCatalog c WHERE c.ID = PSCatalogueId) THEN
        SET ErrorMessage = 'Unknown catalogue item.';
    ELSEIF Points > PanelistPointsAvailable(PanelistId) THEN
        SET ErrorMessage = 'Insufficient points.';
    ELSE
        INSERT INTO PanelistIncentive (PanelistId, Points, PSCatalogueId, TransactionDate, CreatedBy, CreatedDate)
        VALUES (PanelistId, -Points, PSCatalogueId, NOW(), CreatedBy, NOW());
    END IF;
END //
-- Spends points on a sweepstakes entry; the row returned carries the incentive ID the tickets point to.
CREATE PROCEDURE PanelistIncentivesSweepstakes(IN PanelistId INT, IN Points INT, IN CreatedBy INT)
BEGIN
    IF Points > PanelistPointsAvailable(PanelistId) THEN
        SELECT 'Insufficient points.' AS ErrorMessage;
    ELSE
        INSERT INTO PanelistIncentive (PanelistId, Points, TransactionDate, CreatedBy, CreatedDate)
        VALUES (PanelistId, -Points, NOW(), CreatedBy, NOW());
        SELECT i.*, PanelistPointsAvailable(PanelistId) AS AvailablePoints
        FROM PanelistIncentive i WHERE i.ID = LAST_INSERT_ID();
    END IF;
END //
CREATE PROCEDURE PanelistIncentivesHistoryGet(IN PanelistId INT)
BEGIN
    SELECT i.ID, i.PanelistId, i.Points, i.TransactionDate, i.CampaignID, i.ProjectID, i.PSCatalogueId, c.ItemName
    FROM PanelistIncentive i LEFT JOIN PSCatalog c ON c.ID = i.PSCatalogueId
    WHERE i.PanelistId = PanelistId
    ORDER BY i.TransactionDate DESC, i.ID DESC;
END //
CREATE PROCEDURE GetPanelistIncentivesWebAPI(IN PanelistId INT, OUT IsMobileVerified BOOLEAN, OUT thresholdPoints INT)
BEGIN
    SELECT IFNULL(p.IsMobileVerified, 0), IFNULL(m.ThresholdPoints, 0) INTO IsMobileVerified, thresholdPoints
    FROM Panelist p LEFT JOIN Market m ON m.ID = p.MarketID WHERE p.ID = PanelistId;
    CALL PanelistIncentivesHistoryGet(PanelistId);
END //
CREATE PROCEDURE PanelistIncentiveExcelSave(IN PanelistVoucherCodeTable LONGTEXT)
BEGIN
    INSERT INTO PanelistVoucherCode (Email, MobileNo, VoucherCode, Pin, Amount, ExpiryDate, PSCatalogueID, CreatedDate)
    SELECT j.Email, j.MobileNo, j.VoucherCode, j.Pin, j.Amount, j.ExpiryDate, j.PSCatalogueId, NOW()
    FROM JSON_TABLE(PanelistVoucherCodeTable, '$[*]' COLUMNS (Email VARCHAR(200) PATH '$.Email',
        MobileNo VARCHAR(50) PATH '$.MobileNo', VoucherCode VARCHAR(100) PATH '$.VoucherCode', Pin VARCHAR(50) PATH '$.Pin',
        Amount DECIMAL(18,2) PATH '$.Amount', ExpiryDate DATETIME PATH '$.ExpiryDate', PSCatalogueId INT PATH '$.PSCatalogueId')) j;
    SELECT ROW_COUNT() AS SavedCount;
END //
CREATE PROCEDURE PanelistOfflineIncentiveExcelSave(IN PanelistOfflineIncentivesTable LONGTEXT, IN CreatedBy INT)
BEGIN
    INSERT INTO PanelistOfflineIncentives (PanelistID, Points, CreatedBy, CreatedDate)
    SELECT j.PanelistID, j.Points, CreatedBy, NOW()
    FROM JSON_TABLE(PanelistOfflineIncentivesTable, '$[*]' COLUMNS (PanelistID INT PATH '$.PanelistID', Points INT PATH '$.Points')) j;
END //
CREATE PROCEDURE PanelistIncentivesSave(IN PanelistId INT, IN PointsEarned INT, IN TransactionDate DATETIME,
    IN CampaignID INT, IN PSCatalogueId INT, IN ProjectID INT, IN CreatedBy INT, IN ModifiedBy INT,
    IN ModifiedDate DATETIME, IN SampleID INT)
BEGIN
    INSERT INTO PanelistIncentive (PanelistId, Points, TransactionDate, CampaignID, PSCatalogueId, ProjectID, SampleID,
        CreatedBy, CreatedDate, ModifiedBy, ModifiedDate)
    VALUES (PanelistId, PointsEarned, IFNULL(TransactionDate, NOW()), CampaignID, PSCatalogueId, ProjectID, SampleID,
        CreatedBy, NOW(), ModifiedBy, ModifiedDate);
END //
DELIMITER ;
