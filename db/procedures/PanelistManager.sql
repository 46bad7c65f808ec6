DELIMITER //
CREATE PROCEDURE PanelistGet(ID INT, Email VARCHAR(200), Password VARCHAR(200))
BEGIN
    SELECT p.* FROM Panelist p
    WHERE (ID IS NULL OR p.ID = ID) AND (Email IS NULL OR p.Email = Email) AND (Password IS NULL OR p.Password = Password)
    ORDER BY p.ID;
END //

CREATE PROCEDURE PanelistSave(ID INT, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT, ModifiedBy INT, IsActive BOOLEAN,
    ErrorMessage VARCHAR(500), ReasonForUnsubscription VARCHAR(500), Email VARCHAR(200), Password VARCHAR(200), FirstName VARCHAR(100),
    LastName VARCHAR(100), MobileNo VARCHAR(50), IsMobileVerified BOOLEAN, Otp VARCHAR(10), CountryId INT, LanguagePreference INT, IsDOI BOOLEAN,
    Status VARCHAR(50), DateOfLastParticipation DATETIME, LastLoginDate DATETIME, Gender VARCHAR(20), DateOfBirth DATETIME, City VARCHAR(100),
    Zip VARCHAR(20), IsHaveCar BOOLEAN, SubId INT)
BEGIN
    DECLARE vId INT DEFAULT ID;
    IF vId IS NULL OR vId = 0 THEN
        INSERT INTO Panelist (CreatedDate, CreatedBy, IsActive) VALUES (COALESCE(CreatedDate, NOW()), CreatedBy, COALESCE(IsActive, 0));
        SET vId = LAST_INSERT_ID();
    ELSE
        UPDATE Panelist p SET p.ModifiedDate = COALESCE(ModifiedDate, NOW()), p.ModifiedBy = ModifiedBy, p.IsActive = COALESCE(IsActive, p.IsActive)
        WHERE p.ID = vId;
    END IF;
    UPDATE Panelist p SET p.ReasonForUnsubscription = ReasonForUnsubscription, p.Email = Email, p.Password = Password, p.FirstName = FirstName,
        p.LastName = LastName, p.MobileNo = MobileNo, p.IsMobileVerified = IsMobileVerified, p.Otp = Otp, p.CountryId = CountryId,
        p.LanguagePreference = LanguagePreference, p.IsDOI = IsDOI, p.Status = Status, p.DateOfLastParticipation = DateOfLastParticipation,
        p.LastLoginDate = LastLoginDate, p.Gender = Gender, p.DateOfBirth = DateOfBirth, p.City = City, p.Zip = Zip, p.IsHaveCar = IsHaveCar,
        p.SubId = SubId
    WHERE p.ID = vId;
    SELECT p.* FROM Panelist p WHERE p.ID = vId;
END //

CREATE PROCEDURE PanelisChangePassword(Password VARCHAR(200), Id INT)
BEGIN
    UPDATE Panelist p SET p.Password = Password, p.ModifiedDate = NOW() WHERE p.ID = Id;
    SELECT p.ID FROM Panelist p WHERE p.ID = Id;
END //

-- The login check shared by PANELISTVERIFY and the app logins: no match gives no row, an inactive
-- panelist an ErrorMessage row, else a new session (and app device) and the panelist row.
CREATE PROCEDURE PanelistVerifyLogin(EMAIL VARCHAR(200), PASSWORD VARCHAR(200), SESSIONID VARCHAR(100), TwitterId VARCHAR(100), FacebookId VARCHAR(100),
    SocialPlugInUserID VARCHAR(100), DeviceId VARCHAR(200), IP VARCHAR(50), AppDeviceTypeID VARCHAR(10), AppDeviceID VARCHAR(300))
BEGIN
    DECLARE vId INT;
    DECLARE vActive BOOLEAN;
    SELECT p.ID, p.IsActive INTO vId, vActive FROM Panelist p
    WHERE (EMAIL IS NOT NULL AND p.Email = EMAIL AND p.Password = PASSWORD)
       OR (TwitterId IS NOT NULL AND p.TwitterId = TwitterId)
       OR (FacebookId IS NOT NULL AND p.FacebookId = FacebookId)
       OR (SocialPlugInUserID IS NOT NULL AND SocialPlugInUserID IN (p.TwitterId, p.FacebookId))
    ORDER BY p.ID LIMIT 1;
    IF vId IS NULL THEN
        SELECT p.ID, p.Email FROM Panelist p WHERE FALSE;
    ELSEIF NOT COALESCE(vActive, 0) THEN
        SELECT 'Your account is not active.' AS ErrorMessage;
    ELSE
        INSERT INTO PanelistSession (PanelistId, PSessionId, DeviceId, IP, SessionStart, CreatedDate, IsActive)
        VALUES (vId, SESSIONID, DeviceId, IP, NOW(), NOW(), 1);
        CALL PanelistAppDeviceSave(vId, AppDeviceTypeID, AppDeviceID);
        SELECT p.ID, p.Email, p.CreatedDate, p.ModifiedDate, p.CreatedBy, p.ModifiedBy, p.IsActive FROM Panelist p WHERE p.ID = vId;
    END IF;
END //

-- Registers the app device (its notification id) of a panelist, once per id.
CREATE PROCEDURE PanelistAppDeviceSave(vId INT, AppDeviceTypeID VARCHAR(10), AppDeviceID VARCHAR(300))
BEGIN
    IF COALESCE(AppDeviceID, '') <> '' THEN
        DELETE d FROM PanelistTPSAppDeviceIds d WHERE d.PanelistId = vId AND d.AppDeviceID = AppDeviceID;
        INSERT INTO PanelistTPSAppDeviceIds (PanelistId, AppDeviceTypeID, AppDeviceID, CreatedDate, IsActive)
        VALUES (vId, NULLIF(AppDeviceTypeID, ''), AppDeviceID, NOW(), 1);
    END IF;
END //

CREATE PROCEDURE PANELISTVERIFY(EMAIL VARCHAR(200), PASSWORD VARCHAR(200), SESSIONID VARCHAR(100), TwitterId VARCHAR(100), FacebookId VARCHAR(100),
    DeviceId VARCHAR(200), IP VARCHAR(50), AppDeviceTypeID VARCHAR(10), AppDeviceID VARCHAR(300))
BEGIN
    CALL PanelistVerifyLogin(EMAIL, PASSWORD, SESSIONID, TwitterId, FacebookId, NULL, DeviceId, IP, AppDeviceTypeID, AppDeviceID);
END //

-- App settings (table 0) come from the panelist's country; the login result is table 1.
CREATE PROCEDURE PanelistValidateforMobileandDeskTopAPP(EMAIL VARCHAR(200), PASSWORD VARCHAR(200), SESSIONID VARCHAR(100), DeviceId VARCHAR(200),
    AppDeviceTypeID VARCHAR(10), AppDeviceID VARCHAR(300))
BEGIN
    SELECT s.ISDCode, s.CountryCode, s.TandCLink, s.PPLink, s.FBLink, s.MobileNumberMaxLength
    FROM MobileAppSettings s JOIN Panelist p ON p.CountryId = s.CountryId WHERE p.Email = EMAIL ORDER BY s.ID LIMIT 1;
    CALL PanelistVerifyLogin(EMAIL, PASSWORD, SESSIONID, NULL, NULL, NULL, DeviceId, NULL, AppDeviceTypeID, AppDeviceID);
END //

-- Here the login result is table 0 and the app settings table 1.
CREATE PROCEDURE PanelistSocialLoginVerify(EMAIL VARCHAR(200), PASSWORD VARCHAR(200), SESSIONID VARCHAR(100), SocialPlugInUserID VARCHAR(100),
    SocialPlugInId VARCHAR(50), DeviceId VARCHAR(200), AppDeviceTypeID VARCHAR(10), AppDeviceID VARCHAR(300))
BEGIN
    CALL PanelistVerifyLogin(EMAIL, PASSWORD, SESSIONID, NULL, NULL, NULLIF(SocialPlugInUserID, ''), DeviceId, NULL, AppDeviceTypeID, AppDeviceID);
    SELECT s.ISDCode, s.CountryCode, s.TandCLink, s.PPLink, s.FBLink, s.MobileNumberMaxLength
    FROM MobileAppSettings s JOIN Panelist p ON p.CountryId = s.CountryId
    WHERE p.Email = EMAIL OR NULLIF(SocialPlugInUserID, '') IN (p.TwitterId, p.FacebookId) ORDER BY s.ID LIMIT 1;
END //

CREATE PROCEDURE PANELISTACTIVATION(PanelistCampaignID VARCHAR(20), Mode VARCHAR(10), IsDOI VARCHAR(10))
BEGIN
    DECLARE vPanelist INT;
    DECLARE vCampaign INT;
    SELECT pc.PanelistId, pc.CampaignId INTO vPanelist, vCampaign FROM PanelistCampaign pc WHERE pc.ID = PanelistCampaignID;
    UPDATE Panelist p SET p.IsActive = 1, p.IsDOI = (IsDOI IN ('1', 'true', 'True')), p.ModifiedDate = NOW() WHERE p.ID = vPanelist;
    SELECT p.* FROM Panelist p WHERE p.ID = vPanelist;
    SELECT i.ID, i.PanelistId, i.CampaignID, COALESCE(i.Points, 0) AS Points FROM PanelistIncentive i
    WHERE i.PanelistId = vPanelist AND i.CampaignID = vCampaign ORDER BY i.ID LIMIT 1;
END //

-- The child rows ConvertToEntity<Panelist> loads (Panelist.PanelistProfilingData) outside AppendGetSetAfterProcName.
CREATE PROCEDURE GetPanelistProfilingData(PanelistId INT)
BEGIN
    CALL PanelistProfilingDataGet(NULL, PanelistId, NULL);
END //

CREATE PROCEDURE CheckQualityFollowup(PanelistCampaignID INT)
BEGIN
    SELECT p.* FROM PanelistCampaign pc JOIN Panelist p ON p.ID = pc.PanelistId WHERE pc.ID = PanelistCampaignID;
    SELECT i.ID FROM PanelistCampaign pc JOIN PanelistIncentive i ON i.PanelistId = pc.PanelistId AND i.CampaignID = pc.CampaignId
    WHERE pc.ID = PanelistCampaignID ORDER BY i.ID;
END //

CREATE PROCEDURE PanelistUnsubscribeSave(ID INT, ReasonForUnsubscription VARCHAR(500))
BEGIN
    UPDATE Panelist p SET p.IsActive = 0, p.ReasonForUnsubscription = ReasonForUnsubscription, p.ModifiedDate = NOW() WHERE p.ID = ID;
    SELECT p.ID FROM Panelist p WHERE p.ID = ID;
END //

CREATE PROCEDURE PanelistUnsubscribe(ID INT, ReasonForUnsubscription VARCHAR(500), UniqueID VARCHAR(100))
BEGIN
    UPDATE Panelist p SET p.IsActive = 0, p.ReasonForUnsubscription = ReasonForUnsubscription, p.ModifiedDate = NOW()
    WHERE p.ID = ID OR p.ID = (SELECT ps.PanelistId FROM PanelistSurvey ps WHERE ps.UniqueId = UniqueID LIMIT 1);
END //

CREATE PROCEDURE PanelistUnsubscribenew(ID INT, Reason VARCHAR(500))
BEGIN
    UPDATE Panelist p SET p.IsActive = 0, p.ReasonForUnsubscription = Reason, p.ModifiedDate = NOW() WHERE p.ID = ID;
END //

CREATE PROCEDURE PanelistunsubscribeReasonssave(PanelistID INT, ReasonID INT, Reason VARCHAR(500))
BEGIN
    INSERT INTO PanelistUnsubscribeReason (PanelistId, ReasonId, Reason, CreatedDate) VALUES (PanelistID, ReasonID, Reason, NOW());
END //

-- Scheduled runs.
CREATE PROCEDURE SP_UPDATEPANELISTDATA()
BEGIN
    UPDATE Panelist p SET p.LastLoginDate = (SELECT MAX(s.SessionStart) FROM PanelistSession s WHERE s.PanelistId = p.ID)
    WHERE EXISTS (SELECT 1 FROM PanelistSession s WHERE s.PanelistId = p.ID);
END //

CREATE PROCEDURE Dateoflastparticipationupdate()
BEGIN
    UPDATE Panelist p SET p.DateOfLastParticipation =
        (SELECT MAX(COALESCE(ps.ModifiedDate, ps.CreatedDate)) FROM PanelistSurvey ps WHERE ps.PanelistId = p.ID AND ps.PanelistSurveyStatus IS NOT NULL)
    WHERE EXISTS (SELECT 1 FROM PanelistSurvey ps WHERE ps.PanelistId = p.ID AND ps.PanelistSurveyStatus IS NOT NULL);
END //

-- Unscreened data: invitations older than six months that the panelist never started (no status),
-- and the reminders and mails of such panelist/project pairs.
CREATE PROCEDURE panelistsurveydelete_unscreeneddata()
BEGIN
    DELETE ps FROM PanelistSurvey ps WHERE ps.PanelistSurveyStatus IS NULL AND ps.CreatedDate < NOW() - INTERVAL 6 MONTH;
END //

CREATE PROCEDURE panelistsurveyremindersdelete_unscreeneddata()
BEGIN
    DELETE r FROM PanelistSurveyReminder r WHERE r.CreatedDate < NOW() - INTERVAL 6 MONTH
        AND NOT EXISTS (SELECT 1 FROM PanelistSurvey ps WHERE ps.PanelistId = r.PanelistId AND ps.ProjectId = r.ProjectId AND ps.PanelistSurveyStatus IS NOT NULL);
END //

CREATE PROCEDURE ReminderPanelistdelete_unscreeneddata()
BEGIN
    DELETE r FROM ReminderPanelist r WHERE r.CreatedDate < NOW() - INTERVAL 6 MONTH
        AND NOT EXISTS (SELECT 1 FROM PanelistSurvey ps WHERE ps.PanelistId = r.PanelistId AND ps.ProjectId = r.ProjectId AND ps.PanelistSurveyStatus IS NOT NULL);
END //

CREATE PROCEDURE Panelistemailcommuniquedelete_unscreeneddata()
BEGIN
    DELETE e FROM PanelistEmailCommunique e WHERE e.CreatedDate < NOW() - INTERVAL 6 MONTH
        AND NOT EXISTS (SELECT 1 FROM PanelistSurvey ps WHERE ps.PanelistId = e.PanelistId AND ps.ProjectId = e.ProjectId AND ps.PanelistSurveyStatus IS NOT NULL);
END //

-- Surveys: open invitations have no status yet; profile campaigns are open while not all their questions are answered.
CREATE PROCEDURE PanelistAvailableSurveyGet(PanelistID INT)
BEGIN
    SELECT ps.ID, ps.ProjectId, ps.UniqueId, ps.SurveyLink FROM PanelistSurvey ps
    WHERE ps.PanelistId = PanelistID AND ps.PanelistSurveyStatus IS NULL AND COALESCE(ps.IsActive, 1) ORDER BY ps.ID;
END //

CREATE PROCEDURE GetCampaignInfoBypanelist(PanelistID INT)
BEGIN
    SELECT c.ID AS CampaignID, c.CampaignName, c.CampaignURL, pc.ID AS PanelistCampaignId,
        (SELECT COUNT(*) FROM CampaignQuestionnaire q WHERE q.CampaignId = c.ID) AS TotalFeatures,
        (SELECT COUNT(DISTINCT d.QuestionId) FROM CampaignQuestionnaire q JOIN PanelistProfilingData d ON d.QuestionId = q.QuestionId AND d.PanelistId = pc.PanelistId
         WHERE q.CampaignId = c.ID) AS FeaturesFilled,
        CAST('' AS CHAR(10)) AS PercentageOfComplete, CAST(c.Points AS CHAR) AS Incentives,
        CAST(DATEDIFF(c.CampaignEndDate, CURDATE()) AS CHAR) AS NumberOfDaysLeft
    FROM PanelistCampaign pc JOIN Campaign c ON c.ID = pc.CampaignId WHERE pc.PanelistId = PanelistID ORDER BY pc.ID;
END //

CREATE PROCEDURE PanelistAvailableSurveyandProfilerGet(PanelistID INT)
BEGIN
    SELECT ps.ID, ps.SurveyLink FROM PanelistSurvey ps
    WHERE ps.PanelistId = PanelistID AND ps.PanelistSurveyStatus IS NULL AND COALESCE(ps.IsActive, 1) ORDER BY ps.ID;
    SELECT pc.ID, c.CampaignURL AS SurveyLink FROM PanelistCampaign pc JOIN Campaign c ON c.ID = pc.CampaignId
    WHERE pc.PanelistId = PanelistID
      AND (SELECT COUNT(DISTINCT d.QuestionId) FROM CampaignQuestionnaire q JOIN PanelistProfilingData d ON d.QuestionId = q.QuestionId AND d.PanelistId = pc.PanelistId
           WHERE q.CampaignId = c.ID) < (SELECT COUNT(*) FROM CampaignQuestionnaire q WHERE q.CampaignId = c.ID)
    ORDER BY pc.ID;
END //

-- The app's call also registers its notification id (the AppDeviceID that PanelistNotificationIDGet gives).
CREATE PROCEDURE spWebAPIGetPanelistSurvey(PanelistID INT, AppDeviceTypeID VARCHAR(10), NotificationID VARCHAR(300))
BEGIN
    CALL PanelistAppDeviceSave(PanelistID, AppDeviceTypeID, NotificationID);
    CALL PanelistAvailableSurveyGet(PanelistID);
END //

CREATE PROCEDURE InvitePanelistForSurveyGet(PanelistID INT)
BEGIN
    SELECT ps.ID, ps.ProjectId, ps.UniqueId, ps.SurveyLink, ps.PanelistSurveyStatus FROM PanelistSurvey ps WHERE ps.PanelistId = PanelistID ORDER BY ps.ID;
END //

-- TVP rows: PanelistId, Status. The first table sets the status, the Log table records it.
CREATE PROCEDURE PanelistStatusupdate(PanelistStatusTable LONGTEXT, PanelistStatusTableLog LONGTEXT)
BEGIN
    IF PanelistStatusTable IS NOT NULL THEN
        UPDATE Panelist p JOIN JSON_TABLE(PanelistStatusTable, '$[*]' COLUMNS (PanelistId INT PATH '$.PanelistId', Status VARCHAR(50) PATH '$.Status')) t
            ON t.PanelistId = p.ID SET p.Status = t.Status, p.ModifiedDate = NOW();
    END IF;
    IF PanelistStatusTableLog IS NOT NULL THEN
        INSERT INTO PanelistStatusLog (PanelistId, Status, CreatedDate)
        SELECT t.PanelistId, t.Status, NOW() FROM JSON_TABLE(PanelistStatusTableLog, '$[*]' COLUMNS (PanelistId INT PATH '$.PanelistId', Status VARCHAR(50) PATH '$.Status')) t;
    END IF;
    SELECT t.PanelistId, t.Status FROM JSON_TABLE(COALESCE(PanelistStatusTable, PanelistStatusTableLog), '$[*]' COLUMNS (PanelistId INT PATH '$.PanelistId', Status VARCHAR(50) PATH '$.Status')) t;
END //

CREATE PROCEDURE Indiacityname(campaignid INT)
BEGIN
    SELECT ci.ID, ci.CityName FROM City ci JOIN Campaign c ON c.CountryId = ci.CountryId WHERE c.ID = campaignid ORDER BY ci.CityName;
END //

-- Registered already: 1, else 0.
CREATE PROCEDURE PanelistEmailVerify(PanelistEmail VARCHAR(200), OUT EmailStatus INT)
BEGIN
    SET EmailStatus = EXISTS (SELECT 1 FROM Panelist p WHERE p.Email = PanelistEmail);
END //

CREATE PROCEDURE PanelistMobileVerify(PanelistMobile VARCHAR(20), OUT MobileStatus INT)
BEGIN
    SET MobileStatus = EXISTS (SELECT 1 FROM Panelist p WHERE p.MobileNo = PanelistMobile);
END //

CREATE PROCEDURE VerifyMobile(PanelistID INT, MobileNo VARCHAR(20))
BEGIN
    SELECT COUNT(*) FROM Panelist p WHERE p.MobileNo = MobileNo AND p.ID <> PanelistID;
END //

CREATE PROCEDURE GetIDForMobile(PanelistID INT, OUT IsVerified BOOLEAN)
BEGIN
    SET IsVerified = COALESCE((SELECT p.IsMobileVerified FROM Panelist p WHERE p.ID = PanelistID), 0);
    SELECT p.MobileNo FROM Panelist p WHERE p.ID = PanelistID;
END //

CREATE PROCEDURE MobileSave(PanelistID INT, IsVerified BOOLEAN, MobileNo VARCHAR(20))
BEGIN
    UPDATE Panelist p SET p.MobileNo = MobileNo, p.IsMobileVerified = IsVerified, p.ModifiedDate = NOW() WHERE p.ID = PanelistID;
END //

CREATE PROCEDURE MobileSaveforMobileApp(PanelistID INT, IsVerified BOOLEAN, MobileNo VARCHAR(20), OUT ErrorMessage VARCHAR(50))
BEGIN
    IF EXISTS (SELECT 1 FROM Panelist p WHERE p.MobileNo = MobileNo AND p.ID <> PanelistID) THEN
        SET ErrorMessage = 'Mobile number already registered.';
    ELSE
        UPDATE Panelist p SET p.MobileNo = MobileNo, p.IsMobileVerified = IsVerified, p.ModifiedDate = NOW() WHERE p.ID = PanelistID;
        SET ErrorMessage = '';
    END IF;
END //

CREATE PROCEDURE uspsavemoverificationtracking(panelistid INT, codegenrated INT, veryfied INT)
BEGIN
    INSERT INTO MobileVerificationTracking (PanelistId, CodeGenerated, Verified, CreatedDate) VALUES (panelistid, codegenrated, veryfied, NOW());
END //

-- Stores the number unverified with a new 4-digit code (the panelist's Otp) and returns the code.
CREATE PROCEDURE MobileVerification(PanelistId INT, MobileNumber VARCHAR(20), OUT ErrorMessage VARCHAR(250))
BEGIN
    DECLARE vCode VARCHAR(10) DEFAULT LPAD(FLOOR(RAND() * 10000), 4, '0');
    IF NOT EXISTS (SELECT 1 FROM Panelist p WHERE p.ID = PanelistId) THEN
        SET ErrorMessage = 'Unknown panelist.';
        SELECT '' AS Code;
    ELSEIF EXISTS (SELECT 1 FROM Panelist p WHERE p.MobileNo = MobileNumber AND p.ID <> PanelistId) THEN
        SET ErrorMessage = 'Mobile number already registered.';
        SELECT '' AS Code;
    ELSE
        UPDATE Panelist p SET p.MobileNo = MobileNumber, p.IsMobileVerified = 0, p.Otp = vCode, p.ModifiedDate = NOW() WHERE p.ID = PanelistId;
        SET ErrorMessage = '';
        SELECT vCode AS Code;
    END IF;
END //

CREATE PROCEDURE PanelistSessionCheck(PanelistID INT, SessionID VARCHAR(100))
BEGIN
    SELECT EXISTS (SELECT 1 FROM PanelistSession s WHERE s.PanelistId = PanelistID AND s.PSessionId = SessionID AND s.SessionEnd IS NULL) AS IsValid;
END //

CREATE PROCEDURE spgetPanelistbyemail(Email VARCHAR(200))
BEGIN
    SELECT p.ID, p.Email, p.MobileNo, p.IsActive FROM Panelist p WHERE p.Email = Email;
END //

CREATE PROCEDURE sp_VerifyOtp(Email VARCHAR(200), OTP VARCHAR(10))
BEGIN
    SELECT p.ID, p.Email FROM Panelist p WHERE p.Email = Email AND p.Otp = OTP;
END //

CREATE PROCEDURE spGetPanelistsDetailsforIMI(EmailID VARCHAR(200))
BEGIN
    SELECT p.ID, p.Email, p.MobileNo FROM Panelist p WHERE p.Email = EmailID;
END //

CREATE PROCEDURE GetRewardPartnersforMobileApp(PanelistId INT)
BEGIN
    SELECT r.ID, r.PartnerName FROM RewardPartner r JOIN Panelist p ON p.CountryId = r.CountryId
    WHERE p.ID = PanelistId AND COALESCE(r.IsActive, 1) ORDER BY r.ID;
END //

CREATE PROCEDURE getCampaignXml(ID INT)
BEGIN
    SELECT c.CampaignXML FROM Campaign c WHERE c.ID = ID;
END //

CREATE PROCEDURE GetHelpdeskMailForContactUs(PanelistId INT, OUT HelpDeskEmailId VARCHAR(4000), OUT ErrorMessage VARCHAR(4000))
BEGIN
    SET HelpDeskEmailId = (SELECT s.HelpDeskEmailId FROM MobileAppSettings s JOIN Panelist p ON p.CountryId = s.CountryId WHERE p.ID = PanelistId ORDER BY s.ID LIMIT 1);
    SET ErrorMessage = IF(HelpDeskEmailId IS NULL, 'No helpdesk address for this panelist.', '');
    SELECT HelpDeskEmailId AS HelpDeskEmailId;
END //

-- Registered, not yet activated: reminders in the first week, then counted as failed.
CREATE PROCEDURE spGetDOIReminderMails()
BEGIN
    SELECT p.ID, p.Email FROM Panelist p
    WHERE NOT COALESCE(p.IsActive, 0) AND p.ReasonForUnsubscription IS NULL
      AND p.CreatedDate BETWEEN NOW() - INTERVAL 7 DAY AND NOW() - INTERVAL 1 DAY ORDER BY p.ID;
END //

CREATE PROCEDURE spGetSOIFailedMails()
BEGIN
    SELECT p.ID, p.Email FROM Panelist p
    WHERE NOT COALESCE(p.IsActive, 0) AND p.ReasonForUnsubscription IS NULL AND p.CreatedDate < NOW() - INTERVAL 7 DAY ORDER BY p.ID;
END //

-- Uploaded rows (Email, MobileNo) that match a panelist on a selected column (rows of ColumnName).
CREATE PROCEDURE spCompareUploadedData_test(CustomeTable LONGTEXT, SelectedColumn LONGTEXT)
BEGIN
    SELECT u.Email, u.MobileNo, p.ID AS PanelistId
    FROM JSON_TABLE(CustomeTable, '$[*]' COLUMNS (Email VARCHAR(200) PATH '$.Email', MobileNo VARCHAR(20) PATH '$.MobileNo')) u
    JOIN Panelist p ON (JSON_CONTAINS(SelectedColumn, '{"ColumnName": "Email"}') AND p.Email = u.Email)
                    OR (JSON_CONTAINS(SelectedColumn, '{"ColumnName": "MobileNo"}') AND p.MobileNo = u.MobileNo)
    ORDER BY p.ID;
END //

CREATE PROCEDURE spSaveExternalPanelist(tblExternalPanlst LONGTEXT)
BEGIN
    INSERT INTO Panelist (Email, MobileNo, CreatedDate, IsActive)
    SELECT u.Email, u.MobileNo, NOW(), 1
    FROM JSON_TABLE(tblExternalPanlst, '$[*]' COLUMNS (Email VARCHAR(200) PATH '$.Email', MobileNo VARCHAR(20) PATH '$.MobileNo')) u
    WHERE NOT EXISTS (SELECT 1 FROM Panelist p WHERE p.Email = u.Email);
END //

CREATE PROCEDURE spGetSpecialtyandSubSpecialty()
BEGIN
    SELECT s.ID, s.SpecialtyName FROM Specialty s ORDER BY s.ID;
    SELECT ss.ID, ss.SpecialtyId, ss.SubSpecialtyName FROM SubSpecialty ss ORDER BY ss.ID;
END //
DELIMITER ;
