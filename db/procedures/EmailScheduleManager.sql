-- Procedures of EmailScheduleManager. An e-mail row (Emails) has its sender type in
-- EmailType; EmailSchedule rows (EmailRowId -> Emails.ID) say when its batches go out; its
-- recipients with their mail-merge data are EmailRecipient rows.
DELIMITER //
-- @BatchStartTime comes as DateTime.ToString() text (or a DateTime); no value means now.
CREATE FUNCTION EmailScheduleBatchTime(t VARCHAR(50)) RETURNS DATETIME
BEGIN
    IF t IS NULL THEN RETURN NOW(); END IF;
    IF t REGEXP '^[0-9]{4}-' THEN RETURN CAST(t AS DATETIME); END IF;
    IF t REGEXP '[AP]M$' THEN RETURN STR_TO_DATE(t, '%c/%e/%Y %r'); END IF;
    RETURN STR_TO_DATE(t, '%m/%d/%Y %H:%i:%s');
END //
-- The batch fetches: due schedules (or the rows of one sample / communique) of one sender type,
-- then the senders those rows name.
CREATE PROCEDURE EmailScheduleDataSelect(IN BatchTime DATETIME, IN SenderType INT, IN MinBatch INT, IN OnlyScheduled BOOLEAN,
    IN FromSymelor BOOLEAN, IN ForSample INT, IN ForCommunique INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS EmailScheduleDataRows;
    CREATE TEMPORARY TABLE EmailScheduleDataRows AS
    SELECT s.ID AS SchedulerId, e.ID, e.Subject, e.Sender AS SenderEmail, e.Content, e.SampleId, e.CampaignId, e.TemplateId, e.Name,
        e.TextContent, e.SendOutPEId, e.EmailCommuniqueID, e.EmailType, e.SampleReminderID, e.SendOutReminderID, e.ProjectID AS ProjectId
    FROM Emails e
    LEFT JOIN (SELECT x.ID, x.EmailRowId, x.EmailPerBatch, x.BatchStartTime, x.IsEmailScheduled, x.IsSent FROM EmailSchedule x WHERE NOT FromSymelor
        UNION ALL SELECT y.ID, y.EmailRowId, y.EmailPerBatch, y.BatchStartTime, y.IsEmailScheduled, y.IsSent FROM EmailSchedule_SYMELOR y WHERE FromSymelor) s
        ON s.EmailRowId = e.ID AND IFNULL(s.IsSent, 0) = 0
    WHERE (SenderType IS NULL OR e.EmailType = SenderType) AND CASE
        WHEN ForSample IS NOT NULL THEN e.SampleId = ForSample
        WHEN ForCommunique IS NOT NULL THEN e.EmailCommuniqueID = ForCommunique
        ELSE s.ID IS NOT NULL AND s.BatchStartTime <= BatchTime AND IFNULL(s.EmailPerBatch, 0) > MinBatch
            AND (NOT OnlyScheduled OR s.IsEmailScheduled = 1) END;
    SELECT r.* FROM EmailScheduleDataRows r ORDER BY r.SchedulerId, r.ID;
    SELECT es.* FROM EmailSender es WHERE es.SenderEmail IN (SELECT r.SenderEmail FROM EmailScheduleDataRows r) ORDER BY es.ID;
    DROP TEMPORARY TABLE EmailScheduleDataRows;
END //
CREATE PROCEDURE EmailScheduleDataGet(IN BatchStartTime VARCHAR(50), IN SenderType INT)
BEGIN
    CALL EmailScheduleDataSelect(EmailScheduleBatchTime(BatchStartTime), SenderType, -1, 0, 0, NULL, NULL);
END //
-- Without @SenderType (EmailScheduleForPEGet_SYMELOR) it returns the due PE schedules, as EmailSchedulePEGet does.
CREATE PROCEDURE EmailScheduleDataGet_SYMELOR(IN BatchStartTime VARCHAR(50), IN SenderType INT)
BEGIN
    IF SenderType IS NULL THEN
        SELECT s.* FROM EmailSchedule_SYMELOR s JOIN Emails e ON e.ID = s.EmailRowId
        WHERE e.SendOutPEId IS NOT NULL AND s.BatchStartTime <= EmailScheduleBatchTime(BatchStartTime) AND IFNULL(s.IsSent, 0) = 0 ORDER BY s.ID;
    ELSE
        CALL EmailScheduleDataSelect(EmailScheduleBatchTime(BatchStartTime), SenderType, -1, 0, 1, NULL, NULL);
    END IF;
END //
CREATE PROCEDURE EmailScheduleDataGetabove1000(IN BatchStartTime VARCHAR(50), IN SenderType INT)
BEGIN
    CALL EmailScheduleDataSelect(EmailScheduleBatchTime(BatchStartTime), SenderType, 1000, 0, 0, NULL, NULL);
END //
CREATE PROCEDURE EmailScheduleDataGetabove2000(IN BatchStartTime VARCHAR(50), IN SenderType INT)
BEGIN
    CALL EmailScheduleDataSelect(EmailScheduleBatchTime(BatchStartTime), SenderType, 2000, 0, 0, NULL, NULL);
END //
CREATE PROCEDURE EmailScheduleDataGetabove3000(IN BatchStartTime VARCHAR(50), IN SenderType INT)
BEGIN
    CALL EmailScheduleDataSelect(EmailScheduleBatchTime(BatchStartTime), SenderType, 3000, 0, 0, NULL, NULL);
END //
CREATE PROCEDURE EmailScheduleDataGetabove3001(IN BatchStartTime VARCHAR(50), IN SenderType INT)
BEGIN
    CALL EmailScheduleDataSelect(EmailScheduleBatchTime(BatchStartTime), SenderType, 3001, 0, 0, NULL, NULL);
END //
CREATE PROCEDURE EmailScheduleDataGetabove5000(IN BatchStartTime VARCHAR(50), IN SenderType INT)
BEGIN
    CALL EmailScheduleDataSelect(EmailScheduleBatchTime(BatchStartTime), SenderType, 5000, 0, 0, NULL, NULL);
END //
CREATE PROCEDURE EmailScheduleScheduledDataGet(IN BatchStartTime VARCHAR(50), IN SenderType INT)
BEGIN
    CALL EmailScheduleDataSelect(EmailScheduleBatchTime(BatchStartTime), SenderType, -1, 1, 0, NULL, NULL);
END //
CREATE PROCEDURE EmailScheduleScheduledDataGetabove3000(IN BatchStartTime VARCHAR(50), IN SenderType INT)
BEGIN
    CALL EmailScheduleDataSelect(EmailScheduleBatchTime(BatchStartTime), SenderType, 3000, 1, 0, NULL, NULL);
END //
CREATE PROCEDURE EmailScheduleDataGetOBRELIN(IN BatchStartTime VARCHAR(50), IN SenderType INT)
BEGIN
    CALL EmailScheduleDataSelect(EmailScheduleBatchTime(BatchStartTime), SenderType, -1, 0, 0, NULL, NULL);
END //
CREATE PROCEDURE EmailScheduleDataGetOBRELIN_australia(IN BatchStartTime VARCHAR(50), IN SenderType INT)
BEGIN
    CALL EmailScheduleDataSelect(EmailScheduleBatchTime(BatchStartTime), SenderType, -1, 0, 0, NULL, NULL);
END //
CREATE PROCEDURE EmailScheduleDataGetOBRELIN_indonesia(IN BatchStartTime VARCHAR(50), IN SenderType INT)
BEGIN
    CALL EmailScheduleDataSelect(EmailScheduleBatchTime(BatchStartTime), SenderType, -1, 0, 0, NULL, NULL);
END //
CREATE PROCEDURE EmailScheduleDataGetOBRELIN_Remaining(IN BatchStartTime VARCHAR(50), IN SenderType INT)
BEGIN
    CALL EmailScheduleDataSelect(EmailScheduleBatchTime(BatchStartTime), SenderType, -1, 0, 0, NULL, NULL);
END //
CREATE PROCEDURE EmailScheduleDataGetCint(IN BatchStartTime VARCHAR(50), IN SenderType INT)
BEGIN
    CALL EmailScheduleDataSelect(EmailScheduleBatchTime(BatchStartTime), SenderType, -1, 0, 0, NULL, NULL);
END //
CREATE PROCEDURE EmailScheduleDataGetFulcrum(IN BatchStartTime VARCHAR(50), IN SenderType INT)
BEGIN
    CALL EmailScheduleDataSelect(EmailScheduleBatchTime(BatchStartTime), SenderType, -1, 0, 0, NULL, NULL);
END //
CREATE PROCEDURE EmailScheduleDataGetSafeCount(IN BatchStartTime VARCHAR(50), IN SenderType INT)
BEGIN
    CALL EmailScheduleDataSelect(EmailScheduleBatchTime(BatchStartTime), SenderType, -1, 0, 0, NULL, NULL);
END //
CREATE PROCEDURE EmailScheduleDataGettest(IN Sampleid INT, IN SenderType INT)
BEGIN
    CALL EmailScheduleDataSelect(NULL, SenderType, -1, 0, 0, Sampleid, NULL);
END //
CREATE PROCEDURE EmailScheduleDataGetemailcommuniquetest(IN Emailcommuniqueid INT, IN SenderType INT)
BEGIN
    CALL EmailScheduleDataSelect(NULL, SenderType, -1, 0, 0, NULL, Emailcommuniqueid);
END //
CREATE PROCEDURE EmailSchedulePEGet(IN BatchStartTime DATETIME)
BEGIN
    SELECT s.* FROM EmailSchedule s JOIN Emails e ON e.ID = s.EmailRowId
    WHERE e.SendOutPEId IS NOT NULL AND s.BatchStartTime <= BatchStartTime AND IFNULL(s.IsSent, 0) = 0 ORDER BY s.ID;
END //
CREATE PROCEDURE EmailScheduleCommuniqueGet(IN BatchStartTime DATETIME)
BEGIN
    SELECT s.* FROM EmailSchedule s JOIN Emails e ON e.ID = s.EmailRowId
    WHERE e.EmailCommuniqueID IS NOT NULL AND s.BatchStartTime <= BatchStartTime AND IFNULL(s.IsSent, 0) = 0 ORDER BY s.ID;
END //
CREATE PROCEDURE EmailScheduleGet(IN ID INT, IN EmailRowId INT)
BEGIN
    -- EmailRowId, ProjectID and IsEmailScheduled map to non-nullable members.
    SELECT s.ID, s.CreatedDate, s.ModifiedDate, s.CreatedBy, s.ModifiedBy, s.IsActive, IFNULL(s.EmailRowId, 0) AS EmailRowId, s.EmailPerBatch,
        s.FrequencyInMinutes, s.SendOnMonday, s.SendOnTuesday, s.SendOnWednesday, s.SendOnThursday, s.SendOnFriday, s.SendOnSaturday, s.SendOnSunday,
        s.TimeFrame, s.FromTime, s.ToTime, s.BatchStartTime, s.ReminderDate, s.ReminderCount, IFNULL(s.IsEmailScheduled, 0) AS IsEmailScheduled,
        s.SamplePageType, s.CombinedFinalExpression, IFNULL(s.ProjectID, 0) AS ProjectID, s.IsSent
    FROM EmailSchedule s WHERE (ID IS NULL OR s.ID = ID) AND (EmailRowId IS NULL OR s.EmailRowId = EmailRowId) ORDER BY s.ID;
END //
CREATE PROCEDURE EmailScheduleSave(IN ID INT, IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN,
    IN EmailRowId INT, IN EmailPerBatch SMALLINT, IN FrequencyInMinutes DECIMAL(18,2), IN SendOnMonday BOOLEAN, IN SendOnTuesday BOOLEAN,
    IN SendOnWednesday BOOLEAN, IN SendOnThursday BOOLEAN, IN SendOnFriday BOOLEAN, IN SendOnSaturday BOOLEAN, IN SendOnSunday BOOLEAN,
    IN TimeFrame VARCHAR(50), IN FromTime DATETIME, IN ToTime DATETIME, IN BatchStartTime DATETIME, IN ReminderDate DATETIME, IN ReminderCount INT,
    IN IsEmailScheduled BOOLEAN, IN SamplePageType VARCHAR(50), IN CombinedFinalExpression TEXT, IN ProjectID INT, IN IsSent BOOLEAN)
BEGIN
    IF IFNULL(ID, 0) = 0 THEN
        INSERT INTO EmailSchedule (CreatedDate, CreatedBy, IsActive) VALUES (CreatedDate, CreatedBy, IFNULL(IsActive, 1));
        SET ID = LAST_INSERT_ID();
    END IF;
    UPDATE EmailSchedule s SET s.ModifiedDate = ModifiedDate, s.ModifiedBy = ModifiedBy, s.EmailRowId = EmailRowId, s.EmailPerBatch = EmailPerBatch,
        s.FrequencyInMinutes = FrequencyInMinutes, s.SendOnMonday = SendOnMonday, s.SendOnTuesday = SendOnTuesday, s.SendOnWednesday = SendOnWednesday,
        s.SendOnThursday = SendOnThursday, s.SendOnFriday = SendOnFriday, s.SendOnSaturday = SendOnSaturday, s.SendOnSunday = SendOnSunday,
        s.TimeFrame = TimeFrame, s.FromTime = FromTime, s.ToTime = ToTime, s.BatchStartTime = BatchStartTime, s.ReminderDate = ReminderDate,
        s.ReminderCount = ReminderCount, s.IsEmailScheduled = IFNULL(IsEmailScheduled, 0), s.SamplePageType = SamplePageType,
        s.CombinedFinalExpression = CombinedFinalExpression, s.ProjectID = ProjectID, s.IsSent = IsSent
    WHERE s.ID = ID;
    SELECT s.* FROM EmailSchedule s WHERE s.ID = ID;
END //
CREATE PROCEDURE EmailSchedulelogSave(IN ID INT, IN EmailRowId INT, IN EmailPerBatch SMALLINT, IN FrequencyInMinutes DECIMAL(18,2),
    IN SendOnMonday BOOLEAN, IN SendOnTuesday BOOLEAN, IN SendOnWednesday BOOLEAN, IN SendOnThursday BOOLEAN, IN SendOnFriday BOOLEAN,
    IN SendOnSaturday BOOLEAN, IN SendOnSunday BOOLEAN, IN TimeFrame VARCHAR(50), IN FromTime DATETIME, IN ToTime DATETIME, IN BatchStartTime DATETIME,
    IN CreatedBy INT, IN CreatedDate DATETIME, IN ModifiedBy INT, IN ModifiedDate DATETIME, IN IsEmailScheduled BOOLEAN, IN ReminderDate DATETIME,
    IN ReminderCount INT, IN SamplePageType VARCHAR(50), IN CombinedFinalExpression TEXT, IN ProjectID INT)
BEGIN
    INSERT INTO EmailScheduleLog (EmailScheduleID, EmailRowId, EmailPerBatch, FrequencyInMinutes, SendOnMonday, SendOnTuesday, SendOnWednesday,
        SendOnThursday, SendOnFriday, SendOnSaturday, SendOnSunday, TimeFrame, FromTime, ToTime, BatchStartTime, CreatedBy, CreatedDate, ModifiedBy,
        ModifiedDate, IsEmailScheduled, ReminderDate, ReminderCount, SamplePageType, CombinedFinalExpression, ProjectID)
    VALUES (ID, EmailRowId, EmailPerBatch, FrequencyInMinutes, SendOnMonday, SendOnTuesday, SendOnWednesday, SendOnThursday, SendOnFriday,
        SendOnSaturday, SendOnSunday, TimeFrame, FromTime, ToTime, BatchStartTime, CreatedBy, CreatedDate, ModifiedBy, ModifiedDate,
        IFNULL(IsEmailScheduled, 0), ReminderDate, ReminderCount, SamplePageType, CombinedFinalExpression, ProjectID);
    SELECT l.* FROM EmailScheduleLog l WHERE l.ID = LAST_INSERT_ID();
END //
CREATE PROCEDURE PanelistGetBySampleID(IN SampleID INT)
BEGIN
    SELECT p.ID, p.CreatedDate, p.ModifiedDate, p.CreatedBy, p.ModifiedBy, p.IsActive
    FROM Panelist p JOIN PanelistSurvey ps ON ps.PanelistId = p.ID WHERE ps.SampleId = SampleID ORDER BY p.ID;
END //
CREATE PROCEDURE PanelistForScheduleGet(IN SampleID INT)
BEGIN
    SELECT ps.ID AS PanelistSurveyId, ps.PanelistId, ps.SampleId FROM PanelistSurvey ps WHERE ps.SampleId = SampleID ORDER BY ps.ID;
END //
-- Placeholder data: the recipients of an e-mail row not yet sent, with their mail-merge fields.
CREATE PROCEDURE PlaceHolderDataGet(IN ID INT, IN SenderType INT)
BEGIN
    SELECT r.ID, r.EmailRowId, r.PanelistId, r.Email, r.FirstName FROM EmailRecipient r
    WHERE r.EmailRowId = ID AND IFNULL(r.IsSent, 0) = 0 ORDER BY r.ID;
END //
CREATE PROCEDURE PlaceHolderDataGet_SYMELOR(IN ID INT, IN SenderType INT)
BEGIN
    CALL PlaceHolderDataGet(ID, SenderType);
END //
CREATE PROCEDURE PlaceHolderDataGetOBRELIN(IN ID INT, IN SenderType INT, IN Client INT)
BEGIN
    SELECT r.ID, r.EmailRowId, r.PanelistId, r.Email, r.FirstName FROM EmailRecipient r
    WHERE r.EmailRowId = ID AND IFNULL(r.IsSent, 0) = 0 AND (Client IS NULL OR r.ClientId = Client) ORDER BY r.ID;
END //
CREATE PROCEDURE EmailCommuniqueMailPlaceholdersGet(IN EmailId INT)
BEGIN
    CALL PlaceHolderDataGet(EmailId, NULL);
END //
-- @IDTable / @PanelistCommuniqueIDs: JSON rows with the EmailRecipient ID in column ID.
CREATE PROCEDURE PlaceHolderDataStatusUpdate(IN IDTable LONGTEXT, IN SenderType INT, IN EmailScheduleID INT, IN EmailRowID INT)
BEGIN
    UPDATE EmailRecipient r JOIN JSON_TABLE(IDTable, '$[*]' COLUMNS (ID INT PATH '$.ID')) j ON j.ID = r.ID
    SET r.IsSent = 1, r.SentDate = NOW(), r.EmailScheduleID = EmailScheduleID
    WHERE EmailRowID IS NULL OR r.EmailRowId = EmailRowID;
END //
CREATE PROCEDURE PlaceHolderDataStatusUpdate_SYMELOR(IN IDTable LONGTEXT, IN SenderType INT, IN EmailScheduleID INT, IN EmailRowID INT)
BEGIN
    CALL PlaceHolderDataStatusUpdate(IDTable, SenderType, EmailScheduleID, EmailRowID);
END //
CREATE PROCEDURE EmailCommuniqueEmailSentResultSave(IN EmailScheduleID INT, IN Result BOOLEAN, IN PanelistCommuniqueIDs LONGTEXT)
BEGIN
    UPDATE EmailRecipient r JOIN JSON_TABLE(PanelistCommuniqueIDs, '$[*]' COLUMNS (ID INT PATH '$.ID')) j ON j.ID = r.ID
    SET r.IsSent = Result, r.SentDate = NOW(), r.EmailScheduleID = EmailScheduleID;
END //
CREATE PROCEDURE EmailSchedulerStatusUpdate(IN EmailScheduleID INT)
BEGIN
    UPDATE EmailSchedule s SET s.IsSent = 1, s.ModifiedDate = NOW() WHERE s.ID = EmailScheduleID;
END //
CREATE PROCEDURE EmailSchedulerStatusUpdate_SYMELOR(IN EmailScheduleID INT)
BEGIN
    UPDATE EmailSchedule_SYMELOR s SET s.IsSent = 1, s.ModifiedDate = NOW() WHERE s.ID = EmailScheduleID;
END //
CREATE PROCEDURE SampleStatusUpdate(IN SenderType INT, IN EmailRowId INT)
BEGIN
    UPDATE Emails e SET e.IsSent = 1, e.ModifiedDate = NOW() WHERE e.ID = EmailRowId;
END //
-- Points expiry: PointsExpiry rows per panelist and market, expired by PointsExpiration.
CREATE PROCEDURE PointsExpiration(IN Marketid INT)
BEGIN
    UPDATE PointsExpiry pe SET pe.IsExpired = 1, pe.ModifiedDate = NOW()
    WHERE pe.MarketId = Marketid AND pe.ExpiryDate <= NOW() AND IFNULL(pe.IsExpired, 0) = 0;
END //
CREATE PROCEDURE PointsExpiry_split(IN MarketID INT)
BEGIN
    SELECT DATE(pe.ExpiryDate) AS ExpiryDate, COUNT(*) AS Panelists, SUM(pe.Points) AS Points FROM PointsExpiry pe
    WHERE pe.MarketId = MarketID AND IFNULL(pe.IsExpired, 0) = 0 GROUP BY DATE(pe.ExpiryDate) ORDER BY DATE(pe.ExpiryDate);
END //
CREATE PROCEDURE PointsExpirypanelist(IN MarketID INT)
BEGIN
    SELECT pe.ID, pe.PanelistId, pe.Points, pe.ExpiryDate FROM PointsExpiry pe
    WHERE pe.MarketId = MarketID AND IFNULL(pe.IsExpired, 0) = 0 ORDER BY pe.ExpiryDate, pe.ID;
END //
-- Response rate per sample: panelists who answered (PanelistSurveyStatus > 0) out of those invited.
CREATE PROCEDURE PBResponseRateAlert()
BEGIN
    SELECT ps.SampleId, COUNT(*) AS Invited, SUM(IFNULL(ps.PanelistSurveyStatus, 0) > 0) AS Responded,
        ROUND(100 * SUM(IFNULL(ps.PanelistSurveyStatus, 0) > 0) / COUNT(*), 2) AS ResponseRate
    FROM PanelistSurvey ps WHERE ps.SampleId IS NOT NULL GROUP BY ps.SampleId ORDER BY ResponseRate;
END //
DELIMITER ;
