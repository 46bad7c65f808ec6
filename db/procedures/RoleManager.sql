DELIMITER //
CREATE PROCEDURE RoleGet(IN ID INT, IN IsActive BOOLEAN)
BEGIN
    SELECT r.* FROM Role r
    WHERE (ID IS NULL OR r.ID = ID) AND (IsActive IS NULL OR r.IsActive = IsActive)
    ORDER BY r.ID;
END //
CREATE PROCEDURE RoleSave(IN ID INT, IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN)
BEGIN
    DECLARE newId INT DEFAULT ID;
    IF IFNULL(ID, 0) = 0 THEN
        INSERT INTO Role (CreatedDate, CreatedBy, IsActive) VALUES (IFNULL(CreatedDate, NOW()), CreatedBy, IFNULL(IsActive, 1));
        SET newId = LAST_INSERT_ID();
    ELSE
        UPDATE Role r SET r.ModifiedDate = IFNULL(ModifiedDate, NOW()), r.ModifiedBy = ModifiedBy, r.IsActive = IFNULL(IsActive, r.IsActive) WHERE r.ID = ID;
    END IF;
    SELECT r.* FROM Role r WHERE r.ID = newId;
END //
-- The role's module links: ID is the role's ID (the link procedures are named after Module).
CREATE PROCEDURE ModuleGet(IN ID INT)
BEGIN
    SELECT m.* FROM Module m JOIN RoleModule rm ON rm.ModuleId = m.ID WHERE rm.RoleId = ID ORDER BY m.ID;
END //
CREATE PROCEDURE DeleteModule(IN ID INT)
BEGIN
    DELETE rm FROM RoleModule rm WHERE rm.RoleId = ID;
END //
CREATE PROCEDURE ModuleSave(IN ModuleId INT, IN ID INT)
BEGIN
    INSERT INTO RoleModule (RoleId, ModuleId, CreatedDate) VALUES (ID, ModuleId, NOW());
END //
CREATE PROCEDURE RoleDelete(IN ID INT)
BEGIN
    DELETE rm FROM RoleModule rm WHERE rm.RoleId = ID;
    DELETE r FROM Role r WHERE r.ID = ID;
END //
CREATE PROCEDURE UserGroupsGet()
BEGIN
    SELECT g.ID, g.GroupName FROM UserGroups g WHERE IFNULL(g.IsActive, 1) = 1 ORDER BY g.GroupName;
END //
CREATE PROCEDURE UserGroupsGetRFP()
BEGIN
    SELECT g.ID, g.GroupName FROM UserGroups g WHERE IFNULL(g.IsActive, 1) = 1 AND g.IsRfp = 1 ORDER BY g.GroupName;
END //
CREATE PROCEDURE GetGroupNameOnly()
BEGIN
    SELECT g.GroupName FROM UserGroups g WHERE IFNULL(g.IsActive, 1) = 1 ORDER BY g.GroupName;
END //
DELIMITER ;
