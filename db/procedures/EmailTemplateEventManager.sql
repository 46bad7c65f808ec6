DELIMITER //
CREATE PROCEDURE EmailTemplateEventGet(IN ID INT, IN EventName VARCHAR(200), IN TemplateId INT)
BEGIN
    SELECT ev.ID, ev.EventName, IFNULL(ev.TemplateId, 0) AS TemplateId, ev.CreatedDate, ev.ModifiedDate, ev.CreatedBy, ev.ModifiedBy, ev.IsActive FROM EmailTemplateEvent ev
    WHERE (ID IS NULL OR ev.ID = ID) AND (EventName IS NULL OR ev.EventName = EventName) AND (TemplateId IS NULL OR ev.TemplateId = TemplateId)
    ORDER BY ev.ID;
END //
DELIMITER ;
