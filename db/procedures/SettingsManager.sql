DELIMITER //
CREATE PROCEDURE SettingsGet(IN ID INT, IN `Key` VARCHAR(200))
BEGIN
    SELECT s.* FROM Settings s
    WHERE (ID IS NULL OR s.ID = ID) AND (`Key` IS NULL OR s.`Key` = `Key`)
    ORDER BY s.ID;
END //
CREATE PROCEDURE SettingsSave(IN ID INT, IN `Key` VARCHAR(200), IN Value TEXT, IN CreatedDate DATETIME, IN ModifiedDate DATETIME,
                              IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN)
BEGIN
    DECLARE savedId INT DEFAULT ID;
    IF ID IS NULL OR ID = 0 THEN
        INSERT INTO Settings (`Key`, Value, CreatedDate, ModifiedDate, CreatedBy, ModifiedBy, IsActive)
        VALUES (`Key`, Value, COALESCE(CreatedDate, NOW()), ModifiedDate, CreatedBy, ModifiedBy, IsActive);
        SET savedId = LAST_INSERT_ID();
    ELSE
        UPDATE Settings s SET s.`Key` = `Key`, s.Value = Value, s.ModifiedDate = COALESCE(ModifiedDate, NOW()),
                              s.ModifiedBy = ModifiedBy, s.IsActive = IsActive
        WHERE s.ID = ID;
    END IF;
    SELECT s.* FROM Settings s WHERE s.ID = savedId;
END //
CREATE PROCEDURE SettingsDelete(IN ID INT)
BEGIN
    DELETE s FROM Settings s WHERE s.ID = ID;
END //
-- Keys: a comma-separated list; rows come back in the list's order.
CREATE PROCEDURE SettingsMultipleValueGet(IN `Keys` TEXT)
BEGIN
    SELECT s.* FROM Settings s WHERE FIND_IN_SET(s.`Key`, `Keys`) > 0
    ORDER BY FIND_IN_SET(s.`Key`, `Keys`), s.ID;
END //
-- The latest message logged under a logger name.
CREATE PROCEDURE ErrorlogGet(IN logger VARCHAR(255))
BEGIN
    SELECT e.Message FROM Errorlog e WHERE e.Logger = logger ORDER BY e.ID DESC LIMIT 1;
END //
CREATE PROCEDURE StaticUrlGet(IN ProjectID INT, IN SampleID INT)
BEGIN
    SELECT ps.SurveyUrl FROM ProjectSample ps WHERE ps.ID = SampleID AND ps.ProjectId = ProjectID;
END //
-- mode 'Dynamic': the project's unused dynamic links (link, client's IDs); otherwise its samples' static URLs (URL, sample ID).
CREATE PROCEDURE StaticorDynamicUrlGet(IN ProjectID INT, IN mode VARCHAR(20))
BEGIN
    IF mode = 'Dynamic' THEN
        SELECT l.DynamicLink, l.IDsLinkByClient FROM ProjectDynamicLink l
        WHERE l.ProjectId = ProjectID AND NOT COALESCE(l.IsUsed, FALSE) ORDER BY l.ID;
    ELSE
        SELECT ps.SurveyUrl, ps.ID FROM ProjectSample ps WHERE ps.ProjectId = ProjectID ORDER BY ps.ID;
    END IF;
END //
DELIMITER ;
