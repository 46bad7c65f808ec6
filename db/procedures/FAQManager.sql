DELIMITER //
CREATE PROCEDURE FAQGet(IN ID INT, IN FAQCategoryID SMALLINT, IN MarketId SMALLINT, IN LanguageId SMALLINT)
BEGIN
    SELECT f.* FROM FAQ f
    WHERE (ID IS NULL OR f.ID = ID) AND (FAQCategoryID IS NULL OR f.FAQCategoryId = FAQCategoryID)
      AND (MarketId IS NULL OR f.MarketId = MarketId) AND (LanguageId IS NULL OR f.LanguageId = LanguageId)
    ORDER BY f.ID;
END //
DELIMITER ;
