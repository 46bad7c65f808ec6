DELIMITER //
-- The Get/Save that PanelistManager's child relation (Panelist.PanelistProfilingData) derives.
CREATE PROCEDURE PanelistProfilingDataGet(ID INT, PanelistId INT, QuestionId SMALLINT)
BEGIN
    SELECT d.* FROM PanelistProfilingData d
    WHERE (ID IS NULL OR d.ID = ID) AND (PanelistId IS NULL OR d.PanelistId = PanelistId) AND (QuestionId IS NULL OR d.QuestionId = QuestionId)
    ORDER BY d.ID;
END //

CREATE PROCEDURE PanelistProfilingDataSave(ID INT, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT, ModifiedBy INT, IsActive BOOLEAN,
    Answer TEXT, Comments TEXT, PanelistId INT, QuestionId SMALLINT)
BEGIN
    DECLARE vId INT DEFAULT ID;
    IF vId IS NULL OR vId = 0 THEN
        INSERT INTO PanelistProfilingData (CreatedDate, CreatedBy, IsActive, Answer, Comments, PanelistId, QuestionId)
        VALUES (COALESCE(CreatedDate, NOW()), CreatedBy, COALESCE(IsActive, 1), Answer, Comments, PanelistId, QuestionId);
        SET vId = LAST_INSERT_ID();
    ELSE
        UPDATE PanelistProfilingData d SET d.ModifiedDate = COALESCE(ModifiedDate, NOW()), d.ModifiedBy = ModifiedBy, d.IsActive = COALESCE(IsActive, d.IsActive),
            d.Answer = Answer, d.Comments = Comments, d.PanelistId = PanelistId, d.QuestionId = QuestionId
        WHERE d.ID = vId;
    END IF;
    SELECT d.* FROM PanelistProfilingData d WHERE d.ID = vId;
END //
DELIMITER ;
