DELIMITER //
CREATE PROCEDURE GetPSStaticContent(IN ID INT)
BEGIN
    SELECT c.* FROM PSStaticContent c WHERE ID IS NULL OR c.ID = ID ORDER BY c.ID;
END //
CREATE PROCEDURE SavePSStaticContent(IN ID INT, IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN)
BEGIN
    DECLARE savedId INT DEFAULT ID;
    IF ID IS NULL OR ID = 0 THEN
        INSERT INTO PSStaticContent (CreatedDate, ModifiedDate, CreatedBy, ModifiedBy, IsActive)
        VALUES (COALESCE(CreatedDate, NOW()), ModifiedDate, CreatedBy, ModifiedBy, IsActive);
        SET savedId = LAST_INSERT_ID();
    ELSE
        UPDATE PSStaticContent c SET c.ModifiedDate = COALESCE(ModifiedDate, NOW()), c.ModifiedBy = ModifiedBy, c.IsActive = IsActive WHERE c.ID = ID;
    END IF;
    SELECT c.* FROM PSStaticContent c WHERE c.ID = savedId;
END //
DELIMITER ;
