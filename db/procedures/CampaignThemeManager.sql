DELIMITER //
-- A theme row is one theme in one language (ThemeId = ID); Type is the campaign type it serves.
-- A campaign's theme is Campaign.CampaignThemeId; a market's default language is Market.LanguageId.
CREATE PROCEDURE CampaignThemeGet(IN LanguageId INT, IN Type INT, IN CampaignId INT)
BEGIN
    SELECT ct.ID, ct.ID AS ThemeId, ct.Type, ct.LanguageId, l.LanguageName, ct.HeaderHTML, ct.RightbarHTML, ct.LefttbarHTML, ct.FooterHTML,
        ct.ThemeURL, ct.ThemeName, ct.IsDefault, IF(ct.IsDefault, 'Yes', 'No') AS `Default`, CONCAT(ct.ThemeName, ' (', ct.ID, ')') AS ThemeNameWithID,
        ct.CreatedDate, ct.ModifiedDate, ct.CreatedBy, ct.ModifiedBy, ct.IsActive
    FROM CampaignTheme ct LEFT JOIN Language l ON l.ID = ct.LanguageId
    WHERE (LanguageId IS NULL OR ct.LanguageId = LanguageId) AND (Type IS NULL OR ct.Type = Type)
      AND (CampaignId IS NULL OR CampaignId = 0 OR ct.ID = (SELECT c.CampaignThemeId FROM Campaign c WHERE c.ID = CampaignId))
    ORDER BY ct.ID;
END //
-- The themes the market's campaigns use, in the language.
CREATE PROCEDURE PreScreenerThemeGet(IN MarketId INT, IN LanguageId INT)
BEGIN
    SELECT ct.ID, ct.ID AS ThemeId, ct.Type, ct.LanguageId, l.LanguageName, ct.HeaderHTML, ct.RightbarHTML, ct.LefttbarHTML, ct.FooterHTML,
        ct.ThemeURL, ct.ThemeName, ct.IsDefault, IF(ct.IsDefault, 'Yes', 'No') AS `Default`, CONCAT(ct.ThemeName, ' (', ct.ID, ')') AS ThemeNameWithID
    FROM CampaignTheme ct LEFT JOIN Language l ON l.ID = ct.LanguageId
    WHERE ct.LanguageId = LanguageId AND ct.ID IN (SELECT c.CampaignThemeId FROM Campaign c WHERE c.MarketId = MarketId)
    ORDER BY ct.ID;
END //
-- The given theme and/or the campaign's theme, then the default themes; left-out filters match all.
CREATE PROCEDURE DefaultCampaignThemeGet(IN Id INT, IN LanguageId INT, IN Type INT, IN CampaignId INT)
BEGIN
    SELECT ct.ID, ct.ID AS ThemeId, ct.Type, ct.LanguageId, l.LanguageName, ct.HeaderHTML, ct.RightbarHTML, ct.LefttbarHTML, ct.FooterHTML,
        ct.ThemeURL, ct.ThemeName, ct.IsDefault, IF(ct.IsDefault, 'Yes', 'No') AS `Default`, CONCAT(ct.ThemeName, ' (', ct.ID, ')') AS ThemeNameWithID
    FROM CampaignTheme ct LEFT JOIN Language l ON l.ID = ct.LanguageId
    WHERE (LanguageId IS NULL OR ct.LanguageId = LanguageId) AND (Type IS NULL OR ct.Type = Type)
      AND (ct.IsDefault = 1 OR ct.ID = Id OR ct.ID = (SELECT c.CampaignThemeId FROM Campaign c WHERE c.ID = CampaignId))
    ORDER BY ct.IsDefault, ct.ID;
END //
-- Search: a ThemeID of 0 matches all; the texts match as parts.
CREATE PROCEDURE GetAllCampaignTheme(IN ThemeID INT, IN ThemeName VARCHAR(50), IN LanguageName VARCHAR(50), IN ThemeNameWithID VARCHAR(50))
BEGIN
    SELECT t.* FROM (SELECT ct.ID, ct.ID AS ThemeId, ct.Type, ct.LanguageId, l.LanguageName, ct.ThemeURL, ct.ThemeName, ct.IsDefault,
            IF(ct.IsDefault, 'Yes', 'No') AS `Default`, CONCAT(ct.ThemeName, ' (', ct.ID, ')') AS ThemeNameWithID, ct.IsActive
        FROM CampaignTheme ct LEFT JOIN Language l ON l.ID = ct.LanguageId) t
    WHERE (ThemeID IS NULL OR ThemeID = 0 OR t.ThemeId = ThemeID) AND (ThemeName IS NULL OR t.ThemeName LIKE CONCAT('%', ThemeName, '%'))
      AND (LanguageName IS NULL OR t.LanguageName LIKE CONCAT('%', LanguageName, '%'))
      AND (ThemeNameWithID IS NULL OR t.ThemeNameWithID LIKE CONCAT('%', ThemeNameWithID, '%'))
    ORDER BY t.ID;
END //
-- Run as a Text command ("dbo.GetActiveTheme"), so it takes no parameters.
CREATE PROCEDURE GetActiveTheme()
BEGIN
    SELECT ct.ID, ct.ID AS ThemeId, ct.Type, ct.LanguageId, l.LanguageName, ct.ThemeURL, ct.ThemeName, ct.IsDefault
    FROM CampaignTheme ct LEFT JOIN Language l ON l.ID = ct.LanguageId WHERE COALESCE(ct.IsActive, 1) = 1 ORDER BY ct.ID;
END //
-- Creates the theme when @ThemeId is 0 or NULL, else updates it; @Return is the theme's id.
CREATE PROCEDURE CampaignThemeSave(OUT `Return` INT, IN ThemeId INT, IN Type INT, IN LanguageId INT, IN ThemeURL VARCHAR(500),
    IN ThemeName VARCHAR(200), IN IsDefault BOOLEAN, IN CreatedBy INT, IN ModifiedBy INT)
BEGIN
    IF ThemeId IS NULL OR ThemeId = 0 THEN
        INSERT INTO CampaignTheme (Type, LanguageId, ThemeURL, ThemeName, IsDefault, CreatedBy, CreatedDate, IsActive)
        VALUES (Type, LanguageId, ThemeURL, ThemeName, COALESCE(IsDefault, 0), CreatedBy, NOW(), 1);
        SET `Return` = LAST_INSERT_ID();
    ELSE
        UPDATE CampaignTheme ct SET ct.Type = Type, ct.LanguageId = LanguageId, ct.ThemeURL = ThemeURL, ct.ThemeName = ThemeName,
            ct.IsDefault = COALESCE(IsDefault, 0), ct.ModifiedBy = ModifiedBy, ct.ModifiedDate = NOW()
        WHERE ct.ID = ThemeId;
        SET `Return` = ThemeId;
    END IF;
END //
CREATE PROCEDURE CampaignThemeUpdate(IN ThemeID INT, IN HeaderHtml LONGTEXT, IN RightbarHtml LONGTEXT, IN LeftbarHtml LONGTEXT, IN FooterHtml LONGTEXT)
BEGIN
    UPDATE CampaignTheme ct SET ct.HeaderHTML = HeaderHtml, ct.RightbarHTML = RightbarHtml, ct.LefttbarHTML = LeftbarHtml,
        ct.FooterHTML = FooterHtml, ct.ModifiedDate = NOW()
    WHERE ct.ID = ThemeID;
END //
CREATE PROCEDURE CampaignThemeDelete(IN ThemeID INT)
BEGIN
    DELETE ct FROM CampaignTheme ct WHERE ct.ID = ThemeID;
END //
-- Sets the campaign's theme (NULL: none); @Return tells whether the campaign exists.
CREATE PROCEDURE CampaignThemeInsert(OUT `Return` BOOLEAN, IN ThemeId INT, IN CampaignId INT, IN CreatedBy INT, IN ModifiedBy INT)
BEGIN
    UPDATE Campaign c SET c.CampaignThemeId = ThemeId, c.ModifiedBy = ModifiedBy, c.ModifiedDate = NOW() WHERE c.ID = CampaignId;
    SET `Return` = EXISTS (SELECT 1 FROM Campaign c WHERE c.ID = CampaignId);
END //
CREATE PROCEDURE GetCampaignWithTheme(IN CampaignId INT, IN ThemeId INT, IN MarketId INT)
BEGIN
    SELECT c.ID AS CampaignId, c.CampaignName, c.MarketId, ct.ID AS ThemeId, ct.ThemeName, ct.LanguageId
    FROM Campaign c LEFT JOIN CampaignTheme ct ON ct.ID = c.CampaignThemeId
    WHERE (CampaignId IS NULL OR c.ID = CampaignId) AND (ThemeId IS NULL OR c.CampaignThemeId = ThemeId) AND (MarketId IS NULL OR c.MarketId = MarketId)
    ORDER BY c.ID;
END //
-- The default theme of the campaign type in the market's language.
CREATE PROCEDURE GetDefaultTheme(IN MarketId INT, IN campaigntypeid INT)
BEGIN
    SELECT ct.ID AS ThemeId FROM CampaignTheme ct JOIN Market m ON m.LanguageId = ct.LanguageId
    WHERE m.ID = MarketId AND ct.Type = campaigntypeid AND ct.IsDefault = 1 ORDER BY ct.ID LIMIT 1;
END //
CREATE PROCEDURE GetDefaultLanguageForCampaignByMarket(OUT DefaultLangForTheme INT, IN CampaignId INT, IN Type INT)
BEGIN
    SET DefaultLangForTheme = (SELECT m.LanguageId FROM Campaign c JOIN Market m ON m.ID = c.MarketId WHERE c.ID = CampaignId);
END //
CREATE PROCEDURE GetPerviewForTempTheme(IN ThemeId INT, IN LanguageId INT, IN Type INT)
BEGIN
    SELECT ct.ID, ct.ID AS ThemeId, ct.Type, ct.LanguageId, l.LanguageName, ct.HeaderHTML, ct.RightbarHTML, ct.LefttbarHTML, ct.FooterHTML,
        ct.ThemeURL, ct.ThemeName, ct.IsDefault
    FROM CampaignTheme ct LEFT JOIN Language l ON l.ID = ct.LanguageId
    WHERE ct.ID = ThemeId AND (LanguageId IS NULL OR ct.LanguageId = LanguageId) AND (Type IS NULL OR ct.Type = Type);
END //
DELIMITER ;
