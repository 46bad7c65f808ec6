DELIMITER //
CREATE PROCEDURE spbindratecarddropdown()
BEGIN
    SELECT r.ID, r.RateCardName FROM RateCard r WHERE COALESCE(r.IsActive, 1) <> 0 ORDER BY r.RateCardName;
END //

-- The CPI of the rate-card row for this market, rate card and audience whose IR, completes and LOI
-- ranges hold the given values.
CREATE PROCEDURE GetCPI(IN MarketName VARCHAR(200), IN RateCardName VARCHAR(200), IN AudienceId INT, IN IR INT, IN Completes INT, IN Loi INT)
BEGIN
    SELECT c.CPI FROM RateCardCPI c JOIN RateCard r ON r.ID = c.RateCardID
    WHERE c.MarketName = MarketName AND r.RateCardName = RateCardName AND c.AudienceId = AudienceId
      AND IR BETWEEN c.IRFrom AND c.IRTo AND Completes BETWEEN c.CompletesFrom AND c.CompletesTo AND Loi BETWEEN c.LoiFrom AND c.LoiTo
    ORDER BY c.ID LIMIT 1;
END //

CREATE PROCEDURE insertimage(IN image LONGTEXT)
BEGIN
    INSERT INTO RateCardImage (Image, CreatedDate) VALUES (image, NOW());
END //
DELIMITER ;
