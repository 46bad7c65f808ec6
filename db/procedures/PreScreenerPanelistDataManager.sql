DELIMITER //
-- Replaces the panelist's answers to the pre-screener with the given rows; @Result 1 when saved.
CREATE PROCEDURE PreScreenerPanelistDataSave(PreScreenerPanelistData LONGTEXT, PanelistUniqueId VARCHAR(100), PreScreenerId INT, OUT Result INT)
BEGIN
    DELETE d FROM PreScreenerPanelistData d WHERE d.PreScreenerId = PreScreenerId AND d.PanelistUniqueId = PanelistUniqueId;
    INSERT INTO PreScreenerPanelistData (PreScreenerId, PanelistUniqueId, PanelistId, ProjectId, QuestionId, Answer, CreatedBy, CreatedDate, IsActive)
    SELECT COALESCE(j.PreScreenerId, PreScreenerId), COALESCE(j.PanelistUniqueId, PanelistUniqueId), j.PanelistId, j.ProjectId,
           j.QuestionId, j.Answer, j.CreatedBy, COALESCE(NULLIF(j.CreatedDate, '0001-01-01 00:00:00'), NOW()), 1
    FROM JSON_TABLE(COALESCE(PreScreenerPanelistData, '[]'), '$[*]' COLUMNS (PreScreenerId INT PATH '$.PreScreenerId',
        PanelistUniqueId VARCHAR(100) PATH '$.PanelistUniqueId', PanelistId INT PATH '$.PanelistId', ProjectId INT PATH '$.ProjectId',
        QuestionId INT PATH '$.QuestionId', Answer TEXT PATH '$.Answer', CreatedBy INT PATH '$.CreatedBy',
        CreatedDate VARCHAR(30) PATH '$.CreatedDate')) j;
    SET Result = 1;
END //

CREATE PROCEDURE PreScreenerPanelistDataGet(ID INT, PreScreenerId INT, PanelistUniqueId VARCHAR(100), PanelistId INT, ProjectId INT, QuestionId INT)
BEGIN
    SELECT d.ID, d.PreScreenerId, d.PanelistUniqueId, COALESCE(d.PanelistId, 0) AS PanelistId, COALESCE(d.ProjectId, 0) AS ProjectId,
           COALESCE(d.QuestionId, 0) AS QuestionId, d.Answer, d.CreatedBy, d.CreatedDate, d.ModifiedBy, d.ModifiedDate, d.IsActive
    FROM PreScreenerPanelistData d
    WHERE (ID IS NULL OR d.ID = ID) AND (PreScreenerId IS NULL OR d.PreScreenerId = PreScreenerId)
      AND (PanelistUniqueId IS NULL OR d.PanelistUniqueId = PanelistUniqueId) AND (PanelistId IS NULL OR d.PanelistId = PanelistId)
      AND (ProjectId IS NULL OR d.ProjectId = ProjectId) AND (QuestionId IS NULL OR d.QuestionId = QuestionId)
    ORDER BY d.ID;
END //
DELIMITER ;
