DELIMITER //
-- The bids created in one month, oldest first (the report takes the first row).
CREATE PROCEDURE spgetbidsforreport(IN bidyear INT, IN bidmonth INT)
BEGIN
    SELECT b.BidID AS ID, b.CreatedDate, b.CreatedBy, b.ModifiedDate, b.ModifiedBy, b.IsActive, b.OppurtunityName, b.ClientName
    FROM Bid b WHERE YEAR(b.CreatedDate) = bidyear AND MONTH(b.CreatedDate) = bidmonth ORDER BY b.CreatedDate, b.BidID;
END //
DELIMITER ;
