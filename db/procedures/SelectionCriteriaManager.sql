DELIMITER //
-- Columns the caller never set read as 0 (ProjectID is never saved here).
CREATE PROCEDURE SelectionCriteriaGet(ID INT, SampleId INT, SendOutPEId INT, ProjectID INT)
BEGIN
    SELECT sc.ID, sc.CreatedDate, sc.ModifiedDate, sc.CreatedBy, sc.ModifiedBy, sc.IsActive, COALESCE(sc.SampleId, 0) AS SampleId,
        COALESCE(sc.SendOutPEId, 0) AS SendOutPEId, COALESCE(sc.ProjectID, 0) AS ProjectID, sc.CombinedFinalExpression
    FROM SelectionCriteria sc
    WHERE (ID IS NULL OR sc.ID = ID) AND (SampleId IS NULL OR sc.SampleId = SampleId)
      AND (SendOutPEId IS NULL OR sc.SendOutPEId = SendOutPEId) AND (ProjectID IS NULL OR sc.ProjectID = ProjectID)
    ORDER BY sc.ID;
END //

-- The name the inherited Get() forms without AppendGetSetAfterProcName.
CREATE PROCEDURE GetSelectionCriteria(ID INT, SampleId INT, SendOutPEId INT, ProjectID INT)
BEGIN
    CALL SelectionCriteriaGet(ID, SampleId, SendOutPEId, ProjectID);
END //

CREATE PROCEDURE SelectionCriteriaSave(ID INT, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT, ModifiedBy INT,
    SampleId INT, SendOutPEId INT, CombinedFinalExpression TEXT)
BEGIN
    DECLARE vId INT DEFAULT ID;
    IF vId IS NULL OR vId = 0 THEN
        INSERT INTO SelectionCriteria (CreatedDate, CreatedBy, IsActive, SampleId, SendOutPEId, CombinedFinalExpression)
        VALUES (COALESCE(CreatedDate, NOW()), CreatedBy, 1, SampleId, SendOutPEId, CombinedFinalExpression);
        SET vId = LAST_INSERT_ID();
    ELSE
        UPDATE SelectionCriteria sc SET sc.ModifiedDate = COALESCE(ModifiedDate, NOW()), sc.ModifiedBy = ModifiedBy, sc.SampleId = SampleId,
            sc.SendOutPEId = SendOutPEId, sc.CombinedFinalExpression = CombinedFinalExpression
        WHERE sc.ID = vId;
    END IF;
    CALL SelectionCriteriaGet(vId, NULL, NULL, NULL);
END //
DELIMITER ;
