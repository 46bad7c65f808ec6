DELIMITER //
-- "My profile" answers: each question in the table replaces the panelist's earlier answers to it.
CREATE PROCEDURE PanelistMyProfilingDataSave(PanelistId INT, PanelistProfilingData LONGTEXT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tMyProfile;
    CREATE TEMPORARY TABLE tMyProfile AS
    SELECT j.PanelistId, j.QuestionId, j.Answer, j.CreatedBy, j.CreatedDate
    FROM JSON_TABLE(PanelistProfilingData, '$[*]' COLUMNS(PanelistId INT PATH '$.PanelistId', QuestionId SMALLINT PATH '$.QuestionId',
        Answer TEXT PATH '$.Answer', CreatedBy INT PATH '$.CreatedBy', CreatedDate DATETIME PATH '$.CreatedDate')) j;
    DELETE d FROM PanelistProfilingData d JOIN (SELECT DISTINCT t.PanelistId, t.QuestionId FROM tMyProfile t) t
        ON d.PanelistId = t.PanelistId AND d.QuestionId = t.QuestionId;
    INSERT INTO PanelistProfilingData (CreatedDate, CreatedBy, IsActive, PanelistId, QuestionId, Answer)
    SELECT COALESCE(t.CreatedDate, NOW()), t.CreatedBy, 1, t.PanelistId, t.QuestionId, t.Answer FROM tMyProfile t;
    DROP TEMPORARY TABLE tMyProfile;
END //
DELIMITER ;
