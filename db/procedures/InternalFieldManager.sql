DELIMITER //
-- Internal fields: panelist columns (FieldName) usable as criteria.
CREATE PROCEDURE InternalFieldsGet(ID INT, QuestionTypeId INT)
BEGIN
    SELECT f.* FROM InternalFields f
    WHERE (ID IS NULL OR f.ID = ID) AND (QuestionTypeId IS NULL OR f.QuestionTypeId = QuestionTypeId)
    ORDER BY f.ID;
END //
DELIMITER ;
