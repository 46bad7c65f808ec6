DELIMITER //
-- The save leaves MarketID out, so a template without a market reads as market 0.
CREATE PROCEDURE FinishingPageTemplateGet(IN ID INT, IN TemplateType INT, IN LanguageID INT, IN MarketID INT)
BEGIN
    SELECT f.ID, f.CreatedDate, f.ModifiedDate, f.CreatedBy, f.ModifiedBy, f.IsActive, f.TemplateContent, f.TemplateType, f.LanguageID,
           COALESCE(f.MarketID, 0) AS MarketID
    FROM FinishingPageTemplate f
    WHERE (ID IS NULL OR f.ID = ID) AND (TemplateType IS NULL OR f.TemplateType = TemplateType)
      AND (LanguageID IS NULL OR f.LanguageID = LanguageID) AND (MarketID IS NULL OR f.MarketID = MarketID)
    ORDER BY f.ID;
END //
CREATE PROCEDURE FinishingPageTemplateSave(IN ID INT, IN TemplateContent TEXT, IN TemplateType INT, IN LanguageID INT,
                                           IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN)
BEGIN
    DECLARE savedId INT DEFAULT ID;
    IF ID IS NULL OR ID = 0 THEN
        INSERT INTO FinishingPageTemplate (TemplateContent, TemplateType, LanguageID, CreatedDate, ModifiedDate, CreatedBy, ModifiedBy, IsActive)
        VALUES (TemplateContent, TemplateType, LanguageID, COALESCE(CreatedDate, NOW()), ModifiedDate, CreatedBy, ModifiedBy, IsActive);
        SET savedId = LAST_INSERT_ID();
    ELSE
        UPDATE FinishingPageTemplate f SET f.TemplateContent = TemplateContent, f.TemplateType = TemplateType, f.LanguageID = LanguageID,
            f.ModifiedDate = COALESCE(ModifiedDate, NOW()), f.ModifiedBy = ModifiedBy, f.IsActive = IsActive
        WHERE f.ID = ID;
    END IF;
    CALL FinishingPageTemplateGet(savedId, NULL, NULL, NULL);
END //
-- The survey-end pages of a language, one row per template type.
CREATE PROCEDURE FinishingPageTemplateContentGet(IN LanguageID INT)
BEGIN
    SELECT f.ID, f.TemplateType, f.TemplateContent FROM FinishingPageTemplate f WHERE f.LanguageID = LanguageID ORDER BY f.TemplateType, f.ID;
END //
DELIMITER ;
