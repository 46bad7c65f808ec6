DELIMITER //
-- Operators of a question type; by QuestionId, those of the question's type.
CREATE PROCEDURE OperatorGet(ID INT, QuestionId INT, QuestionTypeId INT, QuestionCategoryId INT)
BEGIN
    SELECT o.* FROM Operator o
    WHERE (ID IS NULL OR o.ID = ID) AND (QuestionTypeId IS NULL OR o.QuestionTypeID = QuestionTypeId)
      AND (QuestionId IS NULL OR o.QuestionTypeID = (SELECT q.QuestionTypeId FROM Question q WHERE q.ID = QuestionId))
    ORDER BY o.ID;
END //
DELIMITER ;
