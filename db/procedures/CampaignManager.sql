DELIMITER //
-- Generic Get/Save of BaseParentChildEntity<Campaign> (AppendGetSetAfterProcName): every Campaign property
-- is a parameter; the display-only ones (MarketName, VendorName, CampaignType, Creator,
-- BudgetUtilisationInPercent) are not stored. An update keeps the columns a save leaves out (NULL).
CREATE PROCEDURE CampaignGet(IN ID INT, IN CampaignName VARCHAR(250), IN MarketId INT, IN CampaignTypeId INT, IN IsActive BOOLEAN)
BEGIN
    SELECT c.*, m.MarketName, v.VendorName FROM Campaign c
    LEFT JOIN Market m ON m.ID = c.MarketId LEFT JOIN Vendor v ON v.ID = c.VendorId
    WHERE (ID IS NULL OR c.ID = ID) AND (CampaignName IS NULL OR c.CampaignName = CampaignName)
      AND (MarketId IS NULL OR c.MarketId = MarketId) AND (CampaignTypeId IS NULL OR c.CampaignTypeId = CampaignTypeId)
      AND (IsActive IS NULL OR c.IsActive = IsActive)
    ORDER BY c.ID;
END //
CREATE PROCEDURE CampaignSave(IN ID INT, IN CampaignName VARCHAR(250), IN MarketId INT, IN MarketName VARCHAR(100), IN VendorId INT,
    IN VendorName VARCHAR(250), IN CampaignTypeId INT, IN CampaignType VARCHAR(100), IN LeadsRequired INT, IN Cpa DECIMAL(18,2),
    IN Loi SMALLINT, IN CampaignStartDate DATETIME, IN CampaignEndDate DATETIME, IN RecruitmentType VARCHAR(100),
    IN QualityFollowUp BOOLEAN, IN PreScreener VARCHAR(250), IN PreScreenerUrl VARCHAR(500), IN SurveyLinkUrl VARCHAR(500),
    IN ClientLink VARCHAR(500), IN CampaignURL VARCHAR(500), IN Status VARCHAR(50), IN PixelCode TEXT, IN Points INT,
    IN CampaignXML LONGTEXT, IN Creator VARCHAR(200), IN CampaignThemeId INT, IN BudgetUtilisationInPercent DECIMAL(18,2),
    IN UtmSource VARCHAR(250), IN UtmMedium VARCHAR(250), IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT,
    IN ModifiedBy INT, IN IsActive BOOLEAN, IN TotalBudget DECIMAL(18,2), IN CampaignDescription TEXT, IN CountryId INT,
    IN LanguageId INT, IN IsQualityFollowUp BOOLEAN, IN StatusId TINYINT, IN IsPopProfilerEnable BOOLEAN)
BEGIN
    DECLARE savedId INT DEFAULT ID;
    IF ID IS NULL OR ID = 0 THEN
        INSERT INTO Campaign (CampaignName, MarketId, VendorId, CampaignTypeId, LeadsRequired, Cpa, Loi, CampaignStartDate,
            CampaignEndDate, RecruitmentType, QualityFollowUp, PreScreener, PreScreenerUrl, SurveyLinkUrl, ClientLink, CampaignURL,
            Status, PixelCode, Points, CampaignXML, CampaignThemeId, UTMSource, UTMMedium, CreatedDate, ModifiedDate, CreatedBy,
            ModifiedBy, IsActive, TotalBudget, CampaignDescription, CountryId, LanguageId, IsQualityFollowUp, StatusId, IsPopProfilerEnable)
        VALUES (CampaignName, MarketId, VendorId, CampaignTypeId, LeadsRequired, Cpa, Loi, CampaignStartDate,
            CampaignEndDate, RecruitmentType, QualityFollowUp, PreScreener, PreScreenerUrl, SurveyLinkUrl, ClientLink, CampaignURL,
            Status, PixelCode, Points, CampaignXML, CampaignThemeId, UtmSource, UtmMedium, COALESCE(CreatedDate, NOW()), ModifiedDate,
            CreatedBy, ModifiedBy, COALESCE(IsActive, 1), TotalBudget, CampaignDescription, CountryId, LanguageId, IsQualityFollowUp,
            StatusId, IsPopProfilerEnable);
        SET savedId = LAST_INSERT_ID();
    ELSE
        UPDATE Campaign c SET c.CampaignName = COALESCE(CampaignName, c.CampaignName), c.MarketId = COALESCE(MarketId, c.MarketId),
            c.VendorId = COALESCE(VendorId, c.VendorId), c.CampaignTypeId = COALESCE(CampaignTypeId, c.CampaignTypeId),
            c.LeadsRequired = COALESCE(LeadsRequired, c.LeadsRequired), c.Cpa = COALESCE(Cpa, c.Cpa), c.Loi = COALESCE(Loi, c.Loi),
            c.CampaignStartDate = COALESCE(CampaignStartDate, c.CampaignStartDate), c.CampaignEndDate = COALESCE(CampaignEndDate, c.CampaignEndDate),
            c.RecruitmentType = COALESCE(RecruitmentType, c.RecruitmentType), c.QualityFollowUp = COALESCE(QualityFollowUp, c.QualityFollowUp),
            c.PreScreener = COALESCE(PreScreener, c.PreScreener), c.PreScreenerUrl = COALESCE(PreScreenerUrl, c.PreScreenerUrl),
            c.SurveyLinkUrl = COALESCE(SurveyLinkUrl, c.SurveyLinkUrl), c.ClientLink = COALESCE(ClientLink, c.ClientLink),
            c.CampaignURL = COALESCE(CampaignURL, c.CampaignURL), c.Status = COALESCE(Status, c.Status),
            c.PixelCode = COALESCE(PixelCode, c.PixelCode), c.Points = COALESCE(Points, c.Points),
            c.CampaignXML = COALESCE(CampaignXML, c.CampaignXML), c.CampaignThemeId = COALESCE(CampaignThemeId, c.CampaignThemeId),
            c.UTMSource = COALESCE(UtmSource, c.UTMSource), c.UTMMedium = COALESCE(UtmMedium, c.UTMMedium),
            c.ModifiedDate = COALESCE(ModifiedDate, NOW()), c.ModifiedBy = COALESCE(ModifiedBy, c.ModifiedBy),
            c.IsActive = COALESCE(IsActive, c.IsActive), c.TotalBudget = COALESCE(TotalBudget, c.TotalBudget),
            c.CampaignDescription = COALESCE(CampaignDescription, c.CampaignDescription), c.CountryId = COALESCE(CountryId, c.CountryId),
            c.LanguageId = COALESCE(LanguageId, c.LanguageId), c.IsQualityFollowUp = COALESCE(IsQualityFollowUp, c.IsQualityFollowUp),
            c.StatusId = COALESCE(StatusId, c.StatusId), c.IsPopProfilerEnable = COALESCE(IsPopProfilerEnable, c.IsPopProfilerEnable)
        WHERE c.ID = ID;
    END IF;
    SELECT c.* FROM Campaign c WHERE c.ID = savedId;
END //
-- A row's Question is stored as its QuestionId (CampaignManager maps CampaignQuestionnaire.Question to the
-- Question row with that ID), next to its page, place and display expression.
CREATE PROCEDURE CampaignQuestionnaireGet(IN ID INT, IN CampaignId INT)
BEGIN
    SELECT q.ID, q.CampaignId, q.QuestionId, COALESCE(q.PageNumber, 0) AS PageNumber, COALESCE(q.Sequence, 0) AS Sequence,
        q.DisplayExpression, q.CreatedDate, q.ModifiedDate, q.CreatedBy, q.ModifiedBy, q.IsActive
    FROM CampaignQuestionnaire q WHERE (ID IS NULL OR q.ID = ID) AND (CampaignId IS NULL OR q.CampaignId = CampaignId)
    ORDER BY q.PageNumber, q.Sequence, q.ID;
END //
CREATE PROCEDURE CampaignQuestionnaireSave(IN ID INT, IN QuestionId INT, IN CampaignId INT, IN PageNumber TINYINT, IN Sequence TINYINT,
    IN DisplayExpression TEXT, IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN)
BEGIN
    DECLARE savedId INT DEFAULT ID;
    IF ID IS NULL OR ID = 0 THEN
        INSERT INTO CampaignQuestionnaire (CampaignId, QuestionId, PageNumber, Sequence, DisplayExpression, CreatedDate, ModifiedDate, CreatedBy, ModifiedBy, IsActive)
        VALUES (CampaignId, QuestionId, PageNumber, Sequence, DisplayExpression, COALESCE(CreatedDate, NOW()), ModifiedDate, CreatedBy, ModifiedBy, COALESCE(IsActive, 1));
        SET savedId = LAST_INSERT_ID();
    ELSE
        UPDATE CampaignQuestionnaire q SET q.CampaignId = CampaignId, q.QuestionId = QuestionId, q.PageNumber = PageNumber, q.Sequence = Sequence,
            q.DisplayExpression = DisplayExpression, q.ModifiedDate = COALESCE(ModifiedDate, NOW()), q.ModifiedBy = ModifiedBy,
            q.IsActive = COALESCE(IsActive, q.IsActive)
        WHERE q.ID = ID;
    END IF;
    SELECT q.* FROM CampaignQuestionnaire q WHERE q.ID = savedId;
END //

-- One campaign attribute each.
CREATE PROCEDURE CampaignUrlSave(IN ID INT, IN CampaignUrl VARCHAR(500))
BEGIN
    UPDATE Campaign c SET c.CampaignURL = CampaignUrl, c.ModifiedDate = NOW() WHERE c.ID = ID;
END //
CREATE PROCEDURE CampaignClientLinkSave(IN ID INT, IN ClientLink VARCHAR(500))
BEGIN
    UPDATE Campaign c SET c.ClientLink = ClientLink, c.ModifiedDate = NOW() WHERE c.ID = ID;
END //
CREATE PROCEDURE CampaignPreScreenerUrlSave(IN ID INT, IN PreScreenerUrl VARCHAR(500))
BEGIN
    UPDATE Campaign c SET c.PreScreenerUrl = PreScreenerUrl, c.ModifiedDate = NOW() WHERE c.ID = ID;
END //
CREATE PROCEDURE CampaignPixelCodeSave(IN ID INT, IN PixelCode TEXT)
BEGIN
    UPDATE Campaign c SET c.PixelCode = PixelCode, c.ModifiedDate = NOW() WHERE c.ID = ID;
END //
-- @StatusId left out keeps the stored status; @Result tells whether the campaign was found.
CREATE PROCEDURE CampaignXMLSave(IN ID INT, IN CampaignXML LONGTEXT, OUT Result VARCHAR(8000), IN StatusId INT)
BEGIN
    IF EXISTS (SELECT 1 FROM Campaign c WHERE c.ID = ID) THEN
        UPDATE Campaign c SET c.CampaignXML = CampaignXML, c.StatusId = COALESCE(StatusId, c.StatusId), c.ModifiedDate = NOW() WHERE c.ID = ID;
        SET Result = 'Saved';
    ELSE
        SET Result = 'Campaign not found';
    END IF;
END //
CREATE PROCEDURE CampaignStatusSave(IN ID INT, IN StatusId INT, IN ModifiedBy INT, IN ModifiedDate DATETIME, IN IsPopProfilerEnable BOOLEAN)
BEGIN
    UPDATE Campaign c SET c.StatusId = StatusId, c.ModifiedBy = COALESCE(ModifiedBy, c.ModifiedBy), c.ModifiedDate = ModifiedDate,
        c.IsPopProfilerEnable = COALESCE(IsPopProfilerEnable, c.IsPopProfilerEnable)
    WHERE c.ID = ID;
END //
-- A copy of the campaign and its questionnaire, created by @UserId.
CREATE PROCEDURE CloneCampaign(IN ID INT, IN UserId INT)
BEGIN
    DECLARE newId INT;
    INSERT INTO Campaign (CampaignName, MarketId, VendorId, CampaignTypeId, RecruitmentType, LeadsRequired, Cpa, Loi, Status, StatusId,
        TotalBudget, PreScreener, CampaignDescription, UTMSource, UTMMedium, CampaignXML, CampaignURL, CountryId, CampaignStartDate,
        CampaignEndDate, QualityFollowUp, PreScreenerUrl, SurveyLinkUrl, ClientLink, PixelCode, Points, CampaignThemeId,
        IsPopProfilerEnable, CreatedDate, CreatedBy, IsActive)
    SELECT c.CampaignName, c.MarketId, c.VendorId, c.CampaignTypeId, c.RecruitmentType, c.LeadsRequired, c.Cpa, c.Loi, c.Status, c.StatusId,
        c.TotalBudget, c.PreScreener, c.CampaignDescription, c.UTMSource, c.UTMMedium, c.CampaignXML, c.CampaignURL, c.CountryId,
        c.CampaignStartDate, c.CampaignEndDate, c.QualityFollowUp, c.PreScreenerUrl, c.SurveyLinkUrl, c.ClientLink, c.PixelCode, c.Points,
        c.CampaignThemeId, c.IsPopProfilerEnable, NOW(), UserId, c.IsActive
    FROM Campaign c WHERE c.ID = ID;
    IF ROW_COUNT() > 0 THEN
        SET newId = LAST_INSERT_ID();
        INSERT INTO CampaignQuestionnaire (CampaignId, QuestionId, PageNumber, Sequence, DisplayExpression, CreatedDate, CreatedBy, IsActive)
        SELECT newId, q.QuestionId, q.PageNumber, q.Sequence, q.DisplayExpression, NOW(), UserId, q.IsActive
        FROM CampaignQuestionnaire q WHERE q.CampaignId = ID;
    END IF;
END //

-- Pick lists: @CampaignType is a comma list of campaign type ids.
CREATE PROCEDURE PECampaignIDNameGet(IN CampaignType VARCHAR(100), IN MarketId INT, IN SearchCampaignTerm VARCHAR(250))
BEGIN
    SELECT c.ID, c.CampaignName FROM Campaign c
    WHERE (CampaignType IS NULL OR FIND_IN_SET(c.CampaignTypeId, REPLACE(CampaignType, ' ', '')) > 0)
      AND (MarketId IS NULL OR c.MarketId = MarketId)
      AND (SearchCampaignTerm IS NULL OR c.CampaignName LIKE CONCAT('%', SearchCampaignTerm, '%'))
    ORDER BY c.CampaignName, c.ID;
END //
-- Panel-building campaigns (campaign type 1).
CREATE PROCEDURE CampaignNameIdget()
BEGIN
    SELECT c.ID, c.CampaignName FROM Campaign c WHERE c.CampaignTypeId = 1 ORDER BY c.CampaignName, c.ID;
END //
CREATE PROCEDURE GetCampaignDetails(IN CampaignName VARCHAR(250), IN UtmMedium VARCHAR(250), IN UtmSource VARCHAR(250), IN CampaignId INT)
BEGIN
    SELECT c.* FROM Campaign c
    WHERE (CampaignId IS NULL OR c.ID = CampaignId) AND (CampaignName IS NULL OR c.CampaignName = CampaignName)
      AND (UtmMedium IS NULL OR c.UTMMedium = UtmMedium) AND (UtmSource IS NULL OR c.UTMSource = UtmSource)
    ORDER BY c.ID;
END //
CREATE PROCEDURE CampaignGetByMarketID(IN MarketID INT)
BEGIN
    SELECT c.ID, c.CampaignName FROM Campaign c WHERE c.MarketId = MarketID;
END //

-- Notification address lists: the comma list kept in Settings under PBEmailIDs / PEEmailIDs.
CREATE PROCEDURE PBEmailIDsGet()
BEGIN
    SELECT s.Value FROM Settings s WHERE s.`Key` = 'PBEmailIDs' ORDER BY s.ID DESC LIMIT 1;
END //
CREATE PROCEDURE PEEmailIDsGet()
BEGIN
    SELECT s.Value FROM Settings s WHERE s.`Key` = 'PEEmailIDs' ORDER BY s.ID DESC LIMIT 1;
END //

-- Dashboards: the campaign dashboard's figures over the given join-date range (NULL: unbounded).
CREATE PROCEDURE CampaignDashboardPEGet(IN CampaignId INT, IN StartDate DATETIME, IN EndDate DATETIME)
BEGIN
    CALL CampaignDashboardGet(CampaignId, StartDate, EndDate);
END //
-- A pop-up profiler's panelists joined in the range answer its questionnaire: the features (questions) it has, the
-- answers its panelists gave to them and how many panelists answered them all.
CREATE PROCEDURE CampaignDashboardPEPopupProfilerGet(IN CampaignId INT, IN StartDate DATETIME, IN EndDate DATETIME)
BEGIN
    SELECT c.ID AS CampaignId, c.CampaignName, c.MarketId, c.CampaignTypeId, c.IsPopProfilerEnable,
        COUNT(f.ID) AS NoOfClicks, COUNT(DISTINCT f.PanelistId) AS UniqueClicks, t.TotalFeatures,
        COALESCE(SUM(f.FeaturesFilled), 0) AS FeaturesFilled, COALESCE(SUM(t.TotalFeatures > 0 AND f.FeaturesFilled >= t.TotalFeatures), 0) AS ProfilesCompleted
    FROM Campaign c
    CROSS JOIN (SELECT COUNT(*) AS TotalFeatures FROM CampaignQuestionnaire q WHERE q.CampaignId = CampaignId) t
    LEFT JOIN (SELECT pc.ID, pc.PanelistId, (SELECT COUNT(DISTINCT d.QuestionId) FROM CampaignQuestionnaire q JOIN PanelistProfilingData d
                ON d.QuestionId = q.QuestionId AND d.PanelistId = pc.PanelistId WHERE q.CampaignId = pc.CampaignId) AS FeaturesFilled
        FROM PanelistCampaign pc WHERE pc.CampaignId = CampaignId
            AND (StartDate IS NULL OR pc.CreatedDate >= StartDate) AND (EndDate IS NULL OR pc.CreatedDate <= EndDate)) f ON TRUE
    WHERE c.ID = CampaignId
    GROUP BY c.ID, c.CampaignName, c.MarketId, c.CampaignTypeId, c.IsPopProfilerEnable, t.TotalFeatures;
END //
-- @CampaignTypeId carries a comma list of campaign ids; counts of panelist campaigns in all and since @StartDate.
CREATE PROCEDURE PBHomeDetailsGet(IN CampaignTypeId VARCHAR(4000), IN StatusId SMALLINT, IN StartDate DATETIME)
BEGIN
    SELECT c.ID, c.CampaignName, c.StatusId,
        (SELECT COUNT(*) FROM PanelistCampaign pc WHERE pc.CampaignId = c.ID) AS TotalPanelists,
        (SELECT COUNT(*) FROM PanelistCampaign pc WHERE pc.CampaignId = c.ID AND pc.CreatedDate >= StartDate) AS PanelistsThisMonth
    FROM Campaign c
    WHERE FIND_IN_SET(c.ID, REPLACE(CampaignTypeId, ' ', '')) > 0 AND (StatusId IS NULL OR c.StatusId = StatusId)
    ORDER BY c.ID;
END //
CREATE PROCEDURE getCampaignBudgetUtilisation(IN campaignid INT)
BEGIN
    SELECT c.ID AS CampaignId, c.TotalBudget, s.Completed, s.Completed * c.Cpa AS BudgetUtilisationInMoney,
        s.Completed * c.Cpa * 100 / NULLIF(c.TotalBudget, 0) AS BudgetUtilisationInPercent
    FROM Campaign c
    CROSS JOIN (SELECT COUNT(*) AS Completed FROM PanelistCampaign pc WHERE pc.CampaignId = campaignid AND pc.Status = 'Completed') s
    WHERE c.ID = campaignid;
END //
-- Pop-up profiler campaigns (type 6) of the market whose pop-up is switched on.
CREATE PROCEDURE ActivePopupProfilerGet(IN MarketId INT)
BEGIN
    SELECT c.ID, c.CampaignName, c.CampaignURL FROM Campaign c
    WHERE c.MarketId = MarketId AND c.CampaignTypeId = 6 AND c.IsPopProfilerEnable = 1 AND COALESCE(c.IsActive, 1) = 1
    ORDER BY c.ID;
END //

-- A panelist's campaigns with the features (questions) of each and how many the panelist filled.
CREATE PROCEDURE PECampaignIDNameGetForPanelist(IN PanelistID INT)
BEGIN
    SELECT f.ID, f.CampaignName, f.TotalFeatures, f.FeaturesFilled, f.PanelistCampaignId, f.FeaturesFilled >= f.TotalFeatures AS Flag
    FROM (SELECT c.ID, c.CampaignName, pc.ID AS PanelistCampaignId,
            (SELECT COUNT(*) FROM CampaignQuestionnaire q WHERE q.CampaignId = c.ID) AS TotalFeatures,
            (SELECT COUNT(DISTINCT d.QuestionId) FROM CampaignQuestionnaire q JOIN PanelistProfilingData d ON d.QuestionId = q.QuestionId
             AND d.PanelistId = pc.PanelistId WHERE q.CampaignId = c.ID) AS FeaturesFilled
        FROM PanelistCampaign pc JOIN Campaign c ON c.ID = pc.CampaignId WHERE pc.PanelistId = PanelistID) f
    ORDER BY f.PanelistCampaignId;
END //
CREATE PROCEDURE PECampaignCountGetForPanelist(IN PanelistID INT)
BEGIN
    SELECT COUNT(*) AS CampaignCount FROM PanelistCampaign pc JOIN Campaign c ON c.ID = pc.CampaignId WHERE pc.PanelistId = PanelistID;
END //
-- @LanguageId: the panelist's preferred language.
CREATE PROCEDURE GetCampaignListByPanelist(IN PanelistID INT, OUT LanguageId INT)
BEGIN
    SET LanguageId = (SELECT p.LanguagePreference FROM Panelist p WHERE p.ID = PanelistID);
    CALL PECampaignIDNameGetForPanelist(PanelistID);
END //
CREATE PROCEDURE GetPanelistDashboardProgressBarData(IN PanelistID INT)
BEGIN
    SELECT PanelistID AS ID, COALESCE(SUM(f.TotalFeatures), 0) AS TotalFeatures, COALESCE(SUM(f.FeaturesFilled), 0) AS FeaturesFilled
    FROM (SELECT (SELECT COUNT(*) FROM CampaignQuestionnaire q WHERE q.CampaignId = pc.CampaignId) AS TotalFeatures,
            (SELECT COUNT(DISTINCT d.QuestionId) FROM CampaignQuestionnaire q JOIN PanelistProfilingData d ON d.QuestionId = q.QuestionId
             AND d.PanelistId = pc.PanelistId WHERE q.CampaignId = pc.CampaignId) AS FeaturesFilled
        FROM PanelistCampaign pc WHERE pc.PanelistId = PanelistID) f;
END //
CREATE PROCEDURE PECampaignGetForPanelistCampaignId(IN PanelistCampaignId INT)
BEGIN
    SELECT c.ID, pc.PanelistId, c.CampaignName FROM PanelistCampaign pc JOIN Campaign c ON c.ID = pc.CampaignId WHERE pc.ID = PanelistCampaignId;
END //

-- Survey page load. Modes 0 (new request) and 2 (back from another campaign) log the visit and return its
-- @HistoryId; modes 1 (invitation link) and 3 (retrieving for the mobile link) resolve @PanelistCampaignId into the
-- panelist, campaign, preferred language and the id for the mobile link; mode 1, reached from the invitation mail,
-- also marks that mail opened.
CREATE PROCEDURE SurveyPageLoadMode0(OUT HistoryId INT, IN CampaignId INT, IN PanelistCampaignId INT, IN IPAddress VARCHAR(50))
BEGIN
    INSERT INTO SurveyPageLoadHistory (Mode, CampaignId, PanelistCampaignId, IPAddress, CreatedDate)
    VALUES (0, CampaignId, PanelistCampaignId, IPAddress, NOW());
    SET HistoryId = LAST_INSERT_ID();
END //
CREATE PROCEDURE SurveyPageLoadMode2(OUT HistoryId INT, IN CampaignId INT, IN PanelistCampaignId INT, IN IPAddress VARCHAR(50))
BEGIN
    INSERT INTO SurveyPageLoadHistory (Mode, CampaignId, PanelistCampaignId, IPAddress, CreatedDate)
    VALUES (2, CampaignId, PanelistCampaignId, IPAddress, NOW());
    SET HistoryId = LAST_INSERT_ID();
END //
CREATE PROCEDURE SurveyPageLoadMode1(OUT PanelistId INT, OUT CampaignId INT, OUT LanguageId INT, OUT IdForMobile INT, IN PanelistCampaignId INT)
BEGIN
    UPDATE PanelistCampaign pc SET pc.IsEmailOpened = 1, pc.EmailOpenedDate = COALESCE(pc.EmailOpenedDate, NOW())
    WHERE pc.ID = PanelistCampaignId;
    CALL SurveyPageLoadMode3(PanelistId, CampaignId, LanguageId, IdForMobile, PanelistCampaignId);
END //
CREATE PROCEDURE SurveyPageLoadMode3(OUT PanelistId INT, OUT CampaignId INT, OUT LanguageId INT, OUT IdForMobile INT, IN PanelistCampaignId INT)
BEGIN
    SELECT pc.PanelistId, pc.CampaignId, p.LanguagePreference, pc.ID INTO PanelistId, CampaignId, LanguageId, IdForMobile
    FROM PanelistCampaign pc LEFT JOIN Panelist p ON p.ID = pc.PanelistId WHERE pc.ID = PanelistCampaignId LIMIT 1;
END //

-- Profiler automation (scheduler): every panelist of a market joins that market's active pop-up profiler
-- campaigns (type 6, pop-up switched on) that the panelist is not yet in.
CREATE PROCEDURE ProfilerAutomation()
BEGIN
    INSERT INTO PanelistCampaign (PanelistId, CampaignId, CreatedDate)
    SELECT p.ID, c.ID, NOW() FROM Campaign c JOIN Panelist p ON p.MarketId = c.MarketId
    WHERE c.CampaignTypeId = 6 AND c.IsPopProfilerEnable = 1 AND COALESCE(c.IsActive, 1) = 1
      AND NOT EXISTS (SELECT 1 FROM PanelistCampaign pc WHERE pc.PanelistId = p.ID AND pc.CampaignId = c.ID);
END //
CREATE PROCEDURE ProfilerClickMobileBrowserInfo(IN PanelistCampaignId INT, IN BrowserNameVersion VARCHAR(200), IN BrowserExtraInfo VARCHAR(1000))
BEGIN
    UPDATE PanelistCampaign pc SET pc.BrowserNameVersion = BrowserNameVersion, pc.BrowserExtraInfo = BrowserExtraInfo, pc.ModifiedDate = NOW()
    WHERE pc.ID = PanelistCampaignId;
END //
DELIMITER ;
