DELIMITER //
CREATE PROCEDURE Emails_SYMELORSave(IN ID INT, IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN)
BEGIN
    DECLARE vId INT DEFAULT NULLIF(ID, 0);
    IF vId IS NULL THEN
        INSERT INTO Emails_SYMELOR (CreatedDate, CreatedBy, IsActive) VALUES (COALESCE(CreatedDate, NOW()), CreatedBy, IsActive);
        SET vId = LAST_INSERT_ID();
    ELSE
        UPDATE Emails_SYMELOR e SET e.ModifiedDate = COALESCE(ModifiedDate, NOW()), e.ModifiedBy = ModifiedBy, e.IsActive = IsActive WHERE e.ID = vId;
    END IF;
    SELECT e.* FROM Emails_SYMELOR e WHERE e.ID = vId;
END //
DELIMITER ;
