DELIMITER //
CREATE PROCEDURE EmailsGet(IN ID INT, IN Name VARCHAR(200), IN CampaignId INT, IN SampleId INT, IN SendOutPEId INT, IN TemplateId INT,
    IN ProjectID INT, IN EmailCommuniqueID INT, IN SampleReminderID INT, IN SendOutReminderID INT, IN IncentiveBatchID INT,
    IN Category VARCHAR(100), IN IsScheduled BOOLEAN, IN IsActive BOOLEAN)
BEGIN
    -- CampaignId, IncentiveBatchID, IsScheduled, ProjectID, SampleId and TemplateId map to non-nullable members.
    SELECT e.ID, e.CreatedDate, e.ModifiedDate, e.CreatedBy, e.ModifiedBy, e.IsActive, IFNULL(e.CampaignId, 0) AS CampaignId, e.Category, e.Content,
        e.EmailCommuniqueID, IFNULL(e.IncentiveBatchID, 0) AS IncentiveBatchID, IFNULL(e.IsScheduled, 0) AS IsScheduled, e.Name,
        IFNULL(e.ProjectID, 0) AS ProjectID, IFNULL(e.SampleId, 0) AS SampleId, e.SampleReminderID, e.Sender, e.SendOutPEId, e.SendOutReminderID,
        e.Subject, IFNULL(e.TemplateId, 0) AS TemplateId, e.TextContent, e.EmailType, IFNULL(e.IsSent, 0) AS IsSent, e.CriteriaOthersID
    FROM Emails e
    WHERE (ID IS NULL OR e.ID = ID) AND (Name IS NULL OR e.Name = Name) AND (CampaignId IS NULL OR e.CampaignId = CampaignId)
      AND (SampleId IS NULL OR e.SampleId = SampleId) AND (SendOutPEId IS NULL OR e.SendOutPEId = SendOutPEId)
      AND (TemplateId IS NULL OR e.TemplateId = TemplateId) AND (ProjectID IS NULL OR e.ProjectID = ProjectID)
      AND (EmailCommuniqueID IS NULL OR e.EmailCommuniqueID = EmailCommuniqueID) AND (SampleReminderID IS NULL OR e.SampleReminderID = SampleReminderID)
      AND (SendOutReminderID IS NULL OR e.SendOutReminderID = SendOutReminderID) AND (IncentiveBatchID IS NULL OR e.IncentiveBatchID = IncentiveBatchID)
      AND (Category IS NULL OR e.Category = Category) AND (IsScheduled IS NULL OR e.IsScheduled = IsScheduled)
      AND (IsActive IS NULL OR e.IsActive = IsActive)
    ORDER BY e.ID;
END //

-- Saves an Emails row (ID 0 or NULL inserts) and returns it. EmailLogSave sends no EmailType, IsSent or CriteriaOthersID
-- (only EmailsSave does): an update without them keeps the row's.
CREATE PROCEDURE EmailslogSave(IN ID INT, IN Subject VARCHAR(500), IN Sender VARCHAR(200), IN Content LONGTEXT, IN SampleId INT, IN SendOutPEId INT,
    IN CampaignId INT, IN IsScheduled BOOLEAN, IN CreatedBy INT, IN CreatedDate DATETIME, IN ModifiedBy INT, IN ModifiedDate DATETIME,
    IN TemplateId INT, IN Name VARCHAR(200), IN IsActive BOOLEAN, IN TextContent LONGTEXT, IN Category VARCHAR(100), IN SampleReminderID INT,
    IN EmailCommuniqueID INT, IN IncentiveBatchID INT, IN Projectid INT, IN SendOutReminderID INT, IN EmailType INT, IN IsSent BOOLEAN,
    IN CriteriaOthersID INT)
BEGIN
    DECLARE vId INT DEFAULT NULLIF(ID, 0);
    IF vId IS NULL THEN
        INSERT INTO Emails (Subject, Sender, Content, SampleId, SendOutPEId, CampaignId, IsScheduled, CreatedBy, CreatedDate, ModifiedBy, ModifiedDate,
            TemplateId, Name, IsActive, TextContent, Category, SampleReminderID, EmailCommuniqueID, IncentiveBatchID, ProjectID, SendOutReminderID,
            EmailType, IsSent, CriteriaOthersID)
        VALUES (Subject, Sender, Content, SampleId, SendOutPEId, CampaignId, IsScheduled, CreatedBy, COALESCE(CreatedDate, NOW()), ModifiedBy, ModifiedDate,
            TemplateId, Name, IsActive, TextContent, Category, SampleReminderID, EmailCommuniqueID, IncentiveBatchID, Projectid, SendOutReminderID,
            EmailType, IsSent, CriteriaOthersID);
        SET vId = LAST_INSERT_ID();
    ELSE
        UPDATE Emails e SET e.Subject = Subject, e.Sender = Sender, e.Content = Content, e.SampleId = SampleId, e.SendOutPEId = SendOutPEId,
            e.CampaignId = CampaignId, e.IsScheduled = IsScheduled, e.ModifiedBy = ModifiedBy, e.ModifiedDate = COALESCE(ModifiedDate, NOW()),
            e.TemplateId = TemplateId, e.Name = Name, e.IsActive = IsActive, e.TextContent = TextContent, e.Category = Category,
            e.SampleReminderID = SampleReminderID, e.EmailCommuniqueID = EmailCommuniqueID, e.IncentiveBatchID = IncentiveBatchID,
            e.ProjectID = Projectid, e.SendOutReminderID = SendOutReminderID, e.EmailType = COALESCE(EmailType, e.EmailType),
            e.IsSent = COALESCE(IsSent, e.IsSent), e.CriteriaOthersID = COALESCE(CriteriaOthersID, e.CriteriaOthersID)
        WHERE e.ID = vId;
    END IF;
    SELECT e.* FROM Emails e WHERE e.ID = vId;
END //

CREATE PROCEDURE EmailsSave(IN ID INT, IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN,
    IN CampaignId INT, IN Category VARCHAR(100), IN Content LONGTEXT, IN EmailCommuniqueID INT, IN IncentiveBatchID INT, IN IsScheduled BOOLEAN,
    IN Name VARCHAR(200), IN ProjectID INT, IN SampleId INT, IN SampleReminderID INT, IN Sender VARCHAR(200), IN SendOutPEId INT,
    IN SendOutReminderID INT, IN Subject VARCHAR(500), IN TemplateId INT, IN TextContent LONGTEXT, IN EmailType INT, IN IsSent BOOLEAN,
    IN CriteriaOthersID INT)
BEGIN
    CALL EmailslogSave(ID, Subject, Sender, Content, SampleId, SendOutPEId, CampaignId, IsScheduled, CreatedBy, CreatedDate, ModifiedBy, ModifiedDate,
        TemplateId, Name, IsActive, TextContent, Category, SampleReminderID, EmailCommuniqueID, IncentiveBatchID, ProjectID, SendOutReminderID,
        EmailType, IsSent, CriteriaOthersID);
END //

-- Failed mails: rows with ID 0 are added, the others get their status and send count.
CREATE PROCEDURE EmailFailedSave(IN TypeEmailFailed LONGTEXT)
BEGIN
    INSERT INTO EmailFailed (ReferenceID, MailSubject, Content, TextContent, ToMail, Sender, EmailTypeId, SendOccurrence, StatusId, CreatedDate)
    SELECT j.ReferenceID, j.MailSubject, j.Content, j.TextContent, j.ToMail, j.Sender, j.EmailTypeId, j.SendOccurrence, j.StatusId, NOW()
    FROM JSON_TABLE(TypeEmailFailed, '$[*]' COLUMNS(ID INT PATH '$.ID', ReferenceID INT PATH '$.ReferenceID', MailSubject VARCHAR(500) PATH '$.MailSubject',
        Content LONGTEXT PATH '$.Content', TextContent LONGTEXT PATH '$.TextContent', ToMail VARCHAR(500) PATH '$.ToMail', Sender VARCHAR(200) PATH '$.Sender',
        EmailTypeId TINYINT PATH '$.EmailTypeId', SendOccurrence SMALLINT PATH '$.SendOccurrence', StatusId TINYINT PATH '$.StatusId')) j
    WHERE COALESCE(j.ID, 0) = 0;
    UPDATE EmailFailed f JOIN JSON_TABLE(TypeEmailFailed, '$[*]' COLUMNS(ID INT PATH '$.ID', SendOccurrence SMALLINT PATH '$.SendOccurrence',
        StatusId TINYINT PATH '$.StatusId')) j ON j.ID = f.ID
    SET f.SendOccurrence = j.SendOccurrence, f.StatusId = j.StatusId, f.ModifiedDate = NOW();
END //

CREATE PROCEDURE EmailFailedStatusSave(IN TypeEmailFailedStatus LONGTEXT)
BEGIN
    UPDATE EmailFailed f JOIN JSON_TABLE(TypeEmailFailedStatus, '$[*]' COLUMNS(ID INT PATH '$.ID', StatusId TINYINT PATH '$.StatusId')) j ON j.ID = f.ID
    SET f.StatusId = j.StatusId, f.SendOccurrence = COALESCE(f.SendOccurrence, 0) + 1, f.ModifiedDate = NOW();
END //

-- The failed mails in this status, then the sender rows they name.
CREATE PROCEDURE EmailFailedGetWithSender(IN StatusId INT)
BEGIN
    SELECT f.ID, f.ReferenceID, f.MailSubject, f.Content, f.TextContent, f.ToMail, f.Sender, f.EmailTypeId, f.SendOccurrence, f.StatusId
    FROM EmailFailed f WHERE f.StatusId = StatusId ORDER BY f.ID;
    SELECT s.* FROM EmailSender s WHERE s.SenderEmail IN (SELECT f.Sender FROM EmailFailed f WHERE f.StatusId = StatusId);
END //

CREATE PROCEDURE EmailCommuniqueSave(IN ID INT, IN MarketId INT, IN CreatedBy INT, IN CreatedDate DATETIME)
BEGIN
    DECLARE vId INT DEFAULT NULLIF(ID, 0);
    IF vId IS NULL THEN
        INSERT INTO EmailCommunique (MarketId, CreatedBy, CreatedDate, IsActive) VALUES (MarketId, CreatedBy, CreatedDate, 1);
        SET vId = LAST_INSERT_ID();
    ELSE
        UPDATE EmailCommunique c SET c.MarketId = MarketId, c.ModifiedBy = CreatedBy, c.ModifiedDate = CreatedDate WHERE c.ID = vId;
    END IF;
    SELECT vId AS ID;
END //

-- The panelist table's rows carry PanelistID; returns how many were added.
CREATE PROCEDURE EmailCommuniquePanelistSave(IN EmailCommuniqueID INT, IN dtPanelistIDs LONGTEXT)
BEGIN
    INSERT INTO EmailCommuniquePanelist (EmailCommuniqueID, PanelistID, CreatedDate)
    SELECT EmailCommuniqueID, j.PanelistID, NOW() FROM JSON_TABLE(dtPanelistIDs, '$[*]' COLUMNS(PanelistID INT PATH '$.PanelistID')) j;
    SELECT ROW_COUNT() AS Saved;
END //

CREATE PROCEDURE EmailCommuniqueGet(IN MarketID INT, IN SentFrom VARCHAR(30), IN SentTo VARCHAR(30))
BEGIN
    SELECT c.ID, c.MarketId, c.CreatedBy, c.CreatedDate, COUNT(p.ID) AS Panelists
    FROM EmailCommunique c LEFT JOIN EmailCommuniquePanelist p ON p.EmailCommuniqueID = c.ID
    WHERE (MarketID IS NULL OR MarketID = 0 OR c.MarketId = MarketID)
      AND (SentFrom IS NULL OR c.CreatedDate >= CAST(SentFrom AS DATE))
      AND (SentTo IS NULL OR c.CreatedDate < CAST(SentTo AS DATE) + INTERVAL 1 DAY)
    GROUP BY c.ID, c.MarketId, c.CreatedBy, c.CreatedDate ORDER BY c.ID;
END //

CREATE PROCEDURE Recruitmentemailsave(IN Email VARCHAR(200), IN PanelistCampaignID INT, IN Issent BOOLEAN, IN Errormessage TEXT)
BEGIN
    INSERT INTO RecruitmentEmail (Email, PanelistCampaignID, Issent, Errormessage, CreatedDate) VALUES (Email, PanelistCampaignID, Issent, Errormessage, NOW());
    SELECT LAST_INSERT_ID();
END //

CREATE PROCEDURE UpdateRecruitmentEmailstatus(IN PanelistCampaignID INT, IN Issent BOOLEAN, IN Errormessage TEXT)
BEGIN
    UPDATE RecruitmentEmail r SET r.Issent = Issent, r.Errormessage = Errormessage, r.ModifiedDate = NOW() WHERE r.PanelistCampaignID = PanelistCampaignID;
END //

-- Logs the mails sent to panelists and hands back the id of the last log row as @SourceId.
CREATE PROCEDURE DMLEmailLog(IN Emailslog LONGTEXT, OUT SourceId INT)
BEGIN
    INSERT INTO Emailslog (Panelistid, Templateid, Templatetype, Createddate)
    SELECT j.Panelistid, j.Templateid, j.Templatetype, COALESCE(j.Createddate, NOW())
    FROM JSON_TABLE(Emailslog, '$[*]' COLUMNS(Panelistid INT PATH '$.Panelistid', Templateid INT PATH '$.Templateid',
        Templatetype INT PATH '$.Templatetype', Createddate DATETIME PATH '$.Createddate')) j;
    SET SourceId = LAST_INSERT_ID() + ROW_COUNT() - 1;
END //

CREATE PROCEDURE IsEmailSent(IN Emailstatus LONGTEXT, IN SourceId INT)
BEGIN
    INSERT INTO Emailstatus (Sourceid, Uniqueid, Status, Updatedtime)
    SELECT SourceId, j.Uniqueid, j.Status, NOW()
    FROM JSON_TABLE(Emailstatus, '$[*]' COLUMNS(Uniqueid VARCHAR(100) PATH '$.Uniqueid', Status INT PATH '$.Status')) j;
END //

CREATE PROCEDURE IsEmailOpened(IN Status INT, IN UniqueId VARCHAR(100))
BEGIN
    UPDATE Emailstatus s SET s.Status = Status, s.Updatedtime = NOW() WHERE s.Uniqueid = UniqueId;
END //
DELIMITER ;
