DELIMITER //
CREATE PROCEDURE StaticPagesGet(IN ID INT, IN MarketID INT, IN LanguageId TINYINT, IN ParentID INT, IN PageName VARCHAR(200), IN IsActive BOOLEAN)
BEGIN
    SELECT p.* FROM StaticPages p
    WHERE (ID IS NULL OR p.ID = ID) AND (MarketID IS NULL OR p.MarketID = MarketID)
      AND (LanguageId IS NULL OR p.LanguageId = LanguageId) AND (ParentID IS NULL OR p.ParentID = ParentID)
      AND (PageName IS NULL OR p.PageName = PageName) AND (IsActive IS NULL OR p.IsActive = IsActive)
    ORDER BY p.ID;
END //
CREATE PROCEDURE StaticPagesSave(IN ID INT, IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN,
                                 IN MarketID INT, IN LanguageId TINYINT, IN MenuLocation INT, IN ParentID INT, IN PageName VARCHAR(200),
                                 IN PageContent TEXT, IN SupportingFiles TEXT, IN SequenceOrder VARCHAR(20), IN IsLandingPage BOOLEAN, IN IsMarketFooter BOOLEAN)
BEGIN
    DECLARE savedId INT DEFAULT ID;
    IF ID IS NULL OR ID = 0 THEN
        INSERT INTO StaticPages (CreatedDate, ModifiedDate, CreatedBy, ModifiedBy, IsActive, MarketID, LanguageId, MenuLocation, ParentID,
                                 PageName, PageContent, SupportingFiles, SequenceOrder, IsLandingPage, IsMarketFooter)
        VALUES (COALESCE(CreatedDate, NOW()), ModifiedDate, CreatedBy, ModifiedBy, IsActive, MarketID, LanguageId, MenuLocation, ParentID,
                PageName, PageContent, SupportingFiles, SequenceOrder, IsLandingPage, IsMarketFooter);
        SET savedId = LAST_INSERT_ID();
    ELSE
        UPDATE StaticPages p SET p.ModifiedDate = COALESCE(ModifiedDate, NOW()), p.ModifiedBy = ModifiedBy, p.IsActive = IsActive,
            p.MarketID = MarketID, p.LanguageId = LanguageId, p.MenuLocation = MenuLocation, p.ParentID = ParentID, p.PageName = PageName,
            p.PageContent = PageContent, p.SupportingFiles = SupportingFiles, p.SequenceOrder = SequenceOrder,
            p.IsLandingPage = IsLandingPage, p.IsMarketFooter = IsMarketFooter
        WHERE p.ID = ID;
    END IF;
    SELECT p.* FROM StaticPages p WHERE p.ID = savedId;
END //
CREATE PROCEDURE StaticPagesGetPageName(IN MarketID INT, IN PageName VARCHAR(200))
BEGIN
    SELECT p.* FROM StaticPages p WHERE p.MarketID = MarketID AND p.PageName = PageName ORDER BY p.ID;
END //
CREATE PROCEDURE StaticPagesGetID(IN MarketID INT, IN PageID INT)
BEGIN
    SELECT p.* FROM StaticPages p WHERE p.MarketID = MarketID AND p.ID = PageID;
END //
CREATE PROCEDURE StaticPagesDelete(IN ID INT)
BEGIN
    DELETE p FROM StaticPages p WHERE p.ID = ID;
END //
-- The Market child of a page.
CREATE PROCEDURE MarketGet(IN ID INT)
BEGIN
    SELECT m.* FROM Market m WHERE ID IS NULL OR m.ID = ID ORDER BY m.ID;
END //
DELIMITER ;
