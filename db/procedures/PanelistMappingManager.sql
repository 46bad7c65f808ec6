DELIMITER //
CREATE PROCEDURE PanelistMappingGet(ID INT)
BEGIN
    SELECT m.* FROM PanelistMapping m WHERE (ID IS NULL OR m.ID = ID) ORDER BY m.ID;
END //

CREATE PROCEDURE PanelistMappingSave(ID INT, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT, ModifiedBy INT, IsActive BOOLEAN)
BEGIN
    DECLARE vId INT DEFAULT ID;
    IF vId IS NULL OR vId = 0 THEN
        INSERT INTO PanelistMapping (CreatedDate, CreatedBy, IsActive) VALUES (COALESCE(CreatedDate, NOW()), CreatedBy, COALESCE(IsActive, 1));
        SET vId = LAST_INSERT_ID();
    ELSE
        UPDATE PanelistMapping m SET m.ModifiedDate = COALESCE(ModifiedDate, NOW()), m.ModifiedBy = ModifiedBy, m.IsActive = COALESCE(IsActive, m.IsActive)
        WHERE m.ID = vId;
    END IF;
    SELECT m.* FROM PanelistMapping m WHERE m.ID = vId;
END //
DELIMITER ;
