DELIMITER //
-- The Get/Save that PanelistManager's child relation (Panelist.PanelistProfilingData) derives.
CREATE PROCEDURE PanelistProfilingDataGet(ID INT, PanelistId INT, QuestionId SMALLINT)
BEGIN
    SELECT d.* FROM PanelistProfilingData d
    WHERE (ID IS NULL OR d.ID = ID) AND (PanelistId IS NULL OR d.PanelistId = PanelistId) AND (QuestionId IS NULL OR d.QuestionId = QuestionId)
    ORDER BY d.ID;
END //

-- Also PanelistProfilingDataManager.PanelistProfileSave's bulk save: the table parameter @PanelistProfilingData
-- (JSON rows) instead of one row's values; a row with ID 0 replaces the panelist's answer to that question,
-- or is added; its PanelistId 0 takes the PanelistId parameter. The bulk save returns no rows.
CREATE PROCEDURE PanelistProfilingDataSave(ID INT, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT, ModifiedBy INT, IsActive BOOLEAN,
    Answer TEXT, Comments TEXT, PanelistId INT, QuestionId SMALLINT, PanelistProfilingData LONGTEXT)
BEGIN
    DECLARE vId INT DEFAULT ID;
    IF PanelistProfilingData IS NOT NULL THEN
        UPDATE PanelistProfilingData d JOIN JSON_TABLE(PanelistProfilingData, '$[*]' COLUMNS (ID INT PATH '$.ID', PanelistId INT PATH '$.PanelistId',
            QuestionId INT PATH '$.QuestionId', Answer TEXT PATH '$.Answer', Comments TEXT PATH '$.Comments', ModifiedBy INT PATH '$.ModifiedBy',
            ModifiedDate VARCHAR(30) PATH '$.ModifiedDate')) j
          ON (COALESCE(j.ID, 0) <> 0 AND d.ID = j.ID)
          OR (COALESCE(j.ID, 0) = 0 AND d.PanelistId = COALESCE(NULLIF(j.PanelistId, 0), PanelistId) AND d.QuestionId = j.QuestionId)
        SET d.Answer = j.Answer, d.Comments = COALESCE(j.Comments, d.Comments), d.ModifiedBy = j.ModifiedBy,
            d.ModifiedDate = IF(j.ModifiedDate > '1900', j.ModifiedDate, NOW());
        INSERT INTO PanelistProfilingData (PanelistId, QuestionId, Answer, Comments, CreatedBy, CreatedDate, IsActive)
        SELECT COALESCE(NULLIF(j.PanelistId, 0), PanelistId), j.QuestionId, j.Answer, j.Comments, j.CreatedBy, IF(j.CreatedDate > '1900', j.CreatedDate, NOW()), 1
        FROM JSON_TABLE(PanelistProfilingData, '$[*]' COLUMNS (ID INT PATH '$.ID', PanelistId INT PATH '$.PanelistId', QuestionId INT PATH '$.QuestionId',
            Answer TEXT PATH '$.Answer', Comments TEXT PATH '$.Comments', CreatedBy INT PATH '$.CreatedBy', CreatedDate VARCHAR(30) PATH '$.CreatedDate')) j
        WHERE COALESCE(j.ID, 0) = 0 AND NOT EXISTS (SELECT 1 FROM PanelistProfilingData d
            WHERE d.PanelistId = COALESCE(NULLIF(j.PanelistId, 0), PanelistId) AND d.QuestionId = j.QuestionId);
    ELSEIF vId IS NULL OR vId = 0 THEN
        INSERT INTO PanelistProfilingData (CreatedDate, CreatedBy, IsActive, Answer, Comments, PanelistId, QuestionId)
        VALUES (COALESCE(CreatedDate, NOW()), CreatedBy, COALESCE(IsActive, 1), Answer, Comments, PanelistId, QuestionId);
        SET vId = LAST_INSERT_ID();
    ELSE
        UPDATE PanelistProfilingData d SET d.ModifiedDate = COALESCE(ModifiedDate, NOW()), d.ModifiedBy = ModifiedBy, d.IsActive = COALESCE(IsActive, d.IsActive),
            d.Answer = Answer, d.Comments = Comments, d.PanelistId = PanelistId, d.QuestionId = QuestionId
        WHERE d.ID = vId;
    END IF;
    IF PanelistProfilingData IS NULL THEN
        SELECT d.* FROM PanelistProfilingData d WHERE d.ID = vId;
    END IF;
END //

-- PanelistProfileGetData: the active answers, by panelist and question.
CREATE PROCEDURE PanelistProfilingGetData(PanelistId INT, QuestionId SMALLINT)
BEGIN
    SELECT d.* FROM PanelistProfilingData d
    WHERE (PanelistId IS NULL OR d.PanelistId = PanelistId) AND (QuestionId IS NULL OR d.QuestionId = QuestionId) AND COALESCE(d.IsActive, 1) = 1
    ORDER BY d.ID;
END //

-- Registers a panelist for a campaign: the panelist with this e-mail (a new, not yet active one when there is none,
-- in the campaign's country), a PanelistCampaign row, and the answers. Also the core of the web registrations.
CREATE PROCEDURE PanelistCampaignDataSave(CampaignId INT, Email VARCHAR(200), FirstName VARCHAR(100), LastName VARCHAR(100), LanguageId INT,
    MobileNo VARCHAR(20), PanelistProfilingData LONGTEXT, OUT PanelistId INT, OUT PanelistCampaignId INT)
BEGIN
    SET PanelistId = (SELECT p.ID FROM Panelist p WHERE p.Email = Email ORDER BY p.ID LIMIT 1);
    IF PanelistId IS NULL THEN
        INSERT INTO Panelist (Email, FirstName, LastName, MobileNo, CountryId, LanguagePreference, CreatedDate, IsActive)
        SELECT Email, FirstName, LastName, MobileNo, (SELECT c.CountryId FROM Campaign c WHERE c.ID = CampaignId),
            COALESCE(LanguageId, (SELECT c.LanguageId FROM Campaign c WHERE c.ID = CampaignId)), NOW(), 0;
        SET PanelistId = LAST_INSERT_ID();
    END IF;
    INSERT INTO PanelistCampaign (PanelistId, CampaignId, CreatedDate, IsActive) VALUES (PanelistId, CampaignId, NOW(), 1);
    SET PanelistCampaignId = LAST_INSERT_ID();
    IF PanelistProfilingData IS NOT NULL THEN
        CALL PanelistProfilingDataSave(NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, PanelistId, NULL, PanelistProfilingData);
    END IF;
END //

-- Unscreened: panelists never activated, registered more than six months ago; their answers are removed.
CREATE PROCEDURE panelistprofilingdatadelete_unscreeneddata()
BEGIN
    DELETE d FROM PanelistProfilingData d JOIN Panelist p ON p.ID = d.PanelistId
    WHERE COALESCE(p.IsActive, 0) = 0 AND p.CreatedDate < NOW() - INTERVAL 6 MONTH;
END //

-- @PanelistIds: one-column rows (whatever the column's name); the best responders first, at most Count when Count > 0.
CREATE PROCEDURE PanelistByIdsGet(PanelistIds LONGTEXT, Count INT)
BEGIN
    DECLARE vLimit BIGINT DEFAULT IF(Count > 0, Count, 2147483647);
    SELECT p.ID AS PanelistId, p.ResponseRate, p.BucketId, b.Priority AS BucketPriority, b.IsIncluded AS IsBucketIncluded
    FROM Panelist p JOIN (SELECT DISTINCT j.ID FROM JSON_TABLE(PanelistIds, '$[*].*' COLUMNS (ID INT PATH '$')) j) i ON i.ID = p.ID
    LEFT JOIN Buckets b ON b.ID = p.BucketId
    ORDER BY COALESCE(p.ResponseRate, 0) DESC, p.ID
    LIMIT vLimit;
END //

-- CriteriaField: the Panelist column of an internal-fields criterion, NULL for a profile question.
CREATE FUNCTION CriteriaField(QuesionId INT, Category INT) RETURNS VARCHAR(100) READS SQL DATA
BEGIN
    IF Category = 4 OR EXISTS (SELECT 1 FROM QuestionCategory c WHERE c.ID = Category AND TRIM(c.CategoryName) = 'Internal Fields') THEN
        RETURN (SELECT REPLACE(COALESCE(NULLIF(f.ColumnName, ''), f.FieldName), '`', '') FROM InternalFields f WHERE f.ID = QuesionId);
    END IF;
    RETURN NULL;
END //

-- The criteria searches run the comparison fragment the C# code builds (GetQuestionType), e.g. "= 'Yes'",
-- "> cast('5' as int)", "Between 18 AND 30", "< convert(date,'31/12/2020',103)", " in ( 4,7)".
-- CriteriaPanelistSql turns its T-SQL forms into MariaDB's and gives the SELECT of the matching PanelistId rows, with
-- one placeholder for the question id: of the profile answers to the question, or, for the internal-fields category
-- (4), of the Panelist column that the InternalFields row names (ColumnName, else FieldName). A date answer is read
-- as d/m/y or as y-m-d. A multi-response answer (question type 6, 7 or 8) is a comma list: a positive comparison
-- must hold for one of its items, a negative one (!=, not ...) for all. An empty fragment matches nobody.
-- Used by PanelistByCriteriaGet and the reminder/count searches (PanelistProfilingDataManager.2.sql).
CREATE FUNCTION CriteriaPanelistSql(QuesionId INT, Answer TEXT, Category INT) RETURNS TEXT READS SQL DATA
BEGIN
    DECLARE vCond TEXT DEFAULT COALESCE(Answer, '');
    DECLARE vDate BOOLEAN;
    DECLARE vField VARCHAR(100) DEFAULT CriteriaField(QuesionId, Category);
    SET vCond = REGEXP_REPLACE(vCond, '(?i)convert\\(\\s*date\\s*,\\s*(\'[^\']*\')\\s*,\\s*103\\s*\\)', 'STR_TO_DATE(\\1,\'%d/%m/%Y\')');
    SET vCond = TRIM(REGEXP_REPLACE(vCond, '(?i)\\s+as\\s+int\\s*\\)', ' AS SIGNED)'));
    SET vDate = vCond LIKE '%STR_TO_DATE(%';
    IF vCond = '' THEN
        RETURN 'SELECT NULL AS PanelistId FROM DUAL WHERE ? IS NULL AND FALSE';
    END IF;
    IF vField IS NOT NULL THEN
        RETURN CONCAT('SELECT p.ID AS PanelistId FROM Panelist p WHERE ? IS NOT NULL AND ',
            IF(vDate, CONCAT('DATE(p.`', vField, '`)'), CONCAT('p.`', vField, '`')), ' ', vCond);
    END IF;
    RETURN CONCAT('SELECT d.PanelistId FROM PanelistProfilingData d, JSON_TABLE(',
        IF(EXISTS (SELECT 1 FROM Question q WHERE q.ID = QuesionId AND q.QuestionTypeId IN (6, 7, 8)),
            'CONCAT(''["'', REPLACE(REPLACE(COALESCE(d.Answer, ''''), ''"'', ''''), '','', ''","''), ''"]'')', 'JSON_ARRAY(d.Answer)'),
        ', ''$[*]'' COLUMNS (v TEXT PATH ''$'')) e WHERE d.QuestionId = ? GROUP BY d.PanelistId HAVING SUM(',
        IF(vDate, 'IF(TRIM(e.v) LIKE ''%/%'', STR_TO_DATE(TRIM(e.v), ''%d/%m/%Y''), DATE(TRIM(e.v)))', 'TRIM(e.v)'), ' ', vCond, ') ',
        IF(vCond REGEXP '(?i)^(!=|not )', '= COUNT(*)', '> 0'));
END //

-- The panelists matching one criterion, kept to each scope given (not 0 or NULL): the panelists of the sample or the
-- project (PanelistSurvey), of the campaign (PanelistCampaign), of the communiqué (EmailCommuniquePanelist) and of
-- the send-out (PanelistCampaign.SendOutPEId).
CREATE PROCEDURE CriteriaPanelistInScopeGet(QuesionId INT, Answer TEXT, Category INT, SampleId INT, ProjectId INT, CampaignId INT,
    EmailCommuniqueId INT, SendOutID INT)
BEGIN
    SET @crit_sql = CONCAT('SELECT DISTINCT m.PanelistId FROM (', CriteriaPanelistSql(QuesionId, Answer, Category),
        ') m JOIN (SELECT ? AS s, ? AS pj, ? AS c, ? AS e, ? AS so) k',
        ' WHERE (k.s = 0 OR m.PanelistId IN (SELECT ps.PanelistId FROM PanelistSurvey ps WHERE ps.SampleId = k.s))',
        ' AND (k.pj = 0 OR m.PanelistId IN (SELECT ps.PanelistId FROM PanelistSurvey ps WHERE ps.ProjectId = k.pj))',
        ' AND (k.c = 0 OR m.PanelistId IN (SELECT pc.PanelistId FROM PanelistCampaign pc WHERE pc.CampaignId = k.c))',
        ' AND (k.e = 0 OR m.PanelistId IN (SELECT cp.PanelistID FROM EmailCommuniquePanelist cp WHERE cp.EmailCommuniqueID = k.e))',
        ' AND (k.so = 0 OR m.PanelistId IN (SELECT pc.PanelistId FROM PanelistCampaign pc WHERE pc.SendOutPEId = k.so)) ORDER BY m.PanelistId');
    PREPARE crit FROM @crit_sql;
    EXECUTE crit USING QuesionId, COALESCE(SampleId, 0), COALESCE(ProjectId, 0), COALESCE(CampaignId, 0), COALESCE(EmailCommuniqueId, 0), COALESCE(SendOutID, 0);
    DEALLOCATE PREPARE crit;
END //

-- Panelists matching one criterion, of the campaign and the communiqué given. SampleId is taken as sent: the routing
-- lookup (GetSampleforPanelist) resolves a live sample's criteria by its id for a panelist not yet in that sample.
CREATE PROCEDURE PanelistByCriteriaGet(QuesionId INT, Answer TEXT, Category INT, SampleId INT, CampaignId INT, EmailCommuniqueId INT)
BEGIN
    CALL CriteriaPanelistInScopeGet(QuesionId, Answer, Category, 0, 0, CampaignId, EmailCommuniqueId, 0);
END //

-- The lookup for a project quota, whose panelists are those of the project (the caller sends its project as
-- ProjectQuotaId) and of the sample.
CREATE PROCEDURE PanelistByCriteriaGetInternalFields(QuesionId INT, Answer TEXT, Category INT, SampleId INT, ProjectQuotaId INT)
BEGIN
    CALL CriteriaPanelistInScopeGet(QuesionId, Answer, Category, SampleId, ProjectQuotaId, 0, 0, 0);
END //

-- @Answer: a bare comma list of cities; the panelists whose answer to the question, or for the internal-fields
-- category whose Panelist column, is one of them. SampleId is taken as sent, as by PanelistByCriteriaGet.
CREATE PROCEDURE PanelistByCitiesGet_new(QuesionId INT, Answer TEXT, Category INT, SampleId INT)
BEGIN
    DECLARE vField VARCHAR(100) DEFAULT CriteriaField(QuesionId, Category);
    SET @crit_sql = CONCAT('SELECT DISTINCT m.PanelistId FROM (', IF(vField IS NULL,
        'SELECT d.PanelistId, d.Answer AS v FROM PanelistProfilingData d WHERE d.QuestionId = ?',
        CONCAT('SELECT p.ID AS PanelistId, p.`', vField, '` AS v FROM Panelist p WHERE ? IS NOT NULL')),
        ') m WHERE FIND_IN_SET(TRIM(m.v), REPLACE(?, '', '', '','')) > 0 ORDER BY m.PanelistId');
    PREPARE crit FROM @crit_sql;
    EXECUTE crit USING QuesionId, Answer;
    DEALLOCATE PREPARE crit;
END //
DELIMITER ;
