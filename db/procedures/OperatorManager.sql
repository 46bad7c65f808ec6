DELIMITER //
-- Operators by question type, or by the type of a question (and its category).
CREATE PROCEDURE OperatorGet(ID INT, QuestionTypeId INT, QuestionId INT, QuestionCategoryId INT)
BEGIN
    SELECT o.* FROM Operator o
    WHERE (ID IS NULL OR o.ID = ID) AND (QuestionTypeId IS NULL OR o.QuestionTypeID = QuestionTypeId)
      AND (QuestionId IS NULL OR EXISTS (SELECT 1 FROM Question q WHERE q.ID = QuestionId AND q.QuestionTypeId = o.QuestionTypeID
          AND (QuestionCategoryId IS NULL OR q.QuestionCategoryId = QuestionCategoryId)))
    ORDER BY o.ID;
END //
DELIMITER ;
