DELIMITER //
CREATE PROCEDURE sp_GetRollesanResponsibility()
BEGIN
    SELECT r.ID, r.RolesAndResponsibilities, r.IsBArole FROM RolesandResponsibilities r
    WHERE IFNULL(r.IsActive, 1) = 1 ORDER BY r.ID;
END //
DELIMITER ;
