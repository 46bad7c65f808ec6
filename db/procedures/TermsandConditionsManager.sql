DELIMITER //
CREATE PROCEDURE spgettermsandconditions()
BEGIN
    SELECT t.* FROM TermsandConditions t ORDER BY t.ID;
END //
DELIMITER ;
