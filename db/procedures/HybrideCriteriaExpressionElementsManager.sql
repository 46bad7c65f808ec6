DELIMITER //
-- The elements of a hybrid question: the callers pass the hybrid question's id as ID.
-- AnswerText is the value after "A$" in the stored expression; QuestionText names the question,
-- internal field or hybrid question of the element's category.
CREATE PROCEDURE HybrideCriteriaExpressionElementsGet(ID INT)
BEGIN
    SELECT e.*, SUBSTRING_INDEX(e.SelectedCriteriaExpression, 'A$', -1) AS AnswerText,
        COALESCE(CASE TRIM(c.CategoryName) WHEN 'Internal Fields' THEN f.FieldName WHEN 'Hybrid' THEN h.QuestionText ELSE q.QuestionText END, '') AS QuestionText
    FROM HybrideCriteriaExpressionElements e
    LEFT JOIN QuestionCategory c ON c.ID = e.Category LEFT JOIN Question q ON q.ID = e.QuestionId
    LEFT JOIN InternalFields f ON f.ID = e.QuestionId LEFT JOIN HybrideQuestion h ON h.ID = e.QuestionId
    WHERE ID IS NULL OR e.HybrideQuestionId = ID ORDER BY e.ID;
END //

-- Replaces the elements of each hybrid question named in the rows.
CREATE PROCEDURE HybrideCriteriaExpressionElementsSave(SelectionCriteriaExpressionElementsTblSave LONGTEXT)
BEGIN
    DELETE e FROM HybrideCriteriaExpressionElements e
    WHERE e.HybrideQuestionId IN (SELECT j.SelectionCriteriaId FROM JSON_TABLE(SelectionCriteriaExpressionElementsTblSave, '$[*]' COLUMNS(SelectionCriteriaId INT PATH '$.SelectionCriteriaId')) j);
    INSERT INTO HybrideCriteriaExpressionElements (CreatedDate, IsActive, HybrideQuestionId, SelectedCriteriaExpression, Category, AnswerChoiceId, QuestionId, OperatorText)
    SELECT NOW(), 1, j.SelectionCriteriaId, j.SelectedCriteriaExpression, j.Category, j.AnswerChoiceId, j.QuestionId, j.OperatorText
    FROM JSON_TABLE(SelectionCriteriaExpressionElementsTblSave, '$[*]' COLUMNS(SelectionCriteriaId INT PATH '$.SelectionCriteriaId',
        SelectedCriteriaExpression TEXT PATH '$.SelectedCriteriaExpression', Category INT PATH '$.Category', AnswerChoiceId INT PATH '$.AnswerChoiceId',
        QuestionId INT PATH '$.QuestionId', OperatorText VARCHAR(50) PATH '$.OperatorText')) j;
END //
DELIMITER ;
