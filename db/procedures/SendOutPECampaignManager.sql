DELIMITER //
-- A send-out (SendOutPECampaign) invites panelists to a PE campaign: each invitation is a PanelistCampaign
-- row carrying the send-out's id (SendOutPEId), its encrypted link id and the mail results.
CREATE PROCEDURE SendOutPECampaignSave(IN ID INT, IN CampaignID INT, IN CreatedDate DATETIME, IN CreatedBy INT)
BEGIN
    DECLARE savedId INT DEFAULT ID;
    IF ID IS NULL OR ID = 0 THEN
        INSERT INTO SendOutPECampaign (PECampaignID, CreatedDate, CreatedBy, IsActive) VALUES (CampaignID, CreatedDate, CreatedBy, 1);
        SET savedId = LAST_INSERT_ID();
    ELSE
        UPDATE SendOutPECampaign s SET s.PECampaignID = CampaignID, s.ModifiedDate = CreatedDate, s.ModifiedBy = CreatedBy WHERE s.ID = ID;
    END IF;
    SELECT s.ID FROM SendOutPECampaign s WHERE s.ID = savedId;
END //
-- Stores the filter on the send-out and invites the campaign market's panelists who match it: joined
-- between @DOJStart and @DOJEnd, invited to the campaign at most @ReminderCount times before, and, unless
-- @FilledCampaign, not having completed it (NULL filters match all). Returns the send-out's invitations.
CREATE PROCEDURE PanelistCampaignPESendOutSave(IN SendOutPECampaignID INT, IN CampaignID INT, IN FilledCampaign BOOLEAN, IN ReminderCount INT,
    IN DOJStart DATETIME, IN DOJEnd DATETIME, IN CreatedDate DATETIME)
BEGIN
    UPDATE SendOutPECampaign s SET s.PECampaignID = CampaignID, s.PanelistWhoFilledCampaign = FilledCampaign,
        s.MaxNumberOfRemindersSent = ReminderCount, s.DateOfJoiningStart = DOJStart, s.DateOfJoiningEnd = DOJEnd
    WHERE s.ID = SendOutPECampaignID;
    INSERT INTO PanelistCampaign (PanelistId, CampaignId, SendOutPEId, CreatedDate, IsActive)
    SELECT p.ID, c.ID, SendOutPECampaignID, CreatedDate, 1 FROM Campaign c JOIN Panelist p ON p.MarketId = c.MarketId
    WHERE c.ID = CampaignID AND (DOJStart IS NULL OR p.CreatedDate >= DOJStart) AND (DOJEnd IS NULL OR p.CreatedDate <= DOJEnd)
      AND (ReminderCount IS NULL OR (SELECT COUNT(*) FROM PanelistCampaign x WHERE x.PanelistId = p.ID AND x.CampaignId = c.ID) <= ReminderCount)
      AND (FilledCampaign = 1 OR NOT EXISTS (SELECT 1 FROM PanelistCampaign x WHERE x.PanelistId = p.ID AND x.CampaignId = c.ID AND x.Status = 'Completed'))
      AND NOT EXISTS (SELECT 1 FROM PanelistCampaign x WHERE x.PanelistId = p.ID AND x.SendOutPEId = SendOutPECampaignID);
    CALL SendOutPanelistGet(CampaignID, SendOutPECampaignID);
END //
-- @PanelistIDs: JSON rows with column PanelistID.
CREATE PROCEDURE PanelistCampaignPEAdhocSendOutSave(IN SendOutPECampaignID INT, IN CampaignID INT, IN CreatedDate DATETIME, IN PanelistIDs LONGTEXT)
BEGIN
    INSERT INTO PanelistCampaign (PanelistId, CampaignId, SendOutPEId, CreatedDate, IsActive)
    SELECT DISTINCT j.PanelistID, CampaignID, SendOutPECampaignID, CreatedDate, 1
    FROM JSON_TABLE(PanelistIDs, '$[*]' COLUMNS (PanelistID INT PATH '$.PanelistID')) j
    WHERE j.PanelistID IS NOT NULL
      AND NOT EXISTS (SELECT 1 FROM PanelistCampaign x WHERE x.PanelistId = j.PanelistID AND x.SendOutPEId = SendOutPECampaignID);
    CALL SendOutPanelistGet(CampaignID, SendOutPECampaignID);
END //
-- @EncryptedIDTable: JSON rows with columns PanelistCampaignID and EncryptedID.
CREATE PROCEDURE PanelistCampaignEncryptedIDSave(IN EncryptedIDTable LONGTEXT)
BEGIN
    UPDATE PanelistCampaign pc
    JOIN JSON_TABLE(EncryptedIDTable, '$[*]' COLUMNS (PanelistCampaignID INT PATH '$.PanelistCampaignID', EncryptedID VARCHAR(500) PATH '$.EncryptedID')) j
      ON j.PanelistCampaignID = pc.ID
    SET pc.EncryptedID = j.EncryptedID;
END //
-- The invitations of a send-out whose mail has not gone out yet.
CREATE PROCEDURE SendOutPanelistGet(IN CampaignID INT, IN SendOutPEID INT)
BEGIN
    SELECT pc.ID AS PanelistCampaignID, pc.PanelistId, p.FirstName, p.LastName, p.Email, pc.EncryptedID
    FROM PanelistCampaign pc LEFT JOIN Panelist p ON p.ID = pc.PanelistId
    WHERE pc.SendOutPEId = SendOutPEID AND (CampaignID IS NULL OR pc.CampaignId = CampaignID) AND COALESCE(pc.IsEmailSent, 0) = 0
    ORDER BY pc.ID;
END //
-- Mail-merge fields of the recipients of an e-mail row (Emails) that belongs to a send-out.
CREATE PROCEDURE PESendOutMailPlaceholdersGet(IN EmailId INT)
BEGIN
    SELECT pc.ID AS PanelistCampaignID, pc.PanelistId, p.FirstName, p.LastName, p.Email, pc.EncryptedID, c.CampaignName, c.CampaignURL
    FROM Emails e JOIN PanelistCampaign pc ON pc.SendOutPEId = e.SendOutPEId
    JOIN Campaign c ON c.ID = pc.CampaignId LEFT JOIN Panelist p ON p.ID = pc.PanelistId
    WHERE e.ID = EmailId AND COALESCE(pc.IsEmailSent, 0) = 0
    ORDER BY pc.ID;
END //
-- @PanelistCampaignIDs: JSON rows with column PanelistCampaignID.
CREATE PROCEDURE SendOutEmailSentResultSave(IN EmailScheduleID INT, IN Result BOOLEAN, IN PanelistCampaignIDs LONGTEXT)
BEGIN
    UPDATE PanelistCampaign pc
    JOIN JSON_TABLE(PanelistCampaignIDs, '$[*]' COLUMNS (PanelistCampaignID INT PATH '$.PanelistCampaignID')) j ON j.PanelistCampaignID = pc.ID
    SET pc.IsEmailSent = Result, pc.EmailScheduleID = EmailScheduleID, pc.ModifiedDate = NOW();
END //
CREATE PROCEDURE SendOutEmailSentResultSave_SYMELOR(IN EmailScheduleID INT, IN Result BOOLEAN, IN PanelistCampaignIDs LONGTEXT)
BEGIN
    CALL SendOutEmailSentResultSave(EmailScheduleID, Result, PanelistCampaignIDs);
END //
-- Also reached from TrackRequest.cs (the tracking image of a send-out mail): the open and its time.
CREATE PROCEDURE IsEmailOpenedUpdatePE(IN PanelistCampaignID INT)
BEGIN
    UPDATE PanelistCampaign pc SET pc.IsEmailOpened = 1, pc.EmailOpenedDate = NOW() WHERE pc.ID = PanelistCampaignID;
END //
-- The send-out's panelist ids as one comma list.
CREATE PROCEDURE PanelistIDBySendOutGet(IN SendOutID INT)
BEGIN
    SELECT GROUP_CONCAT(pc.PanelistId ORDER BY pc.PanelistId) AS PanelistIDs FROM PanelistCampaign pc WHERE pc.SendOutPEId = SendOutID;
END //
CREATE PROCEDURE PECampaignSendOutCountBySendOutID(IN SendOutID INT)
BEGIN
    SELECT COUNT(*) AS SendOutCount FROM PanelistCampaign pc WHERE pc.SendOutPEId = SendOutID;
END //
DELIMITER ;
