DELIMITER //
CREATE PROCEDURE GetQuestionType(IN ID INT)
BEGIN
    SELECT t.* FROM QuestionType t WHERE ID IS NULL OR t.ID = ID ORDER BY t.ID;
END //
CREATE PROCEDURE SaveQuestionType(IN ID INT, IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN, IN Name VARCHAR(100))
BEGIN
    DECLARE savedId INT DEFAULT ID;
    IF ID IS NULL OR ID = 0 THEN
        INSERT INTO QuestionType (CreatedDate, ModifiedDate, CreatedBy, ModifiedBy, IsActive, Name)
        VALUES (COALESCE(CreatedDate, NOW()), ModifiedDate, CreatedBy, ModifiedBy, IsActive, Name);
        SET savedId = LAST_INSERT_ID();
    ELSE
        UPDATE QuestionType t SET t.ModifiedDate = COALESCE(ModifiedDate, NOW()), t.ModifiedBy = ModifiedBy, t.IsActive = IsActive, t.Name = Name WHERE t.ID = ID;
    END IF;
    SELECT t.* FROM QuestionType t WHERE t.ID = savedId;
END //
DELIMITER ;
