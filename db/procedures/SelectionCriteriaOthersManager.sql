DELIMITER //
CREATE PROCEDURE SelectionCriteriaOthersGet(ID INT, SampleId INT, ProjectId INT, CriteriaType INT)
BEGIN
    SELECT o.* FROM SelectionCriteriaOthers o
    WHERE (ID IS NULL OR o.ID = ID) AND (SampleId IS NULL OR o.SampleId = SampleId)
      AND (ProjectId IS NULL OR o.ProjectId = ProjectId) AND (CriteriaType IS NULL OR o.CriteriaType = CriteriaType)
    ORDER BY o.ID;
END //

CREATE PROCEDURE SelectionCriteriaOthersSave(ID INT, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT, ModifiedBy INT,
    SampleId INT, ProjectId INT, CriteriaType INT, CombinedFinalExpression TEXT)
BEGIN
    DECLARE vId INT DEFAULT ID;
    IF vId IS NULL OR vId = 0 THEN
        INSERT INTO SelectionCriteriaOthers (CreatedDate, CreatedBy, IsActive, SampleId, ProjectId, CriteriaType, CombinedFinalExpression)
        VALUES (COALESCE(CreatedDate, NOW()), CreatedBy, 1, SampleId, ProjectId, CriteriaType, CombinedFinalExpression);
        SET vId = LAST_INSERT_ID();
    ELSE
        UPDATE SelectionCriteriaOthers o SET o.ModifiedDate = COALESCE(ModifiedDate, NOW()), o.ModifiedBy = ModifiedBy, o.SampleId = SampleId,
            o.ProjectId = ProjectId, o.CriteriaType = CriteriaType, o.CombinedFinalExpression = CombinedFinalExpression
        WHERE o.ID = vId;
    END IF;
    SELECT o.* FROM SelectionCriteriaOthers o WHERE o.ID = vId;
END //

-- Saves the criteria with the name of its quota monitor; returns the criteria's id.
CREATE PROCEDURE SelectionCriteriaOthersSaveWithQuotaMonitor(ID INT, SampleId INT, ProjectID INT, CriteriaType INT, CombinedFinalExpression TEXT,
    CreatedBy INT, CreatedDate DATETIME, ModifiedBy INT, ModifiedDate DATETIME, ProjectQuotaName VARCHAR(200))
BEGIN
    DECLARE vId INT DEFAULT ID;
    IF vId IS NULL OR vId = 0 THEN
        INSERT INTO SelectionCriteriaOthers (CreatedDate, CreatedBy, IsActive, SampleId, ProjectId, CriteriaType, CombinedFinalExpression, ProjectQuotaName)
        VALUES (COALESCE(CreatedDate, NOW()), CreatedBy, 1, SampleId, ProjectID, CriteriaType, CombinedFinalExpression, ProjectQuotaName);
        SET vId = LAST_INSERT_ID();
    ELSE
        UPDATE SelectionCriteriaOthers o SET o.ModifiedDate = COALESCE(ModifiedDate, NOW()), o.ModifiedBy = ModifiedBy, o.SampleId = SampleId,
            o.ProjectId = ProjectID, o.CriteriaType = CriteriaType, o.CombinedFinalExpression = CombinedFinalExpression, o.ProjectQuotaName = ProjectQuotaName
        WHERE o.ID = vId;
    END IF;
    SELECT vId;
END //
DELIMITER ;
