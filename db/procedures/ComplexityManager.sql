DELIMITER //
CREATE PROCEDURE spbindComplexityDropdown()
BEGIN
    SELECT c.ID, c.ID AS ComplexityID, c.ComplexityName FROM Complexity c ORDER BY c.ID;
END //
DELIMITER ;
