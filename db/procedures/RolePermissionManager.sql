DELIMITER //
CREATE PROCEDURE RolePermissionGet(IN ID INT, IN IsActive BOOLEAN)
BEGIN
    SELECT p.* FROM RolePermission p
    WHERE (ID IS NULL OR p.ID = ID) AND (IsActive IS NULL OR p.IsActive = IsActive)
    ORDER BY p.ID;
END //
CREATE PROCEDURE RolePermissionSave(IN ID INT, IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN)
BEGIN
    DECLARE newId INT DEFAULT ID;
    IF IFNULL(ID, 0) = 0 THEN
        INSERT INTO RolePermission (CreatedDate, CreatedBy, IsActive) VALUES (IFNULL(CreatedDate, NOW()), CreatedBy, IFNULL(IsActive, 1));
        SET newId = LAST_INSERT_ID();
    ELSE
        UPDATE RolePermission p SET p.ModifiedDate = IFNULL(ModifiedDate, NOW()), p.ModifiedBy = ModifiedBy, p.IsActive = IFNULL(IsActive, p.IsActive) WHERE p.ID = ID;
    END IF;
    SELECT p.* FROM RolePermission p WHERE p.ID = newId;
END //
DELIMITER ;
