-- Generic ProjectSample procedures that ProjectManager's base Get/Save call for the project's samples (issue 14),
-- and the project pick list it shares with ProjectSampleManager.
DELIMITER //

CREATE PROCEDURE ProjectSampleSave(IN ID INT, IN ProjectId INT, IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN)
BEGIN
    DECLARE vId INT DEFAULT ID;
    IF vId IS NULL OR vId = 0 THEN
        INSERT INTO ProjectSample (ProjectId, CreatedDate, ModifiedDate, CreatedBy, ModifiedBy, IsActive)
        VALUES (ProjectId, COALESCE(CreatedDate, NOW()), ModifiedDate, CreatedBy, ModifiedBy, COALESCE(IsActive, 1));
        SET vId = LAST_INSERT_ID();
    ELSE
        UPDATE ProjectSample s SET s.ProjectId = ProjectId, s.ModifiedDate = COALESCE(ModifiedDate, NOW()), s.ModifiedBy = ModifiedBy,
            s.IsActive = COALESCE(IsActive, s.IsActive) WHERE s.ID = vId;
    END IF;
    SELECT s.* FROM ProjectSample s WHERE s.ID = vId;
END //

CREATE PROCEDURE ProjectSampleGet(IN ID INT, IN ProjectId INT)
BEGIN
    SELECT s.* FROM ProjectSample s WHERE (ID IS NULL OR s.ID = ID) AND (ProjectId IS NULL OR s.ProjectId = ProjectId) ORDER BY s.ID;
END //

CREATE PROCEDURE ProjectIDNameGet()
BEGIN
    SELECT p.ID, p.ProjectName FROM Project p ORDER BY p.ID DESC;
END //

DELIMITER ;
