DELIMITER //
CREATE PROCEDURE spBindNichedropdownlist()
BEGIN
    SELECT a.ID, a.ID AS AudienceID, a.AudienceName, a.GroupID FROM Audience a ORDER BY a.AudienceName;
END //
CREATE PROCEDURE GetAudience(IN aud1 INT)
BEGIN
    SELECT a.ID, a.ID AS AudienceID, a.AudienceName, a.GroupID FROM Audience a
    WHERE aud1 IS NULL OR a.ID = aud1 ORDER BY a.AudienceName;
END //
DELIMITER ;
