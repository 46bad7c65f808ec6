DELIMITER //
-- PanelistID: a comma-separated list of panelist ids.
CREATE PROCEDURE PanelistNotificationIDGet(PanelistID VARCHAR(4000))
BEGIN
    SELECT d.ID, d.PanelistId, COALESCE(d.AppDeviceTypeID, 0) AS AppDeviceTypeID, d.AppDeviceID FROM PanelistTPSAppDeviceIds d
    WHERE FIND_IN_SET(d.PanelistId, REPLACE(PanelistID, ' ', '')) AND COALESCE(d.IsActive, 1) ORDER BY d.ID;
END //
DELIMITER ;
