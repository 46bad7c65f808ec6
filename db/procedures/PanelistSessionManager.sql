DELIMITER //
CREATE PROCEDURE PanelistSessionGet(ID INT, PanelistId INT, PSessionId VARCHAR(100))
BEGIN
    SELECT s.* FROM PanelistSession s
    WHERE (ID IS NULL OR s.ID = ID) AND (PanelistId IS NULL OR s.PanelistId = PanelistId) AND (PSessionId IS NULL OR s.PSessionId = PSessionId)
    ORDER BY s.ID;
END //

-- The save gets no ID: the session is found by its PSessionId, else inserted.
CREATE PROCEDURE PanelistSessionSave(DeviceId VARCHAR(200), IP VARCHAR(50), PSessionId VARCHAR(100), PanelistId INT)
BEGIN
    IF EXISTS (SELECT 1 FROM PanelistSession s WHERE s.PSessionId = PSessionId) THEN
        UPDATE PanelistSession s SET s.DeviceId = DeviceId, s.IP = IP, s.PanelistId = COALESCE(NULLIF(PanelistId, 0), s.PanelistId), s.ModifiedDate = NOW()
        WHERE s.PSessionId = PSessionId;
    ELSE
        INSERT INTO PanelistSession (DeviceId, IP, PSessionId, PanelistId, SessionStart, CreatedDate, IsActive)
        VALUES (DeviceId, IP, PSessionId, COALESCE(PanelistId, 0), NOW(), NOW(), 1);
    END IF;
    SELECT s.* FROM PanelistSession s WHERE s.PSessionId = PSessionId ORDER BY s.ID DESC LIMIT 1;
END //

-- PanelistID: a comma-separated list of panelist ids.
CREATE PROCEDURE PanelistDeviceIDGet(PanelistID VARCHAR(4000))
BEGIN
    SELECT MAX(s.ID) AS ID, s.PanelistId, s.DeviceId FROM PanelistSession s
    WHERE FIND_IN_SET(s.PanelistId, REPLACE(PanelistID, ' ', '')) AND COALESCE(s.DeviceId, '') <> ''
    GROUP BY s.PanelistId, s.DeviceId ORDER BY MAX(s.ID);
END //
DELIMITER ;
