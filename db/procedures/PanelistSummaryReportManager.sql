DELIMITER //
-- The panelist (by ID or Email), the points earned and the points redeemed (rows with a catalogue item).
CREATE PROCEDURE PanelistSummaryGet(IN ID INT, IN Email VARCHAR(250))
BEGIN
    DECLARE panelistId INT;
    SELECT p.ID INTO panelistId FROM Panelist p
    WHERE (ID IS NOT NULL OR Email IS NOT NULL) AND (ID IS NULL OR p.ID = ID) AND (Email IS NULL OR p.Email = Email)
    ORDER BY p.ID LIMIT 1;
    SELECT p.ID, p.Email, p.CreatedDate, p.IsActive,
        (SELECT IFNULL(SUM(i.Points), 0) FROM PanelistIncentive i WHERE i.PanelistId = p.ID AND IFNULL(i.PSCatalogueId, 0) = 0) AS PointsEarned,
        (SELECT IFNULL(SUM(i.Points), 0) FROM PanelistIncentive i WHERE i.PanelistId = p.ID AND IFNULL(i.PSCatalogueId, 0) <> 0) AS PointsRedeemed
    FROM Panelist p WHERE p.ID = panelistId;
    SELECT i.ID, i.Points, i.TransactionDate FROM PanelistIncentive i
    WHERE i.PanelistId = panelistId AND IFNULL(i.PSCatalogueId, 0) = 0 ORDER BY i.TransactionDate, i.ID;
    SELECT i.ID, i.Points, i.PSCatalogueId, i.TransactionDate FROM PanelistIncentive i
    WHERE i.PanelistId = panelistId AND IFNULL(i.PSCatalogueId, 0) <> 0 ORDER BY i.TransactionDate, i.ID;
END //
DELIMITER ;
