-- Generic ProjectSample procedures that ProjectManager's base Get/Save call for the project's samples,
-- and the project pick list it shares with ProjectSampleManager; then the rest of ProjectSampleManager.
-- A survey entry (PanelistSurvey row) without an outcome has PanelistSurveyStatus 0; table-valued parameters
-- arrive as JSON arrays of row objects.
DELIMITER //

CREATE PROCEDURE ProjectSampleSave(IN ID INT, IN ProjectId INT, IN SampleName VARCHAR(200), IN SurveyUrl VARCHAR(1000), IN IsExternal BOOLEAN,
    IN Quota INT, IN IncludeSampleIds VARCHAR(1000), IN PreScreenerId INT, IN Points INT, IN IsCustomSample BOOLEAN, IN IncludedSamples VARCHAR(1000),
    IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN)
BEGIN
    DECLARE vId INT DEFAULT ID;
    IF vId IS NULL OR vId = 0 THEN
        INSERT INTO ProjectSample (ProjectId, SampleName, SurveyUrl, IsExternal, Quota, IncludeSampleIds, PreScreenerId, Points, IsCustomSample,
            IncludedSamples, CreatedDate, ModifiedDate, CreatedBy, ModifiedBy, IsActive)
        VALUES (ProjectId, SampleName, SurveyUrl, IsExternal, Quota, IncludeSampleIds, PreScreenerId, Points, IsCustomSample,
            IncludedSamples, COALESCE(CreatedDate, NOW()), ModifiedDate, CreatedBy, ModifiedBy, COALESCE(IsActive, 1));
        SET vId = LAST_INSERT_ID();
    ELSE
        -- ProjectSampleManager.ProjectSampleSave leaves IsExternal, PreScreenerId and IncludedSamples out (other jobs set them): kept when not sent.
        UPDATE ProjectSample s SET s.ProjectId = ProjectId, s.SampleName = SampleName, s.SurveyUrl = SurveyUrl, s.IsExternal = COALESCE(IsExternal, s.IsExternal),
            s.Quota = Quota, s.IncludeSampleIds = IncludeSampleIds, s.PreScreenerId = COALESCE(PreScreenerId, s.PreScreenerId), s.Points = Points,
            s.IsCustomSample = IsCustomSample, s.IncludedSamples = COALESCE(IncludedSamples, s.IncludedSamples),
            s.ModifiedDate = COALESCE(ModifiedDate, NOW()), s.ModifiedBy = ModifiedBy, s.IsActive = COALESCE(IsActive, s.IsActive) WHERE s.ID = vId;
    END IF;
    SELECT s.* FROM ProjectSample s WHERE s.ID = vId;
END //

CREATE PROCEDURE ProjectSampleGet(IN ID INT, IN ProjectId INT)
BEGIN
    SELECT s.* FROM ProjectSample s WHERE (ID IS NULL OR s.ID = ID) AND (ProjectId IS NULL OR s.ProjectId = ProjectId) ORDER BY s.ID;
END //

CREATE PROCEDURE ProjectIDNameGet()
BEGIN
    SELECT p.ID, p.ProjectName FROM Project p ORDER BY p.ID DESC;
END //

CREATE PROCEDURE SurveyStatusIDNameGet()
BEGIN
    SELECT t.ID, t.StatusName FROM SurveyStatus t ORDER BY t.ID;
END //

CREATE PROCEDURE ProjectSampleGetAll_WithoutCustomSample(IN ID INT, IN ProjectId INT)
BEGIN
    SELECT s.* FROM ProjectSample s
    WHERE (ID IS NULL OR s.ID = ID) AND (ProjectId IS NULL OR s.ProjectId = ProjectId) AND NOT COALESCE(s.IsCustomSample, 0) ORDER BY s.ID;
END //

CREATE PROCEDURE ProjectSampleDelete(IN ID INT)
BEGIN
    DELETE s FROM ProjectSample s WHERE s.ID = ID;
END //

-- Reminders: the panelists of a sample without an outcome can be reminded; ReminderPanelistSave keeps the chosen ones.
CREATE PROCEDURE SampleReminderCountGet(IN SampleID INT)
BEGIN
    SELECT COUNT(*) AS ReminderCount FROM PanelistSurvey ps WHERE ps.SampleId = SampleID AND COALESCE(ps.PanelistSurveyStatus, 0) = 0;
END //

CREATE PROCEDURE SampleReminderCountGetForAllSamples(IN ProjectID INT)
BEGIN
    SELECT ps.SampleId AS SampleID, COUNT(*) AS ReminderCount FROM PanelistSurvey ps
    WHERE ps.ProjectId = ProjectID AND COALESCE(ps.PanelistSurveyStatus, 0) = 0 GROUP BY ps.SampleId ORDER BY ps.SampleId;
END //

CREATE PROCEDURE ReminderPanelistSave(IN PanelistSurveyType LONGTEXT, IN ProjectId INT, IN SampleId INT)
BEGIN
    DELETE r FROM ReminderPanelist r WHERE r.SampleId = SampleId;
    INSERT INTO ReminderPanelist (PanelistId, ProjectId, SampleId, CreatedDate)
    SELECT j.PanelistID, ProjectId, SampleId, NOW() FROM JSON_TABLE(PanelistSurveyType, '$[*]' COLUMNS(PanelistID INT PATH '$.PanelistID')) j;
END //

CREATE PROCEDURE SampleReminderPanelistGet(IN SampleID INT)
BEGIN
    SELECT ps.PanelistId AS PanelistID, ps.UniqueId AS UniqueID, ps.SurveyUrl, ps.PanelStationUrl FROM ReminderPanelist r
    JOIN PanelistSurvey ps ON ps.SampleId = r.SampleId AND ps.PanelistId = r.PanelistId
    WHERE r.SampleId = SampleID AND COALESCE(ps.PanelistSurveyStatus, 0) = 0 ORDER BY ps.ID;
END //

CREATE PROCEDURE SampleReminderPanelistGetForAllSamples(IN ProjectID INT)
BEGIN
    SELECT ps.SampleId AS SampleID, ps.PanelistId AS PanelistID, ps.UniqueId AS UniqueID, ps.SurveyUrl, ps.PanelStationUrl FROM ReminderPanelist r
    JOIN PanelistSurvey ps ON ps.SampleId = r.SampleId AND ps.PanelistId = r.PanelistId
    WHERE r.ProjectId = ProjectID AND COALESCE(ps.PanelistSurveyStatus, 0) = 0 ORDER BY ps.ID;
END //

-- The reminder mails of a sample, a project or a send-out.
CREATE PROCEDURE SampleReminderGet(IN SampleID INT)
BEGIN
    SELECT e.ID, e.Name, e.Subject, e.SampleId, e.SampleReminderID, e.CreatedDate FROM Emails e
    WHERE e.SampleId = SampleID AND e.SampleReminderID IS NOT NULL ORDER BY e.ID;
END //

CREATE PROCEDURE SampleReminderGetForAllSamples(IN ProjectID INT)
BEGIN
    SELECT e.ID, e.Name, e.Subject, e.SampleId, e.SampleReminderID, e.CreatedDate FROM Emails e
    WHERE e.ProjectID = ProjectID AND e.SampleReminderID IS NOT NULL ORDER BY e.ID;
END //

CREATE PROCEDURE SendOutReminderGet(IN SendOutID INT)
BEGIN
    SELECT e.ID, e.Name, e.Subject, e.SendOutPEId, e.SendOutReminderID, e.CreatedDate FROM Emails e
    WHERE e.SendOutPEId = SendOutID AND e.SendOutReminderID IS NOT NULL ORDER BY e.ID;
END //

-- A send-out's panelists who have not opened its mail can be reminded.
CREATE PROCEDURE SendOutReminderCountGet(IN SendOutID INT)
BEGIN
    SELECT COUNT(*) AS ReminderCount FROM PanelistCampaign pc WHERE pc.SendOutPEId = SendOutID AND NOT COALESCE(pc.IsEmailOpened, 0);
END //

CREATE PROCEDURE SendOutReminderPanelistSave(IN PanelistSurveyType LONGTEXT, IN CampaignID INT, IN SendOutID INT)
BEGIN
    DELETE r FROM SendOutReminderPanelist r WHERE r.SendOutId = SendOutID;
    INSERT INTO SendOutReminderPanelist (PanelistId, CampaignId, SendOutId, CreatedDate)
    SELECT j.PanelistID, CampaignID, SendOutID, NOW() FROM JSON_TABLE(PanelistSurveyType, '$[*]' COLUMNS(PanelistID INT PATH '$.PanelistID')) j;
END //

-- mainqry is a query the caller built that selects panelist ids; it runs as given inside the reminder filter.
CREATE PROCEDURE GetReminderPanelistForCombinedExpression(IN mainqry LONGTEXT, IN SampleID INT, IN ProjectID INT)
BEGIN
    SET @reminderSql = CONCAT('SELECT ps.PanelistId AS ID FROM PanelistSurvey ps WHERE ps.ProjectId = ? AND (? = 0 OR ps.SampleId = ?)',
        ' AND COALESCE(ps.PanelistSurveyStatus, 0) = 0 AND ps.PanelistId IN (', mainqry, ') ORDER BY ps.PanelistId');
    PREPARE reminderStmt FROM @reminderSql;
    EXECUTE reminderStmt USING ProjectID, SampleID, SampleID;
    DEALLOCATE PREPARE reminderStmt;
END //

CREATE PROCEDURE GetSendOutReminderPanelistForCombinedExpression(IN mainqry LONGTEXT, IN SendOutID INT, IN CampaignID INT)
BEGIN
    SET @reminderSql = CONCAT('SELECT pc.PanelistId AS ID FROM PanelistCampaign pc WHERE pc.SendOutPEId = ? AND (? = 0 OR pc.CampaignId = ?)',
        ' AND NOT COALESCE(pc.IsEmailOpened, 0) AND pc.PanelistId IN (', mainqry, ') ORDER BY pc.PanelistId');
    PREPARE reminderStmt FROM @reminderSql;
    EXECUTE reminderStmt USING SendOutID, CampaignID, CampaignID;
    DEALLOCATE PREPARE reminderStmt;
END //

CREATE PROCEDURE ProjectSampleByIdsGet(IN SampleIds VARCHAR(4000))
BEGIN
    SELECT p.ProjectName, s.SampleName FROM ProjectSample s JOIN Project p ON p.ID = s.ProjectId
    WHERE FIND_IN_SET(s.ID, REPLACE(SampleIds, ' ', '')) ORDER BY p.ID, s.ID;
    SELECT COUNT(DISTINCT ps.PanelistId) AS Count FROM PanelistSurvey ps WHERE FIND_IN_SET(ps.SampleId, REPLACE(SampleIds, ' ', ''));
END //

-- Draws: the panelists of the included samples who are not yet in this sample (ProjectSampleManager sends SampleIds,
-- ProjectID, SampleId; SelectionCriteriaQuotaDistributionManager sends the sample as ID). The list is kept in IncludedSamples.
CREATE PROCEDURE IncludeSampleSave(IN ID INT, IN SampleIds VARCHAR(4000), IN ProjectID INT, IN SampleId INT)
BEGIN
    DECLARE vSample INT DEFAULT COALESCE(SampleId, ID);
    UPDATE ProjectSample s SET s.IncludedSamples = SampleIds, s.ModifiedDate = NOW() WHERE s.ID = vSample;
    SELECT DISTINCT ps.PanelistId AS PanelistID FROM PanelistSurvey ps
    WHERE FIND_IN_SET(ps.SampleId, REPLACE(SampleIds, ' ', ''))
      AND NOT EXISTS (SELECT 1 FROM PanelistSurvey o WHERE o.SampleId = vSample AND o.PanelistId = ps.PanelistId)
    ORDER BY ps.PanelistId;
END //

-- Stores the drawn rows: a panelist already in the sample, with IsExclusive already in the project, or with IsIncludSample
-- in none of the samples of the comma list IncludeSampleIds, is left out; of the rest, the first SampleSize when that is set.
CREATE PROCEDURE PanelistSurveyPanelistSave(IN PanelistSurveyType LONGTEXT, IN ProjectId INT, IN SampleId INT, IN IncludeSampleIds VARCHAR(4000),
    IN IsIncludSample BOOLEAN, IN IsExclusive BOOLEAN, IN SampleSize INT)
BEGIN
    INSERT INTO PanelistSurvey (PanelistId, ProjectId, SampleId, UniqueId, SurveyUrl, PanelStationUrl, PanelistSurveyStatus, CreatedDate)
    SELECT q.PanelistID, ProjectId, SampleId, q.UniqueID, q.SurveyUrl, q.PanelStationUrl, 0, NOW()
    FROM (SELECT j.PanelistID, j.UniqueID, j.SurveyUrl, j.PanelStationUrl, ROW_NUMBER() OVER (ORDER BY j.n) AS k
        FROM JSON_TABLE(PanelistSurveyType, '$[*]' COLUMNS(n FOR ORDINALITY, PanelistID INT PATH '$.PanelistID', UniqueID VARCHAR(100) PATH '$.UniqueID',
            SurveyUrl VARCHAR(1000) PATH '$.SurveyUrl', PanelStationUrl VARCHAR(1000) PATH '$.PanelStationUrl')) j
        WHERE NOT EXISTS (SELECT 1 FROM PanelistSurvey o WHERE o.SampleId = SampleId AND o.PanelistId = j.PanelistID)
          AND NOT (COALESCE(IsExclusive, 0) AND EXISTS (SELECT 1 FROM PanelistSurvey o WHERE o.ProjectId = ProjectId AND o.PanelistId = j.PanelistID))
          AND (NOT COALESCE(IsIncludSample, 0) OR EXISTS (SELECT 1 FROM PanelistSurvey o
              WHERE FIND_IN_SET(o.SampleId, REPLACE(IncludeSampleIds, ' ', '')) > 0 AND o.PanelistId = j.PanelistID))) q
    WHERE COALESCE(SampleSize, 0) <= 0 OR q.k <= SampleSize;
END //

CREATE PROCEDURE PanelistSurveyCustomSamplePanelistSave(IN PanelistSurveyType LONGTEXT, IN ProjectId INT, IN SampleId INT, IN IncludeSampleIds VARCHAR(4000),
    IN IsIncludSample BOOLEAN, IN IsExclusive BOOLEAN, IN SampleSize INT, IN IsApiIntegrationPanelists BOOLEAN)
BEGIN
    CALL PanelistSurveyPanelistSave(PanelistSurveyType, ProjectId, SampleId, IncludeSampleIds, IsIncludSample, IsExclusive, SampleSize);
    SELECT ps.PanelistId AS PanelistID, ps.UniqueId AS UniqueID, ps.SurveyUrl, ps.PanelStationUrl FROM PanelistSurvey ps
    JOIN JSON_TABLE(PanelistSurveyType, '$[*]' COLUMNS(UniqueID VARCHAR(100) PATH '$.UniqueID')) j ON j.UniqueID = ps.UniqueId
    WHERE ps.SampleId = SampleId ORDER BY ps.ID;
END //

-- A re-invite moves the panelists' entries (found by their UniqueID) into this sample with the new links, by the
-- rules of PanelistSurveyPanelistSave: with IsExclusive a panelist with another entry in the project, or with
-- IsIncludSample one in none of the samples IncludeSampleIds, is left out; of the rest, at most SampleSize rows. Returns the moved rows.
CREATE PROCEDURE PanelistSurvey_Reinvite(IN PanelistUniqueId LONGTEXT, IN ProjectId INT, IN SampleId INT, IN IncludeSampleIds VARCHAR(4000),
    IN IsIncludSample BOOLEAN, IN IsExclusive BOOLEAN, IN SampleSize INT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE reinvite_rows AS
    SELECT q.ID, q.SurveyUrl, q.PanelStationUrl FROM (SELECT ps.ID, j.SurveyUrl, j.PanelStationUrl, ROW_NUMBER() OVER (ORDER BY j.n) AS k
        FROM PanelistSurvey ps JOIN JSON_TABLE(PanelistUniqueId, '$[*]' COLUMNS(n FOR ORDINALITY,
            UniqueID VARCHAR(100) PATH '$.UniqueID', SurveyUrl VARCHAR(1000) PATH '$.SurveyUrl', PanelStationUrl VARCHAR(1000) PATH '$.PanelStationUrl')) j
            ON j.UniqueID = ps.UniqueId
        WHERE NOT (COALESCE(IsExclusive, 0) AND EXISTS (SELECT 1 FROM PanelistSurvey o WHERE o.ProjectId = ProjectId AND o.PanelistId = ps.PanelistId AND o.ID <> ps.ID))
          AND (NOT COALESCE(IsIncludSample, 0) OR EXISTS (SELECT 1 FROM PanelistSurvey o
              WHERE FIND_IN_SET(o.SampleId, REPLACE(IncludeSampleIds, ' ', '')) > 0 AND o.PanelistId = ps.PanelistId))) q
    WHERE COALESCE(SampleSize, 0) <= 0 OR q.k <= SampleSize;
    UPDATE PanelistSurvey ps JOIN reinvite_rows r ON r.ID = ps.ID
    SET ps.ProjectId = ProjectId, ps.SampleId = SampleId, ps.SurveyUrl = r.SurveyUrl, ps.PanelStationUrl = r.PanelStationUrl,
        ps.PanelistSurveyStatus = 0, ps.IsEmailOpened = 0, ps.ModifiedDate = NOW();
    SELECT ps.PanelistId AS PanelistID, ps.UniqueId AS UniqueID, ps.SurveyUrl, ps.PanelStationUrl FROM PanelistSurvey ps
    JOIN reinvite_rows r ON r.ID = ps.ID ORDER BY ps.ID;
    DROP TEMPORARY TABLE reinvite_rows;
END //

-- The client's unused ids and links (ProjectDynamicLinkSave stores them), at most SampleSize; an id that an entry of
-- sample SampleID already carries as its UniqueID is left out.
CREATE PROCEDURE IdsAndLinkbyCientGet(IN ProjectID INT, IN SampleID INT, IN SampleSize INT)
BEGIN
    SELECT l.ID, l.DynamicLink, l.IDsLinkByClient FROM ProjectDynamicLink l
    WHERE l.ProjectId = ProjectID AND NOT COALESCE(l.IsUsed, 0)
      AND NOT EXISTS (SELECT 1 FROM PanelistSurvey ps WHERE ps.SampleId = SampleID AND ps.UniqueId = l.IDsLinkByClient)
    ORDER BY l.ID LIMIT SampleSize;
END //

-- Survey entry and routing
CREATE PROCEDURE IsEmailOpenedUpdateSurvey(IN UniqueID VARCHAR(100))
BEGIN
    UPDATE PanelistSurvey ps SET ps.IsEmailOpened = 1, ps.EmailOpenedDate = NOW() WHERE ps.UniqueId = UniqueID;
END //

-- T0: the samples of active projects the entry's panelist is not in yet; T1: that panelist.
CREATE PROCEDURE GetliveProjectsandSamples(IN UniqueID VARCHAR(100))
BEGIN
    DECLARE vPanelist INT DEFAULT (SELECT ps.PanelistId FROM PanelistSurvey ps WHERE ps.UniqueId = UniqueID ORDER BY ps.ID LIMIT 1);
    SELECT s.ProjectId AS ProjectID, s.ID AS SampleID FROM ProjectSample s JOIN Project p ON p.ID = s.ProjectId
    WHERE p.IsActive = 1 AND s.IsActive = 1 AND NOT EXISTS (SELECT 1 FROM PanelistSurvey o WHERE o.SampleId = s.ID AND o.PanelistId = vPanelist)
    ORDER BY s.ID;
    SELECT ps.PanelistId FROM PanelistSurvey ps WHERE ps.UniqueId = UniqueID ORDER BY ps.ID LIMIT 1;
END //

CREATE PROCEDURE PanelistSurveySaveRouting(IN PanelistID INT, IN UniqueID VARCHAR(100), IN SampleID INT, IN SurveyUrl VARCHAR(1000),
    IN PanelistStationUrl VARCHAR(1000), IN RoutedFromUniqueID VARCHAR(100))
BEGIN
    INSERT INTO PanelistSurvey (PanelistId, ProjectId, SampleId, UniqueId, SurveyUrl, PanelStationUrl, RoutedFromUniqueID, PanelistSurveyStatus, CreatedDate)
    VALUES (PanelistID, (SELECT s.ProjectId FROM ProjectSample s WHERE s.ID = SampleID), SampleID, UniqueID, SurveyUrl, PanelistStationUrl, RoutedFromUniqueID, 0, NOW());
END //

CREATE PROCEDURE SavePanelistIdsForRouting(IN PanelistIds LONGTEXT, IN SampleID INT)
BEGIN
    INSERT INTO RoutingPanelist (PanelistId, SampleId, CreatedDate)
    SELECT j.PanelistID, SampleID, NOW() FROM JSON_TABLE(PanelistIds, '$[*]' COLUMNS(PanelistID INT PATH '$.PanelistID')) j;
END //

-- Small look-ups
CREATE PROCEDURE GetProjectIDbySampleID(IN SampleID INT)
BEGIN
    SELECT s.ProjectId FROM ProjectSample s WHERE s.ID = SampleID;
END //

CREATE PROCEDURE GetMarketFromProject(IN ProjectID INT)
BEGIN
    SELECT p.MarketId FROM Project p WHERE p.ID = ProjectID;
END //

CREATE PROCEDURE GetSamplePointsfromID(IN SampleID INT, IN ProjectID INT)
BEGIN
    SELECT s.Points FROM ProjectSample s WHERE s.ID = SampleID AND (COALESCE(ProjectID, 0) = 0 OR s.ProjectId = ProjectID);
END //

CREATE PROCEDURE usp_projectexist(IN pid INT)
BEGIN
    SELECT IF(EXISTS (SELECT 1 FROM Project p WHERE p.ID = pid), '1', '0');
END //

CREATE PROCEDURE Sampledrawn(IN Sampleid INT)
BEGIN
    SELECT IF(EXISTS (SELECT 1 FROM PanelistSurvey ps WHERE ps.SampleId = Sampleid), '1', '0');
END //

CREATE PROCEDURE IsSampleEmailSchedule(IN SampleID INT)
BEGIN
    SELECT es.ID, es.EmailRowId, e.SampleId FROM EmailSchedule es JOIN Emails e ON e.ID = es.EmailRowId WHERE e.SampleId = SampleID ORDER BY es.ID;
END //

-- Pre-screeners, reminder criteria, release, notifications
CREATE PROCEDURE UpdatePreScreenerInProjectSample(IN PreScreenerId INT, IN ProjectId INT, IN SampleId INT, IN ModifiedBy INT, OUT ReturnId INT)
BEGIN
    UPDATE ProjectSample s SET s.PreScreenerId = PreScreenerId, s.ModifiedBy = ModifiedBy, s.ModifiedDate = NOW()
    WHERE s.ID = SampleId AND s.ProjectId = ProjectId;
    SET ReturnId = IF(EXISTS (SELECT 1 FROM ProjectSample s WHERE s.ID = SampleId AND s.ProjectId = ProjectId), SampleId, 0);
END //

CREATE PROCEDURE UpdatePreScreenerInMultipalProjectSample(IN PreScreenerId INT, IN ProjectId INT, IN ModifiedBy INT, OUT Result INT)
BEGIN
    UPDATE ProjectSample s SET s.PreScreenerId = PreScreenerId, s.ModifiedBy = ModifiedBy, s.ModifiedDate = NOW() WHERE s.ProjectId = ProjectId;
    SET Result = (SELECT COUNT(*) FROM ProjectSample s WHERE s.ProjectId = ProjectId);
END //

-- The reminder's mail row gets the id of its filter criteria, and the criteria the mail's reminder id
-- (SendOutReminderID for ReminderType 'SendOutReminder', else SampleReminderID) that GetFilterCriteriaForOthers reads.
CREATE PROCEDURE UpdateCriteriaOthers(IN EmailrowID INT, IN CriteriaOthersID INT, IN ReminderType VARCHAR(50))
BEGIN
    UPDATE Emails e SET e.CriteriaOthersID = CriteriaOthersID, e.ModifiedDate = NOW() WHERE e.ID = EmailrowID;
    UPDATE SelectionCriteriaOthers o JOIN Emails e ON e.ID = EmailrowID
    SET o.ReminderID = IF(ReminderType = 'SendOutReminder', e.SendOutReminderID, e.SampleReminderID), o.ModifiedDate = NOW()
    WHERE o.ID = CriteriaOthersID;
END //

-- Releases the sample's panelists who have no outcome yet.
CREATE PROCEDURE DeletePanelistSurveyForReleasePanelist(IN SampleID INT)
BEGIN
    DELETE ps FROM PanelistSurvey ps WHERE ps.SampleId = SampleID AND COALESCE(ps.PanelistSurveyStatus, 0) = 0;
END //

-- PanelistNotifications: the caller's rows with PanelistID and DeviceToken.
CREATE PROCEDURE PanelistNotificationsInsert(IN PanelistNotifications LONGTEXT, IN Message TEXT, IN SampleID INT)
BEGIN
    INSERT INTO PanelistNotifications (PanelistId, DeviceToken, Message, SampleId, CreatedDate)
    SELECT j.PanelistID, j.DeviceToken, Message, SampleID, NOW()
    FROM JSON_TABLE(PanelistNotifications, '$[*]' COLUMNS(PanelistID INT PATH '$.PanelistID', DeviceToken VARCHAR(300) PATH '$.DeviceToken')) j;
END //

DELIMITER ;
