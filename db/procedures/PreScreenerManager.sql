DELIMITER //
CREATE PROCEDURE PreScreenerSave(PreScreenerId INT, PreScreenerName VARCHAR(255), ProjectID INT, IsCloned BOOLEAN,
    ClonedPreScreenerID INT, IsActive BOOLEAN, PreScreenerTestLink VARCHAR(1000), PreScreenerLiveLink VARCHAR(1000),
    CreatedBy INT, ModifiedBy INT, OUT ReturnId INT)
BEGIN
    IF PreScreenerId IS NULL OR PreScreenerId = 0 THEN
        INSERT INTO PreScreener (PreScreenerName, ProjectID, IsCloned, ClonedPreScreenerID, IsActive, PreScreenerTestLink,
            PreScreenerLiveLink, CreatedBy, CreatedDate)
        VALUES (PreScreenerName, ProjectID, IsCloned, ClonedPreScreenerID, COALESCE(IsActive, 1), PreScreenerTestLink,
            PreScreenerLiveLink, CreatedBy, NOW());
        SET ReturnId = LAST_INSERT_ID();
    ELSE
        UPDATE PreScreener p SET p.PreScreenerName = PreScreenerName, p.ProjectID = ProjectID, p.IsCloned = IsCloned,
            p.ClonedPreScreenerID = ClonedPreScreenerID, p.IsActive = COALESCE(IsActive, p.IsActive),
            p.PreScreenerTestLink = COALESCE(PreScreenerTestLink, p.PreScreenerTestLink),
            p.PreScreenerLiveLink = COALESCE(PreScreenerLiveLink, p.PreScreenerLiveLink), p.ModifiedBy = ModifiedBy, p.ModifiedDate = NOW()
        WHERE p.PreScreenerID = PreScreenerId;
        SET ReturnId = PreScreenerId;
    END IF;
END //

CREATE PROCEDURE PreScreenerGet()
BEGIN
    SELECT p.* FROM PreScreener p ORDER BY p.PreScreenerID;
END //

CREATE PROCEDURE PreScreenerGetByName(PreScreenerName VARCHAR(255))
BEGIN
    SELECT p.* FROM PreScreener p
    WHERE PreScreenerName IS NULL OR p.PreScreenerName LIKE CONCAT('%', PreScreenerName, '%')
    ORDER BY p.PreScreenerID;
END //

-- With a panelist's unique id, only when that panelist's survey is in the pre-screener's project.
CREATE PROCEDURE PreScreenerGetByPreScreenerId(PrescreenerId INT, IsActive BOOLEAN, PanelistUniqueId VARCHAR(100))
BEGIN
    SELECT p.* FROM PreScreener p
    WHERE p.PreScreenerID = PrescreenerId AND (IsActive IS NULL OR COALESCE(p.IsActive, 1) = IsActive)
      AND (PanelistUniqueId IS NULL OR EXISTS (SELECT 1 FROM PanelistSurvey s
                                               WHERE s.UniqueId = PanelistUniqueId AND s.ProjectId = p.ProjectID));
END //

CREATE PROCEDURE PreScreenerGetByProjectId(ProjectID INT)
BEGIN
    SELECT p.* FROM PreScreener p WHERE p.ProjectID = ProjectID ORDER BY p.PreScreenerID;
END //

CREATE PROCEDURE GetActivePreScreenerByProjectId(ProjectID INT)
BEGIN
    SELECT p.* FROM PreScreener p WHERE p.ProjectID = ProjectID AND COALESCE(p.IsActive, 1) = 1 ORDER BY p.PreScreenerID;
END //

CREATE PROCEDURE PreScreenerXMLSave(PreScreenerXML TEXT, PreScreenerId INT, ModifiedBy INT, MarketId INT, OUT Result VARCHAR(8000))
BEGIN
    UPDATE PreScreener p SET p.PrescreenerXML = PreScreenerXML, p.MarketID = MarketId, p.ModifiedBy = ModifiedBy, p.ModifiedDate = NOW()
    WHERE p.PreScreenerID = PreScreenerId;
    SET Result = IF(ROW_COUNT() > 0, 'Saved', 'PreScreener not found');
END //

CREATE PROCEDURE PreScreenerGetByPanelistUniqueId(PanelistUniqueId VARCHAR(100))
BEGIN
    SELECT s.UniqueId AS PanelistUniqueId, s.SurveyUrl AS SurveyURL, FALSE AS IsExternalSample
    FROM PanelistSurvey s WHERE s.UniqueId = PanelistUniqueId ORDER BY s.ID DESC LIMIT 1;
END //

-- The panelist's survey row of the sample, then the external sample's partner link, if any.
CREATE PROCEDURE PreScreenerGetByExternalSampleId(SampleId INT, PanelistUid VARCHAR(100))
BEGIN
    SELECT s.UniqueId AS PanelistUniqueId, s.SurveyUrl AS SurveyURL, FALSE AS IsExternalSample
    FROM PanelistSurvey s WHERE s.SampleId = SampleId AND s.UniqueId = PanelistUid ORDER BY s.ID DESC LIMIT 1;
    SELECT e.PartnerUrl AS SurveyURL, e.UniqueidStatic AS UniqueId
    FROM ExternalSample e WHERE e.ID = SampleId AND e.PartnerUrl IS NOT NULL AND e.PartnerUrl <> '';
END //

CREATE PROCEDURE UpdatePreScreenerStatusInPanelistSurvey(StatusId INT, PanelistUniqueId VARCHAR(100), IsStartTime BOOLEAN, OUT ReturnId INT)
BEGIN
    UPDATE PanelistSurvey s SET s.PanelistSurveyStatus = StatusId, s.ModifiedDate = NOW(),
        s.StartTime = IF(IsStartTime, NOW(), s.StartTime), s.EndTime = IF(IsStartTime, s.EndTime, NOW())
    WHERE s.UniqueId = PanelistUniqueId;
    SELECT COALESCE(MAX(s.ID), 0) INTO ReturnId FROM PanelistSurvey s WHERE s.UniqueId = PanelistUniqueId;
END //

CREATE PROCEDURE SavePreScreenerTestingStatus(PanelistID INT, UniqueID VARCHAR(100), ProjectID INT, SampleID INT, StatusID INT,
    SurveyUrl VARCHAR(1000), OUT ReturnId INT)
BEGIN
    SELECT MAX(s.ID) INTO ReturnId FROM PanelistSurvey s WHERE s.UniqueId = UniqueID;
    IF ReturnId IS NULL THEN
        INSERT INTO PanelistSurvey (PanelistId, UniqueId, ProjectId, SampleId, PanelistSurveyStatus, SurveyUrl, StartTime, CreatedDate, IsActive)
        VALUES (PanelistID, UniqueID, ProjectID, SampleID, StatusID, SurveyUrl, NOW(), NOW(), 1);
        SET ReturnId = LAST_INSERT_ID();
    ELSE
        UPDATE PanelistSurvey s SET s.PanelistId = PanelistID, s.ProjectId = ProjectID, s.SampleId = SampleID,
            s.PanelistSurveyStatus = StatusID, s.SurveyUrl = SurveyUrl, s.ModifiedDate = NOW()
        WHERE s.ID = ReturnId;
    END IF;
END //
DELIMITER ;
