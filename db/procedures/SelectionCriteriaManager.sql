DELIMITER //
-- The Get that SelectionCriteriaManager derives (AppendGetSetAfterProcName): the quota draws read a sample's CombinedFinalExpression.
CREATE PROCEDURE SelectionCriteriaGet(ID INT, SampleId INT, ProjectID INT)
BEGIN
    SELECT sc.* FROM SelectionCriteria sc
    WHERE (ID IS NULL OR sc.ID = ID) AND (SampleId IS NULL OR sc.SampleId = SampleId) AND (ProjectID IS NULL OR sc.ProjectID = ProjectID)
    ORDER BY sc.ID;
END //
DELIMITER ;
