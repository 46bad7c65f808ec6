DELIMITER //
-- Elements of "other" criteria (by ID, SelectionCriteriaOthersID, or the criteria's SampleId,
-- ProjectId, CriteriaType), with AnswerText (the value after "A$") and QuestionText.
CREATE PROCEDURE SelectionCriteriaOthersExpressionElementsGet(ID INT, SelectionCriteriaOthersID INT, SampleId INT, ProjectId INT, CriteriaType INT)
BEGIN
    SELECT e.*, SUBSTRING_INDEX(e.SelectedCriteriaOthersExpression, 'A$', -1) AS AnswerText,
        COALESCE(CASE TRIM(c.CategoryName) WHEN 'Internal Fields' THEN f.FieldName WHEN 'Hybrid' THEN h.QuestionText ELSE q.QuestionText END, '') AS QuestionText
    FROM SelectionCriteriaOthersExpressionElements e LEFT JOIN SelectionCriteriaOthers sc ON sc.ID = e.SelectionCriteriaOthersID
    LEFT JOIN QuestionCategory c ON c.ID = e.Category LEFT JOIN Question q ON q.ID = e.QuestionId
    LEFT JOIN InternalFields f ON f.ID = e.QuestionId LEFT JOIN HybrideQuestion h ON h.ID = e.QuestionId
    WHERE (ID IS NULL OR e.ID = ID) AND (SelectionCriteriaOthersID IS NULL OR e.SelectionCriteriaOthersID = SelectionCriteriaOthersID)
      AND (SampleId IS NULL OR sc.SampleId = SampleId) AND (ProjectId IS NULL OR sc.ProjectId = ProjectId)
      AND (CriteriaType IS NULL OR sc.CriteriaType = CriteriaType)
    ORDER BY e.ID;
END //

-- Replaces the elements of each criteria named in the rows.
CREATE PROCEDURE SelectionCriteriaOthersExpressionElementsSave(SelectionCriteriaExpressionElementsTblSave LONGTEXT)
BEGIN
    DELETE e FROM SelectionCriteriaOthersExpressionElements e
    WHERE e.SelectionCriteriaOthersID IN (SELECT j.SelectionCriteriaID FROM JSON_TABLE(SelectionCriteriaExpressionElementsTblSave, '$[*]' COLUMNS(SelectionCriteriaID INT PATH '$.SelectionCriteriaID')) j);
    INSERT INTO SelectionCriteriaOthersExpressionElements (CreatedDate, IsActive, SelectionCriteriaOthersID, SelectedCriteriaOthersExpression, Category, AnswerChoiceId, QuestionId, OperatorText)
    SELECT NOW(), 1, j.SelectionCriteriaID, j.SelectedCriteriaExpression, j.Category, j.AnswerChoiceId, j.QuestionId, j.OperatorText
    FROM JSON_TABLE(SelectionCriteriaExpressionElementsTblSave, '$[*]' COLUMNS(SelectionCriteriaID INT PATH '$.SelectionCriteriaID',
        SelectedCriteriaExpression TEXT PATH '$.SelectedCriteriaExpression', Category INT PATH '$.Category', AnswerChoiceId INT PATH '$.AnswerChoiceId',
        QuestionId INT PATH '$.QuestionId', OperatorText VARCHAR(50) PATH '$.OperatorText')) j;
END //

-- Replaces the external-sample quota rules of each sample named in the rows.
CREATE PROCEDURE InsertSelectionCriteriaExternalSample(SelectionCriteriaExternalSample LONGTEXT)
BEGIN
    DELETE s FROM SelectionCriteriaExternalSample s
    WHERE s.SampleID IN (SELECT j.SampleID FROM JSON_TABLE(SelectionCriteriaExternalSample, '$[*]' COLUMNS(SampleID INT PATH '$.SampleID')) j);
    INSERT INTO SelectionCriteriaExternalSample (CreatedDate, IsActive, SampleID, AnswerChoiceText, AnswerChoiceId, QuestionId, OperatorText, QuotaPercentage)
    SELECT NOW(), 1, j.SampleID, j.AnswerChoiceText, j.AnswerChoiceId, j.QuestionId, j.OperatorText, j.QuotaPercentage
    FROM JSON_TABLE(SelectionCriteriaExternalSample, '$[*]' COLUMNS(SampleID INT PATH '$.SampleID', AnswerChoiceText TEXT PATH '$.AnswerChoiceText',
        AnswerChoiceId INT PATH '$.AnswerChoiceId', QuestionId INT PATH '$.QuestionId', OperatorText VARCHAR(50) PATH '$.OperatorText',
        QuotaPercentage DECIMAL(18,2) PATH '$.QuotaPercentage')) j;
END //
DELIMITER ;
