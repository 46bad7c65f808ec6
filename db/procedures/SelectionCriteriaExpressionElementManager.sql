DELIMITER //
-- Elements of a criteria (by ID, SelectionCriteriaId or the criteria's SampleId), with AnswerText
-- (the value after "A$") and QuestionText as for the hybrid elements.
CREATE PROCEDURE SelectionCriteriaExpressionElementGet(ID INT, SelectionCriteriaId INT, SampleId INT)
BEGIN
    SELECT e.*, SUBSTRING_INDEX(e.SelectedCriteriaExpression, 'A$', -1) AS AnswerText,
        COALESCE(CASE TRIM(c.CategoryName) WHEN 'Internal Fields' THEN f.FieldName WHEN 'Hybrid' THEN h.QuestionText ELSE q.QuestionText END, '') AS QuestionText
    FROM SelectionCriteriaExpressionElement e LEFT JOIN SelectionCriteria sc ON sc.ID = e.SelectionCriteriaId
    LEFT JOIN QuestionCategory c ON c.ID = e.Category LEFT JOIN Question q ON q.ID = e.QuestionId
    LEFT JOIN InternalFields f ON f.ID = e.QuestionId LEFT JOIN HybrideQuestion h ON h.ID = e.QuestionId
    WHERE (ID IS NULL OR e.ID = ID) AND (SelectionCriteriaId IS NULL OR e.SelectionCriteriaId = SelectionCriteriaId)
      AND (SampleId IS NULL OR sc.SampleId = SampleId)
    ORDER BY e.ID;
END //

-- Replaces the elements of each criteria named in the rows.
CREATE PROCEDURE SelectionCriteriaExpressionElementsSave(SelectionCriteriaExpressionElementsTblSave LONGTEXT)
BEGIN
    DELETE e FROM SelectionCriteriaExpressionElement e
    WHERE e.SelectionCriteriaId IN (SELECT j.SelectionCriteriaId FROM JSON_TABLE(SelectionCriteriaExpressionElementsTblSave, '$[*]' COLUMNS(SelectionCriteriaId INT PATH '$.SelectionCriteriaId')) j);
    INSERT INTO SelectionCriteriaExpressionElement (CreatedDate, IsActive, SelectionCriteriaId, SelectedCriteriaExpression, Category, AnswerChoiceId, QuestionId, OperatorText)
    SELECT NOW(), 1, j.SelectionCriteriaId, j.SelectedCriteriaExpression, j.Category, j.AnswerChoiceId, j.QuestionId, j.OperatorText
    FROM JSON_TABLE(SelectionCriteriaExpressionElementsTblSave, '$[*]' COLUMNS(SelectionCriteriaId INT PATH '$.SelectionCriteriaId',
        SelectedCriteriaExpression TEXT PATH '$.SelectedCriteriaExpression', Category INT PATH '$.Category', AnswerChoiceId INT PATH '$.AnswerChoiceId',
        QuestionId INT PATH '$.QuestionId', OperatorText VARCHAR(50) PATH '$.OperatorText')) j;
END //

-- Routing in SQL: "<sample>_<panelist>" for the entry's panelist, with the first live sample (as
-- GetliveProjectsandSamples lists them) whose routing panelists (SavePanelistIdsForRouting) include the panelist,
-- else sample 0.
CREATE PROCEDURE GetRoutingSampleIdforPanelist(UniqueID VARCHAR(100))
BEGIN
    DECLARE vPanelist INT DEFAULT (SELECT ps.PanelistId FROM PanelistSurvey ps WHERE ps.UniqueId = UniqueID ORDER BY ps.ID LIMIT 1);
    SELECT CONCAT(COALESCE((SELECT s.ID FROM ProjectSample s JOIN Project p ON p.ID = s.ProjectId
        WHERE p.IsActive = 1 AND s.IsActive = 1
          AND NOT EXISTS (SELECT 1 FROM PanelistSurvey o WHERE o.SampleId = s.ID AND o.PanelistId = vPanelist)
          AND EXISTS (SELECT 1 FROM RoutingPanelist r WHERE r.SampleId = s.ID AND r.PanelistId = vPanelist)
        ORDER BY s.ID LIMIT 1), 0), '_', COALESCE(vPanelist, 0)) AS SampleIdforRouteUrl;
END //
DELIMITER ;
