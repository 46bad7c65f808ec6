-- Procedures called by src/Manager/ProjectManager.cs.
-- Panelist survey status codes used here: 1 complete, 2 terminate, 3 quota full, 4 quality fail, 5 duplicate.
DELIMITER //

-- Projects (base Get/Save with AppendGetSetAfterProcName)
CREATE PROCEDURE ProjectSave(IN ID INT, IN StepID INT, IN UsersAllowAccess VARCHAR(1000), IN ProjectName VARCHAR(200), IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN)
BEGIN
    DECLARE vId INT DEFAULT ID;
    IF vId IS NULL OR vId = 0 THEN
        INSERT INTO Project (StepID, UsersAllowAccess, ProjectName, CreatedDate, ModifiedDate, CreatedBy, ModifiedBy, IsActive)
        VALUES (COALESCE(StepID, 0), UsersAllowAccess, ProjectName, COALESCE(CreatedDate, NOW()), ModifiedDate, CreatedBy, ModifiedBy, COALESCE(IsActive, 1));
        SET vId = LAST_INSERT_ID();
    ELSE
        UPDATE Project p SET p.StepID = COALESCE(StepID, 0), p.UsersAllowAccess = UsersAllowAccess, p.ProjectName = ProjectName, p.ModifiedDate = COALESCE(ModifiedDate, NOW()),
            p.ModifiedBy = ModifiedBy, p.IsActive = COALESCE(IsActive, p.IsActive) WHERE p.ID = vId;
    END IF;
    SELECT p.ID, p.ProjectName, COALESCE(p.StepID, 0) AS StepID, p.UsersAllowAccess, p.CreatedDate, p.ModifiedDate, p.CreatedBy, p.ModifiedBy, p.IsActive
    FROM Project p WHERE p.ID = vId;
END //

CREATE PROCEDURE ProjectGet(IN ID INT, IN StepID INT, IN CreatedBy INT, IN IsActive BOOLEAN)
BEGIN
    SELECT p.ID, p.ProjectName, COALESCE(p.StepID, 0) AS StepID, p.UsersAllowAccess, p.CreatedDate, p.ModifiedDate, p.CreatedBy, p.ModifiedBy, p.IsActive
    FROM Project p
    WHERE (ID IS NULL OR p.ID = ID) AND (StepID IS NULL OR p.StepID = StepID) AND (CreatedBy IS NULL OR p.CreatedBy = CreatedBy) AND (IsActive IS NULL OR p.IsActive = IsActive)
    ORDER BY p.ID DESC;
END //

-- Every value arrives as text; an empty one does not filter.
CREATE PROCEDURE ProjectGetFilter(IN ID VARCHAR(20), IN ProjectName VARCHAR(200), IN StepID VARCHAR(20), IN CreatedBy VARCHAR(20), IN MarketId VARCHAR(20), IN StatusId VARCHAR(20))
BEGIN
    SELECT p.ID, p.ProjectName, COALESCE(p.StepID, 0) AS StepID, p.UsersAllowAccess, p.CreatedDate, p.ModifiedDate, p.CreatedBy, p.ModifiedBy, p.IsActive
    FROM Project p
    WHERE (NULLIF(ID, '') IS NULL OR p.ID = ID) AND (NULLIF(ProjectName, '') IS NULL OR p.ProjectName LIKE CONCAT('%', ProjectName, '%'))
      AND (NULLIF(StepID, '') IS NULL OR p.StepID = StepID) AND (NULLIF(CreatedBy, '') IS NULL OR p.CreatedBy = CreatedBy)
      AND (NULLIF(MarketId, '') IS NULL OR p.MarketId = MarketId) AND (NULLIF(StatusId, '') IS NULL OR p.StatusId = StatusId)
    ORDER BY p.ID DESC;
END //

CREATE PROCEDURE SurveyTopicDetails()
BEGIN
    SELECT t.ID, t.SurveyTopicName FROM SurveyTopic t ORDER BY t.SurveyTopicName;
END //

CREATE PROCEDURE ProjectIDNameOnDashboardGet()
BEGIN
    SELECT p.ID, p.ProjectName, COALESCE(p.StepID, 0) AS StepID, p.UsersAllowAccess, p.CreatedBy FROM Project p ORDER BY p.ID DESC;
END //

CREATE PROCEDURE ProjectIDNameOnDashboardGetTest(IN chvSearchTerm VARCHAR(100))
BEGIN
    SELECT p.ID, p.ProjectName, COALESCE(p.StepID, 0) AS StepID, p.UsersAllowAccess, p.CreatedBy FROM Project p
    WHERE chvSearchTerm IS NULL OR p.ProjectName LIKE CONCAT('%', chvSearchTerm, '%') OR CAST(p.ID AS CHAR) = chvSearchTerm
    ORDER BY p.ID DESC;
END //

-- Project info and status flags
CREATE PROCEDURE GetProjectInformation(IN ProjectID INT)
BEGIN
    SELECT p.ID, p.ProjectName, p.MarketId, p.StatusId, p.RequiredCompletes, p.ClientSurveyURL, p.ProjectGroupID,
        (SELECT COUNT(*) FROM ProjectSample s WHERE s.ProjectId = p.ID) AS SampleCount
    FROM Project p WHERE p.ID = ProjectID;
END //

CREATE PROCEDURE GetProjectStatus(IN ProjectID INT)
BEGIN
    SELECT p.StatusId FROM Project p WHERE p.ID = ProjectID;
END //

CREATE PROCEDURE API_GetProjectStatus()
BEGIN
    SELECT p.ID AS ProjectId, p.ProjectName, p.StatusId FROM Project p ORDER BY p.ID;
END //

CREATE PROCEDURE Projectredirectscheck(IN ProjectID INT)
BEGIN
    SELECT COUNT(*) FROM ProjectRedirectLink r WHERE r.ProjectId = ProjectID;
END //

CREATE PROCEDURE GetDeDupeProject(IN ProjectID INT)
BEGIN
    SELECT p.DeDupeProjects FROM Project p WHERE p.ID = ProjectID;
END //

CREATE PROCEDURE CheckIfSampleDrawn(IN ProjectID INT)
BEGIN
    SELECT IF(EXISTS (SELECT 1 FROM PanelistSurvey ps WHERE ps.ProjectId = ProjectID), '1', '0');
END //

CREATE PROCEDURE IsProjectInEmailSchedule(IN ProjectID INT)
BEGIN
    SELECT es.ID, es.ProjectID FROM EmailSchedule es WHERE es.ProjectID = ProjectID;
END //

-- Status counts
CREATE PROCEDURE ProjectStatusCountOnList(IN ProjectStatusLive INT, IN ProjectStatusCompleted INT)
BEGIN
    SELECT COALESCE(SUM(p.StatusId = ProjectStatusLive), 0) AS LiveCount, COALESCE(SUM(p.StatusId = ProjectStatusCompleted), 0) AS CompletedCount, COUNT(*) AS TotalCount
    FROM Project p;
END //

CREATE PROCEDURE ProjectStatusCountByProjectID(IN ProjectId INT)
BEGIN
    SELECT ps.PanelistSurveyStatus AS StatusId, COUNT(*) AS Total FROM PanelistSurvey ps
    WHERE ps.ProjectId = ProjectId AND NOT COALESCE(ps.IsTestLink, 0) GROUP BY ps.PanelistSurveyStatus ORDER BY ps.PanelistSurveyStatus;
END //

CREATE PROCEDURE ProjectStatusCount_External_Internal_ByProjectID(IN ProjectId INT)
BEGIN
    SELECT ps.PanelistSurveyStatus AS StatusId, COUNT(*) AS Total FROM PanelistSurvey ps LEFT JOIN ProjectSample s ON s.ID = ps.SampleId
    WHERE ps.ProjectId = ProjectId AND NOT COALESCE(ps.IsTestLink, 0) AND NOT COALESCE(s.IsExternal, 0) GROUP BY ps.PanelistSurveyStatus ORDER BY ps.PanelistSurveyStatus;
    SELECT ps.PanelistSurveyStatus AS StatusId, COUNT(*) AS Total FROM PanelistSurvey ps JOIN ProjectSample s ON s.ID = ps.SampleId
    WHERE ps.ProjectId = ProjectId AND NOT COALESCE(ps.IsTestLink, 0) AND s.IsExternal GROUP BY ps.PanelistSurveyStatus ORDER BY ps.PanelistSurveyStatus;
END //

CREATE PROCEDURE ProjectStatusCountBySampleID(IN SampleID INT)
BEGIN
    SELECT ps.PanelistSurveyStatus AS StatusId, COUNT(*) AS Total FROM PanelistSurvey ps
    WHERE ps.SampleId = SampleID AND NOT COALESCE(ps.IsTestLink, 0) GROUP BY ps.PanelistSurveyStatus ORDER BY ps.PanelistSurveyStatus;
END //

CREATE PROCEDURE PanelistSurveyTestingCount(IN ProjectID INT)
BEGIN
    SELECT ps.PanelistSurveyStatus AS StatusId, COUNT(*) AS Total FROM PanelistSurvey ps
    WHERE ps.ProjectId = ProjectID AND ps.IsTestLink GROUP BY ps.PanelistSurveyStatus ORDER BY ps.PanelistSurveyStatus;
END //

-- Export panelists: the project's entries (of SampleId when given), with one column per question of the comma
-- list QuestionIds holding the panelist's active answers to it, named by the question's QuestionName (else its ID).
CREATE PROCEDURE PanelistToExcelGet(IN ProjectId INT, IN SampleId INT, IN QuestionIds TEXT)
BEGIN
    CALL Panelisttoexcelget_internalfields3(ProjectId, SampleId, QuestionIds, NULL);
END //

-- CategoryID keeps the listed questions of that category; for the internal-fields category (4) the ids are
-- InternalFields rows and each column is the Panelist column the row names (ColumnName, else FieldName).
CREATE PROCEDURE Panelisttoexcelget_internalfields3(IN ProjectId INT, IN SampleId INT, IN QuestionIds TEXT, IN CategoryID INT)
BEGIN
    DECLARE vIds TEXT DEFAULT REPLACE(COALESCE(QuestionIds, ''), ' ', '');
    DECLARE vCols TEXT;
    IF CategoryID = 4 OR EXISTS (SELECT 1 FROM QuestionCategory c WHERE c.ID = CategoryID AND TRIM(c.CategoryName) = 'Internal Fields') THEN
        SET vCols = (SELECT GROUP_CONCAT(CONCAT(', p.`', REPLACE(COALESCE(NULLIF(f.ColumnName, ''), f.FieldName), '`', ''), '` AS `',
            REPLACE(COALESCE(NULLIF(f.FieldName, ''), f.ColumnName), '`', ''), '`') ORDER BY FIND_IN_SET(f.ID, vIds) SEPARATOR '')
            FROM InternalFields f WHERE FIND_IN_SET(f.ID, vIds) > 0);
    ELSE
        SET vCols = (SELECT GROUP_CONCAT(CONCAT(', (SELECT GROUP_CONCAT(d.Answer ORDER BY d.ID) FROM PanelistProfilingData d',
            ' WHERE d.PanelistId = ps.PanelistId AND COALESCE(d.IsActive, 1) AND d.QuestionId = ', q.ID, ') AS `',
            REPLACE(COALESCE(NULLIF(q.QuestionName, ''), q.ID), '`', ''), '`') ORDER BY FIND_IN_SET(q.ID, vIds) SEPARATOR '')
            FROM Question q WHERE FIND_IN_SET(q.ID, vIds) > 0 AND (CategoryID IS NULL OR q.QuestionCategoryId = CategoryID));
    END IF;
    SET @excel_sql = CONCAT('SELECT ps.UniqueId, ps.PanelistId, ps.ProjectId, ps.SampleId, ps.PanelistSurveyStatus, ps.IPAddress, ps.CreatedDate',
        COALESCE(vCols, ''), ' FROM PanelistSurvey ps LEFT JOIN Panelist p ON p.ID = ps.PanelistId',
        ' WHERE ps.ProjectId = ? AND (COALESCE(?, 0) = 0 OR ps.SampleId = ?) ORDER BY ps.ID');
    PREPARE excelStmt FROM @excel_sql;
    EXECUTE excelStmt USING ProjectId, SampleId, SampleId;
    DEALLOCATE PREPARE excelStmt;
END //

CREATE PROCEDURE PanelistToExcelGetBySampleID(IN SampleID INT)
BEGIN
    SELECT ps.UniqueId, ps.PanelistId, ps.ProjectId, ps.SampleId, ps.PanelistSurveyStatus, ps.IPAddress, ps.CreatedDate FROM PanelistSurvey ps
    WHERE ps.SampleId = SampleID ORDER BY ps.ID;
END //

CREATE PROCEDURE PanelistToExcelExternalGetBySampleID(IN SampleID INT)
BEGIN
    SELECT ps.UniqueId, ps.ProjectId, ps.SampleId, ps.PanelistSurveyStatus, es.ExternalVendorId, ps.CreatedDate FROM PanelistSurvey ps
    JOIN ExternalSample es ON es.ProjectSampleId = ps.SampleId WHERE ps.SampleId = SampleID ORDER BY ps.ID;
END //

-- Sample overview, by project or by vendor key
CREATE PROCEDURE ProjectSampleOverviewGetByProjectID(IN ProjectId INT)
BEGIN
    SELECT s.ID AS SampleId, s.SampleName, s.Quota, COUNT(ps.ID) AS Sent, COALESCE(SUM(ps.PanelistSurveyStatus = 1), 0) AS Completes
    FROM ProjectSample s LEFT JOIN PanelistSurvey ps ON ps.SampleId = s.ID AND NOT COALESCE(ps.IsTestLink, 0)
    WHERE s.ProjectId = ProjectId GROUP BY s.ID, s.SampleName, s.Quota ORDER BY s.ID;
END //

CREATE PROCEDURE GetExtSampleforVendorProjectStatus(IN VendorKey VARCHAR(36), IN ProjectId INT, IN StatusId INT)
BEGIN
    SELECT es.ID, es.ProjectId, es.ProjectSampleId, es.SampleName, es.StatusId,
        (SELECT COUNT(*) FROM PanelistSurvey ps WHERE ps.SampleId = es.ProjectSampleId AND ps.PanelistSurveyStatus = 1) AS Completes
    FROM ExternalSample es JOIN Vendor v ON v.ID = es.ExternalVendorId
    WHERE v.VendorKey = VendorKey AND (ProjectId IS NULL OR es.ProjectId = ProjectId) AND (StatusId IS NULL OR es.StatusId = StatusId)
    ORDER BY es.ID;
END //

CREATE PROCEDURE GetExternalSampleforAPIVendors(IN VendorKey VARCHAR(36))
BEGIN
    CALL GetExtSampleforVendorProjectStatus(VendorKey, NULL, NULL);
END //

CREATE PROCEDURE GetExtSampleforVendorProject(IN VendorKey VARCHAR(36), IN ProjectId INT)
BEGIN
    CALL GetExtSampleforVendorProjectStatus(VendorKey, ProjectId, NULL);
END //

CREATE PROCEDURE GetExtSampleforVendorStatus(IN VendorKey VARCHAR(36), IN StatusId INT)
BEGIN
    CALL GetExtSampleforVendorProjectStatus(VendorKey, NULL, StatusId);
END //

-- The panelists of a vendor's samples in a project, by survey status.
CREATE PROCEDURE GetExternalSampleforAPIVendorsExport(IN VendorKey VARCHAR(36), IN Projectid INT, IN statusid INT)
BEGIN
    SELECT ps.UniqueId, ps.ProjectId, ps.SampleId, ps.PanelistSurveyStatus, ps.ModifiedDate
    FROM PanelistSurvey ps JOIN ExternalSample es ON es.ProjectSampleId = ps.SampleId JOIN Vendor v ON v.ID = es.ExternalVendorId
    WHERE v.VendorKey = VendorKey AND ps.ProjectId = Projectid AND (statusid IS NULL OR statusid = 0 OR ps.PanelistSurveyStatus = statusid)
    ORDER BY ps.ID;
END //

-- Sample quotas and criteria (the quota monitor rows)
CREATE PROCEDURE GetSamplesQuotaByProjectID(IN ProjectId INT)
BEGIN
    SELECT q.SampleId, SUM(q.Quota) AS Quota, SUM(q.AchievedCount) AS AchievedCount FROM ProjectQuotaDetails q
    WHERE q.ProjectId = ProjectId GROUP BY q.SampleId ORDER BY q.SampleId;
END //

CREATE PROCEDURE GetProjectQuotaByProjectID(IN ProjectId INT)
BEGIN
    SELECT q.QuotaId, q.QuotaType, SUM(q.Quota) AS Quota, SUM(q.AchievedCount) AS AchievedCount FROM ProjectQuotaDetails q
    WHERE q.ProjectId = ProjectId GROUP BY q.QuotaId, q.QuotaType ORDER BY q.QuotaId;
END //

CREATE PROCEDURE Getsamplequota(IN ProjectId INT)
BEGIN
    SELECT q.* FROM ProjectQuotaDetails q WHERE q.ProjectId = ProjectId ORDER BY q.SampleId, q.ID;
END //

CREATE PROCEDURE GetSampleCriteriaByProjectIDSampleID(IN ProjectId INT, IN SampleId INT)
BEGIN
    SELECT q.* FROM ProjectQuotaDetails q WHERE q.ProjectId = ProjectId AND q.SampleId = SampleId AND NOT COALESCE(q.QuotaType, 0) ORDER BY q.ID;
END //

CREATE PROCEDURE GetSampleNestedCriteriaByProjectIDSampleID(IN ProjectId INT, IN SampleId INT)
BEGIN
    SELECT q.* FROM ProjectQuotaDetails q WHERE q.ProjectId = ProjectId AND q.SampleId = SampleId AND q.QuotaType ORDER BY q.QuotaId, q.ID;
    SELECT q.QuotaId, SUM(q.Quota) AS Quota, SUM(q.AchievedCount) AS AchievedCount FROM ProjectQuotaDetails q
    WHERE q.ProjectId = ProjectId AND q.SampleId = SampleId AND q.QuotaType GROUP BY q.QuotaId ORDER BY q.QuotaId;
END //

CREATE PROCEDURE GetSampleCreteria(IN SampleID INT)
BEGIN
    SELECT sc.ID, sc.SampleId, sc.ProjectID, sc.CombinedFinalExpression FROM SelectionCriteria sc WHERE sc.SampleId = SampleID ORDER BY sc.ID;
END //

CREATE PROCEDURE GetFilterCriteriaForOthers(IN SampleID INT, IN ProjectID INT, IN CriteriaType INT, IN ReminderID INT)
BEGIN
    SELECT o.ID, o.SampleId, o.ProjectId, o.CriteriaType, o.CombinedFinalExpression, o.ReminderID FROM SelectionCriteriaOthers o
    WHERE o.SampleId = SampleID AND o.ProjectId = ProjectID AND o.CriteriaType = CriteriaType
      AND (ReminderID IS NULL OR ReminderID = 0 OR o.ReminderID = ReminderID) ORDER BY o.ID;
END //

-- Project quota monitor
CREATE PROCEDURE getProjectQuotaMonitorStatus(IN quotaid INT)
BEGIN
    SELECT IF(SUM(q.AchievedCount) >= SUM(q.Quota), 1, 0) FROM ProjectQuotaDetails q WHERE q.QuotaId = quotaid;
END //

CREATE PROCEDURE GetProjectQuotaMonitorDetailsProjectIDQuotaID(IN ProjectId INT, IN QuotaId INT, IN QuotaType BOOLEAN)
BEGIN
    SELECT q.* FROM ProjectQuotaDetails q
    WHERE q.ProjectId = ProjectId AND q.QuotaId = QuotaId AND (QuotaType IS NULL OR COALESCE(q.QuotaType, 0) = QuotaType) ORDER BY q.ID;
END //

CREATE PROCEDURE GetProjectQuotaMonitorCriteriaByProjectIDQuotaID(IN ProjectId INT, IN QuotaId INT)
BEGIN
    SELECT q.SampleId, q.QuestionID, q.AnswerChoiceId, q.Criteria, q.OperatorText, q.Options, q.QuestionCategoryId, q.CategoryName
    FROM ProjectQuotaDetails q WHERE q.ProjectId = ProjectId AND q.QuotaId = QuotaId ORDER BY q.ID;
END //

CREATE PROCEDURE DeleteProjectQuotaMonitorByProjectIDQuotaID(IN ProjectId INT, IN QuotaId INT)
BEGIN
    DELETE q FROM ProjectQuotaDetails q WHERE q.ProjectId = ProjectId AND q.QuotaId = QuotaId;
END //

-- The rows replace the quota's earlier rows.
CREATE PROCEDURE SaveProjectQuotaMonitorDetails(IN ProjectID INT, IN SampleID INT, IN QuotaId INT, IN ProjectQuotaDetailsType LONGTEXT)
BEGIN
    DELETE q FROM ProjectQuotaDetails q WHERE q.ProjectId = ProjectID AND q.QuotaId = QuotaId;
    INSERT INTO ProjectQuotaDetails (SampleId, AnswerChoiceId, QuestionID, Criteria, Options, AchievedCount, TotalPanelist, OperatorText, Quota, QlevelCount,
        QuestionCategoryId, CategoryName, TotalAchievedcount, ProjectId, QuotaId, QuotaType, CreatedDate)
    SELECT j.SampleId, j.AnswerChoiceId, j.QuestionID, j.Criteria, j.Options, j.AchievedCount, j.TotalPanelist, j.OperatorText, j.Quota, j.QlevelCount,
        j.QuestionCategoryId, j.CategoryName, j.TotalAchievedcount, ProjectID, QuotaId, TextBit(j.QuotaType), NOW()
    FROM JSON_TABLE(ProjectQuotaDetailsType, '$[*]' COLUMNS (
        SampleId INT PATH '$.SampleId', AnswerChoiceId VARCHAR(200) PATH '$.AnswerChoiceId', QuestionID VARCHAR(200) PATH '$.QuestionID',
        Criteria VARCHAR(1000) PATH '$.Criteria', Options VARCHAR(1000) PATH '$.Options', AchievedCount INT PATH '$.AchievedCount',
        TotalPanelist INT PATH '$.TotalPanelist', OperatorText VARCHAR(50) PATH '$.OperatorText', Quota INT PATH '$.Quota',
        QlevelCount INT PATH '$.QlevelCount', QuestionCategoryId INT PATH '$.QuestionCategoryId', CategoryName VARCHAR(200) PATH '$.CategoryName',
        TotalAchievedcount INT PATH '$.TotalAchievedcount', QuotaType VARCHAR(10) PATH '$.QuotaType')) j;
END //

-- Split pasted text into one row per piece
CREATE PROCEDURE PrcSplit(IN RowData LONGTEXT, IN SplitOn VARCHAR(10))
BEGIN
    WITH RECURSIVE parts (Data, Rest) AS (
        SELECT SUBSTRING_INDEX(RowData, SplitOn, 1), IF(LOCATE(SplitOn, RowData) > 0, SUBSTRING(RowData, LOCATE(SplitOn, RowData) + CHAR_LENGTH(SplitOn)), NULL)
        UNION ALL
        SELECT SUBSTRING_INDEX(parts.Rest, SplitOn, 1), IF(LOCATE(SplitOn, parts.Rest) > 0, SUBSTRING(parts.Rest, LOCATE(SplitOn, parts.Rest) + CHAR_LENGTH(SplitOn)), NULL)
        FROM parts WHERE parts.Rest IS NOT NULL)
    SELECT TRIM(parts.Data) AS Data FROM parts WHERE TRIM(parts.Data) <> '';
END //

-- Redirect and end-page links
CREATE PROCEDURE ReuseRedirectLinks(IN ProjectID INT, IN ProjectGroupID INT)
BEGIN
    SELECT r.ID, r.ProjectId, r.StatusId, r.RedirectUrl FROM ProjectRedirectLink r
    WHERE (ProjectID IS NULL OR r.ProjectId = ProjectID)
      AND (ProjectGroupID IS NULL OR r.ProjectId IN (SELECT p.ID FROM Project p WHERE p.ProjectGroupID = ProjectGroupID))
    ORDER BY r.ProjectId, r.StatusId;
END //

-- Copies the links of ProjectID to CloneProjectID, when given, and returns the target's links.
CREATE PROCEDURE CloneRedirectLinks(IN ProjectID INT, IN CloneProjectID INT)
BEGIN
    IF CloneProjectID IS NOT NULL AND CloneProjectID <> 0 THEN
        DELETE r FROM ProjectRedirectLink r WHERE r.ProjectId = CloneProjectID;
        INSERT INTO ProjectRedirectLink (ProjectId, StatusId, RedirectUrl, CreatedDate)
        SELECT CloneProjectID, r.StatusId, r.RedirectUrl, NOW() FROM ProjectRedirectLink r WHERE r.ProjectId = ProjectID;
    END IF;
    SELECT r.ID, r.ProjectId, r.StatusId, r.RedirectUrl FROM ProjectRedirectLink r
    WHERE r.ProjectId = COALESCE(NULLIF(CloneProjectID, 0), ProjectID) ORDER BY r.StatusId;
END //

CREATE PROCEDURE ReuseExistingProjectSRF(IN ProjectID INT)
BEGIN
    SELECT p.ID, p.ProjectName, p.MarketId, p.RequiredCompletes, p.ClientSurveyURL, p.DeDupeProjects FROM Project p WHERE p.ID = ProjectID;
END //

CREATE PROCEDURE Getendpagelinksbyproject(IN Projectid INT)
BEGIN
    SELECT r.StatusId, r.RedirectUrl FROM ProjectRedirectLink r WHERE r.ProjectId = Projectid ORDER BY r.StatusId;
END //

CREATE PROCEDURE GetProjectLinkbyID(IN ProjectID INT)
BEGIN
    SELECT s.ID AS SampleId, s.SampleName, s.SurveyUrl, p.ClientSurveyURL FROM ProjectSample s JOIN Project p ON p.ID = s.ProjectId
    WHERE s.ProjectId = ProjectID ORDER BY s.ID;
END //

CREATE PROCEDURE ClientSurveyURLUpdate(IN ProjectID INT, IN URL VARCHAR(1000))
BEGIN
    UPDATE Project p SET p.ClientSurveyURL = URL, p.ModifiedDate = NOW() WHERE p.ID = ProjectID;
END //

-- Routing a panelist to a survey
CREATE PROCEDURE RoutingSurvey(IN UniqueID VARCHAR(50))
BEGIN
    SELECT COALESCE(ps.SurveyUrl, s.SurveyUrl) FROM PanelistSurvey ps LEFT JOIN ProjectSample s ON s.ID = ps.SampleId
    WHERE ps.UniqueId = UniqueID LIMIT 1;
END //

-- The open surveys of the panelist that owns UniqueID.
CREATE PROCEDURE RoutingSurvey_new(IN UniqueID VARCHAR(50))
BEGIN
    SELECT o.UniqueId, o.ProjectId, o.SampleId, COALESCE(o.SurveyUrl, s.SurveyUrl) AS SurveyUrl
    FROM PanelistSurvey me JOIN PanelistSurvey o ON o.PanelistId = me.PanelistId LEFT JOIN ProjectSample s ON s.ID = o.SampleId
    WHERE me.UniqueId = UniqueID AND COALESCE(o.PanelistSurveyStatus, 0) = 0 ORDER BY o.ID;
END //

CREATE PROCEDURE GetPanelistType(IN UniqueID VARCHAR(50), IN ProjectID INT)
BEGIN
    SELECT IF(COALESCE(s.IsExternal, 0), 'External', 'Internal') FROM PanelistSurvey ps LEFT JOIN ProjectSample s ON s.ID = ps.SampleId
    WHERE ps.UniqueId = UniqueID AND ps.ProjectId = ProjectID LIMIT 1;
END //

CREATE PROCEDURE GETSurveyUrl(IN SampleID INT)
BEGIN
    SELECT s.ID AS SampleId, s.SurveyUrl FROM ProjectSample s WHERE s.ID = SampleID;
END //

CREATE PROCEDURE GetSurveyurlbyuniquied(IN Uniqueid VARCHAR(50))
BEGIN
    SELECT ps.UniqueId, ps.SampleId, COALESCE(ps.SurveyUrl, s.SurveyUrl) AS SurveyUrl FROM PanelistSurvey ps LEFT JOIN ProjectSample s ON s.ID = ps.SampleId
    WHERE ps.UniqueId = Uniqueid;
END //

-- Completes against the quota of the sample that UniqueID belongs to.
CREATE PROCEDURE testing_ProjectUrl(IN UniqueID VARCHAR(50))
BEGIN
    SELECT s.ID AS SampleId, s.Quota, s.SurveyUrl,
        (SELECT COUNT(*) FROM PanelistSurvey c WHERE c.SampleId = s.ID AND c.PanelistSurveyStatus = 1) AS Completes
    FROM PanelistSurvey ps JOIN ProjectSample s ON s.ID = ps.SampleId WHERE ps.UniqueId = UniqueID;
END //

CREATE PROCEDURE SampleIDByUniqueIDGet(IN uniqueID VARCHAR(50))
BEGIN
    SELECT ps.SampleId FROM PanelistSurvey ps WHERE ps.UniqueId = uniqueID LIMIT 1;
END //

-- Recording a survey entry (every value arrives as text)
CREATE PROCEDURE PanelistSurveySave(IN UniqueID VARCHAR(50), IN PanelistID VARCHAR(20), IN SurveyUrl VARCHAR(1000), IN ProjectID VARCHAR(20), IN SampleID VARCHAR(20),
    IN Mode VARCHAR(20), IN ClientUrl VARCHAR(1000), IN BrowserNameVersion VARCHAR(200), IN BrowserExtraInfo VARCHAR(1000), IN IsMobilebrowser VARCHAR(10))
BEGIN
    DECLARE vMobile BOOLEAN DEFAULT LOWER(IsMobilebrowser) IN ('1', 'true');
    IF EXISTS (SELECT 1 FROM PanelistSurvey ps WHERE ps.UniqueId = UniqueID) THEN
        UPDATE PanelistSurvey ps SET ps.SurveyUrl = SurveyUrl, ps.Mode = Mode, ps.ClientUrl = ClientUrl, ps.BrowserNameVersion = BrowserNameVersion,
            ps.BrowserExtraInfo = BrowserExtraInfo, ps.IsMobilebrowser = vMobile, ps.ModifiedDate = NOW()
        WHERE ps.UniqueId = UniqueID;
    ELSE
        INSERT INTO PanelistSurvey (UniqueId, PanelistId, SurveyUrl, ProjectId, SampleId, Mode, ClientUrl, BrowserNameVersion, BrowserExtraInfo, IsMobilebrowser, CreatedDate)
        VALUES (UniqueID, NULLIF(PanelistID, ''), SurveyUrl, NULLIF(ProjectID, ''), NULLIF(SampleID, ''), Mode, ClientUrl, BrowserNameVersion, BrowserExtraInfo, vMobile, NOW());
    END IF;
    SELECT 'Success';
END //

CREATE PROCEDURE PanelistSurveyIPAddresssave(IN Uniqueid VARCHAR(50), IN IPAddress VARCHAR(50))
BEGIN
    UPDATE PanelistSurvey ps SET ps.IPAddress = IPAddress WHERE ps.UniqueId = Uniqueid;
END //

CREATE PROCEDURE PanelistSurveyPreviouspageurlsave(IN Uniqueid VARCHAR(50), IN Previouspage VARCHAR(1000), IN Ishttps BOOLEAN)
BEGIN
    UPDATE PanelistSurvey ps SET ps.Previouspage = Previouspage, ps.Ishttps = Ishttps WHERE ps.UniqueId = Uniqueid;
END //

-- The survey outcome. The project completes when this complete (status 1) brings its completes to RequiredCompletes.
CREATE PROCEDURE ProjectStatusupdate(IN UniqueID VARCHAR(50), IN StatusID INT, IN ProjectNID INT, OUT IsProjectComplete BOOLEAN)
BEGIN
    DECLARE vOld INT;
    DECLARE vProject INT;
    DECLARE vRequired INT;
    SET IsProjectComplete = 0;
    SELECT ps.PanelistSurveyStatus, ps.ProjectId INTO vOld, vProject FROM PanelistSurvey ps
    WHERE ps.UniqueId = UniqueID AND (ProjectNID IS NULL OR ProjectNID = 0 OR ps.ProjectId = ProjectNID) LIMIT 1;
    UPDATE PanelistSurvey ps SET ps.PanelistSurveyStatus = StatusID, ps.ModifiedDate = NOW() WHERE ps.UniqueId = UniqueID AND ps.ProjectId = vProject;
    IF StatusID = 1 AND COALESCE(vOld, 0) <> 1 THEN
        SELECT p.RequiredCompletes INTO vRequired FROM Project p WHERE p.ID = vProject;
        IF vRequired > 0 AND vRequired = (SELECT COUNT(*) FROM PanelistSurvey c WHERE c.ProjectId = vProject AND c.PanelistSurveyStatus = 1 AND NOT COALESCE(c.IsTestLink, 0)) THEN
            SET IsProjectComplete = 1;
        END IF;
    END IF;
    SELECT ps.UniqueId, ps.PanelistId, ps.ProjectId, ps.SampleId, ps.PanelistSurveyStatus, ps.ClientUrl, p.ProjectName
    FROM PanelistSurvey ps JOIN Project p ON p.ID = ps.ProjectId WHERE ps.UniqueId = UniqueID AND ps.ProjectId = vProject;
END //

-- Same row as ProjectStatusupdate without storing anything; column 5 tells whether the entry is still open.
CREATE PROCEDURE ProjectStatusupdateValidation(IN UniqueID VARCHAR(50), IN StatusID INT, IN ProjectNID INT)
BEGIN
    SELECT ps.UniqueId, ps.PanelistId, ps.ProjectId, ps.SampleId, ps.PanelistSurveyStatus, IF(COALESCE(ps.PanelistSurveyStatus, 0) = 0, 1, 0) AS IsValid, p.ProjectName
    FROM PanelistSurvey ps JOIN Project p ON p.ID = ps.ProjectId
    WHERE ps.UniqueId = UniqueID AND (ProjectNID IS NULL OR ProjectNID = 0 OR ps.ProjectId = ProjectNID);
END //

-- Rows of UniqueID and StatusID.
CREATE PROCEDURE PanelistSurveyStatusupdate(IN PanelistSurveyStatusTable LONGTEXT)
BEGIN
    UPDATE PanelistSurvey ps JOIN JSON_TABLE(PanelistSurveyStatusTable, '$[*]' COLUMNS (UniqueID VARCHAR(50) PATH '$.UniqueID', StatusID INT PATH '$.StatusID')) j
        ON j.UniqueID = ps.UniqueId
    SET ps.PanelistSurveyStatus = j.StatusID, ps.ModifiedDate = NOW();
    SELECT ps.UniqueId, ps.ProjectId, ps.PanelistSurveyStatus FROM PanelistSurvey ps
    JOIN JSON_TABLE(PanelistSurveyStatusTable, '$[*]' COLUMNS (UniqueID VARCHAR(50) PATH '$.UniqueID')) j ON j.UniqueID = ps.UniqueId;
END //

CREATE PROCEDURE usp_panelistsurveydatacapture(IN UniqueID VARCHAR(50), IN StatusID INT, IN ProjectNID INT, IN QId VARCHAR(50), IN Ansid VARCHAR(50), IN sampletype VARCHAR(50))
BEGIN
    INSERT INTO PanelistSurveyData (UniqueId, StatusId, ProjectId, QId, Ansid, SampleType, CreatedDate)
    VALUES (UniqueID, StatusID, ProjectNID, QId, Ansid, sampletype, NOW());
END //

-- The vendor's return link for the outcome.
CREATE PROCEDURE GetUrlForExternalsample(IN UniqueID VARCHAR(50), IN StatusID INT)
BEGIN
    SELECT CASE StatusID WHEN 1 THEN es.ExternalVendorCompletesLink WHEN 2 THEN es.ExternalVendorTerminatesLink WHEN 3 THEN es.ExternalVendorQuotaFullLink
        WHEN 4 THEN es.clientqualityfail WHEN 5 THEN es.panelduplicatelink END
    FROM PanelistSurvey ps JOIN ExternalSample es ON es.ProjectSampleId = ps.SampleId WHERE ps.UniqueId = UniqueID LIMIT 1;
END //

-- Survey status and finishing page
CREATE PROCEDURE GetSurveySatus(IN UniqueID VARCHAR(50))
BEGIN
    SELECT ps.UniqueId, ps.ProjectId, ps.SampleId, ps.PanelistSurveyStatus, p.ProjectName, p.MarketId
    FROM PanelistSurvey ps JOIN Project p ON p.ID = ps.ProjectId WHERE ps.UniqueId = UniqueID;
END //

CREATE PROCEDURE GetSurveySatus_Ismobile(IN UniqueID VARCHAR(50), IN MobiledeviceManufac VARCHAR(100), IN MobiledeviceModel VARCHAR(100), IN UA_string VARCHAR(1000), IN IsMobAppClick BOOLEAN)
BEGIN
    UPDATE PanelistSurvey ps SET ps.MobiledeviceManufac = MobiledeviceManufac, ps.MobiledeviceModel = MobiledeviceModel, ps.UA_string = UA_string,
        ps.IsMobAppClick = COALESCE(IsMobAppClick, ps.IsMobAppClick) WHERE ps.UniqueId = UniqueID;
    CALL GetSurveySatus(UniqueID);
END //

CREATE PROCEDURE GetFinishingPageTemplate(IN UniqueID VARCHAR(50), IN TemplateTypeID INT)
BEGIN
    SELECT t.TemplateContent FROM PanelistSurvey ps JOIN Project p ON p.ID = ps.ProjectId
    JOIN FinishingPageTemplate t ON t.MarketID = p.MarketId AND t.TemplateType = TemplateTypeID
    WHERE ps.UniqueId = UniqueID ORDER BY t.ID DESC LIMIT 1;
END //

-- Panelist validation: entries of the same project from the same IP address
CREATE PROCEDURE Uservalidationstatusget(IN Uniqueid VARCHAR(50))
BEGIN
    SELECT ps.UniqueId, ps.PanelistSurveyStatus, ps.IPAddress,
        (SELECT COUNT(*) FROM PanelistSurvey o WHERE o.ProjectId = ps.ProjectId AND o.IPAddress = ps.IPAddress AND o.ID <> ps.ID) AS SameIPCount
    FROM PanelistSurvey ps WHERE ps.UniqueId = Uniqueid;
END //

CREATE PROCEDURE Surveyvalidationterminates(IN Uniqueid VARCHAR(50))
BEGIN
    UPDATE PanelistSurvey ps SET ps.PanelistSurveyStatus = 2, ps.ModifiedDate = NOW() WHERE ps.UniqueId = Uniqueid;
END //

CREATE PROCEDURE PanelistsurveytestingGet(IN ProjectID INT, IN UniqueID VARCHAR(50))
BEGIN
    SELECT COUNT(*) FROM PanelistSurvey ps
    WHERE ps.UniqueId = UniqueID AND ps.IsTestLink AND (ProjectID IS NULL OR ProjectID = 0 OR ps.ProjectId = ProjectID);
END //

-- Project groups
CREATE PROCEDURE ProjectGroupIDGet()
BEGIN
    SELECT COALESCE(MAX(p.ProjectGroupID), 0) + 1 FROM Project p;
END //

CREATE PROCEDURE ProjectGroupIDGetAll(IN projectgroupid INT)
BEGIN
    SELECT p.ProjectGroupID, p.ID, p.ProjectName, p.MarketId FROM Project p
    WHERE p.ProjectGroupID IS NOT NULL AND (projectgroupid IS NULL OR p.ProjectGroupID = projectgroupid) ORDER BY p.ProjectGroupID, p.ID;
END //

CREATE PROCEDURE validatemarketforGroupid(IN marketid INT, IN projectgroupid INT)
BEGIN
    SELECT p.ID FROM Project p WHERE p.ProjectGroupID = projectgroupid AND p.MarketId = marketid;
END //

CREATE PROCEDURE API_Ratecardget(IN IR INT, IN LOI INT, IN Speciality INT)
BEGIN
    SELECT r.Rate FROM RateCard r WHERE r.IR = IR AND r.LOI = LOI AND r.Speciality = Speciality ORDER BY r.ID DESC LIMIT 1;
END //

-- The addresses of the users with access to the project and of its creator, each followed by a comma.
CREATE PROCEDURE SMEmailIDsGet(IN ProjectID INT)
BEGIN
    SELECT GROUP_CONCAT(CONCAT(u.Email, ',') ORDER BY u.ID SEPARATOR '') FROM Project p
    JOIN User u ON FIND_IN_SET(u.ID, p.UsersAllowAccess) OR u.ID = p.CreatedBy
    WHERE p.ID = ProjectID AND COALESCE(u.Email, '') <> '';
END //

-- EmailTemplateGet (the completion mail's template by name) is in EmailTemplateManager.sql.

DELIMITER ;
