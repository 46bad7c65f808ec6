DELIMITER //
CREATE PROCEDURE API_GetProjectIdByUniqueId(UniqueId VARCHAR(100))
BEGIN
    SELECT ps.ProjectId FROM PanelistSurvey ps WHERE ps.UniqueId = UniqueId ORDER BY ps.ID LIMIT 1;
END //
DELIMITER ;
