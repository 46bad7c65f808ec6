-- Procedures called by src/Manager/ProjectDynamicLinkManager.cs. The link batch arrives as a JSON array of rows.
DELIMITER //

CREATE PROCEDURE ProjectDynamicLinkSave(IN ProjectDynamicLinkTbl LONGTEXT)
BEGIN
    DECLARE vFirst INT;
    DECLARE vCount INT;
    INSERT INTO ProjectDynamicLink (ProjectId, DynamicLink, IDsLinkByClient, IsUsed, CreatedBy, CreatedDate, IsActive)
    SELECT j.ProjectId, j.DynamicLink, j.IDsLinkByClient, COALESCE(TextBit(j.IsUsed), 0), j.CreatedBy, COALESCE(j.CreatedDate, NOW()), 1
    FROM JSON_TABLE(ProjectDynamicLinkTbl, '$[*]' COLUMNS(ProjectId INT PATH '$.ProjectId', DynamicLink VARCHAR(1000) PATH '$.DynamicLink',
        IDsLinkByClient VARCHAR(255) PATH '$.IDsLinkByClient', IsUsed VARCHAR(10) PATH '$.IsUsed', CreatedBy SMALLINT PATH '$.CreatedBy',
        CreatedDate DATETIME PATH '$.CreatedDate')) j;
    SET vCount = ROW_COUNT(), vFirst = LAST_INSERT_ID();
    SELECT l.ID, l.ProjectId, l.DynamicLink, l.IDsLinkByClient, l.IsUsed FROM ProjectDynamicLink l
    WHERE vCount > 0 AND l.ID BETWEEN vFirst AND vFirst + vCount - 1 ORDER BY l.ID;
END //

CREATE PROCEDURE ProjectDynamicLinkDownload(IN ProjectId INT)
BEGIN
    SELECT l.DynamicLink, l.IDsLinkByClient, l.IsUsed FROM ProjectDynamicLink l WHERE l.ProjectId = ProjectId ORDER BY l.ID;
END //

-- The inherited base Get (AppendGetSetAfterProcName).
CREATE PROCEDURE ProjectDynamicLinkGet(IN ID INT, IN ProjectId INT)
BEGIN
    SELECT l.* FROM ProjectDynamicLink l WHERE (ID IS NULL OR l.ID = ID) AND (ProjectId IS NULL OR l.ProjectId = ProjectId) ORDER BY l.ID;
END //

DELIMITER ;
