DELIMITER //
CREATE PROCEDURE PSCatalogGet(IN ID INT, IN ItemName VARCHAR(200))
BEGIN
    SELECT c.* FROM PSCatalog c
    WHERE (ID IS NULL OR c.ID = ID) AND (ItemName IS NULL OR c.ItemName = ItemName)
    ORDER BY c.ID;
END //
CREATE PROCEDURE PSCatalogSave(IN ID INT, IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT,
    IN ModifiedBy INT, IN IsActive BOOLEAN, IN ItemName VARCHAR(200))
BEGIN
    DECLARE v_id INT DEFAULT ID;
    IF IFNULL(v_id, 0) = 0 THEN
        INSERT INTO PSCatalog (CreatedDate, CreatedBy, IsActive, ItemName)
        VALUES (IFNULL(CreatedDate, NOW()), CreatedBy, IFNULL(IsActive, 1), ItemName);
        SET v_id = LAST_INSERT_ID();
    ELSE
        UPDATE PSCatalog c SET c.ItemName = ItemName, c.IsActive = IFNULL(IsActive, c.IsActive),
            c.ModifiedBy = ModifiedBy, c.ModifiedDate = IFNULL(ModifiedDate, NOW())
        WHERE c.ID = v_id;
    END IF;
    SELECT c.* FROM PSCatalog c WHERE c.ID = v_id;
END //
CREATE PROCEDURE PSCatalogDelete(IN ID INT)
BEGIN
    DELETE c FROM PSCatalog c WHERE c.ID = ID;
END //
DELIMITER ;
