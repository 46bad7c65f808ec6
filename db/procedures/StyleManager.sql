DELIMITER //
CREATE PROCEDURE StyleGet(IN MarketID INT)
BEGIN
    SELECT s.* FROM PSStyle s WHERE MarketID IS NULL OR s.MarketID = MarketID ORDER BY s.MarketID;
END //
-- One style per market: updates the market's row or adds it, then returns it.
CREATE PROCEDURE StyleSave(IN MarketID INT, IN HeaderFilePath VARCHAR(500), IN FooterFilePath VARCHAR(500))
BEGIN
    IF EXISTS (SELECT 1 FROM PSStyle s WHERE s.MarketID = MarketID) THEN
        UPDATE PSStyle s SET s.HeaderFilePath = HeaderFilePath, s.FooterFilePath = FooterFilePath, s.ModifiedDate = NOW()
        WHERE s.MarketID = MarketID;
    ELSE
        INSERT INTO PSStyle (MarketID, HeaderFilePath, FooterFilePath, CreatedDate) VALUES (MarketID, HeaderFilePath, FooterFilePath, NOW());
    END IF;
    SELECT s.* FROM PSStyle s WHERE s.MarketID = MarketID;
END //
CREATE PROCEDURE StyleDelete(IN MarketID INT)
BEGIN
    DELETE s FROM PSStyle s WHERE s.MarketID = MarketID;
END //
CREATE PROCEDURE MarketThemeGet()
BEGIN
    SELECT m.* FROM Market m ORDER BY m.ID;
END //
DELIMITER ;
