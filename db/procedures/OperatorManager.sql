DELIMITER //
-- The Get that OperatorManager derives: the question's type, which BindExpressionTableforQuota reads.
CREATE PROCEDURE OperatorGet(QuestionId INT)
BEGIN
    SELECT q.ID, q.QuestionTypeId AS QuestionTypeID FROM Question q WHERE q.ID = QuestionId;
END //
DELIMITER ;
