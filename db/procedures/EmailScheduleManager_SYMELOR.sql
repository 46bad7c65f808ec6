DELIMITER //
CREATE PROCEDURE EmailSchedule_SYMELORSave(IN ID INT, IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN,
    IN EmailRowId INT, IN EmailPerBatch SMALLINT, IN FrequencyInMinutes DECIMAL(18,2), IN SendOnMonday BOOLEAN, IN SendOnTuesday BOOLEAN,
    IN SendOnWednesday BOOLEAN, IN SendOnThursday BOOLEAN, IN SendOnFriday BOOLEAN, IN SendOnSaturday BOOLEAN, IN SendOnSunday BOOLEAN,
    IN TimeFrame VARCHAR(50), IN FromTime DATETIME, IN ToTime DATETIME, IN BatchStartTime DATETIME, IN ReminderDate DATETIME, IN ReminderCount INT,
    IN IsEmailScheduled BOOLEAN, IN SamplePageType VARCHAR(50), IN CombinedFinalExpression TEXT, IN ProjectID INT)
BEGIN
    IF IFNULL(ID, 0) = 0 THEN
        INSERT INTO EmailSchedule_SYMELOR (CreatedDate, CreatedBy, IsActive) VALUES (CreatedDate, CreatedBy, IFNULL(IsActive, 1));
        SET ID = LAST_INSERT_ID();
    END IF;
    UPDATE EmailSchedule_SYMELOR s SET s.ModifiedDate = ModifiedDate, s.ModifiedBy = ModifiedBy, s.EmailRowId = EmailRowId, s.EmailPerBatch = EmailPerBatch,
        s.FrequencyInMinutes = FrequencyInMinutes, s.SendOnMonday = SendOnMonday, s.SendOnTuesday = SendOnTuesday, s.SendOnWednesday = SendOnWednesday,
        s.SendOnThursday = SendOnThursday, s.SendOnFriday = SendOnFriday, s.SendOnSaturday = SendOnSaturday, s.SendOnSunday = SendOnSunday,
        s.TimeFrame = TimeFrame, s.FromTime = FromTime, s.ToTime = ToTime, s.BatchStartTime = BatchStartTime, s.ReminderDate = ReminderDate,
        s.ReminderCount = ReminderCount, s.IsEmailScheduled = IFNULL(IsEmailScheduled, 0), s.SamplePageType = SamplePageType,
        s.CombinedFinalExpression = CombinedFinalExpression, s.ProjectID = ProjectID
    WHERE s.ID = ID;
    SELECT s.* FROM EmailSchedule_SYMELOR s WHERE s.ID = ID;
END //
DELIMITER ;
