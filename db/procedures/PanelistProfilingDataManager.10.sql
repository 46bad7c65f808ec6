DELIMITER //
-- Web API answer save: rows whose PanelistId is 0 belong to PanelistId, or else to the panelist of PanelistCampaignId.
-- Result: that panelist's ID.
CREATE PROCEDURE PanelistProfileDataSaveWebAPI(PanelistId INT, PanelistCampaignId INT, PanelistProfilingData LONGTEXT, OUT Result INT)
BEGIN
    SET Result = COALESCE(NULLIF(PanelistId, 0), (SELECT pc.PanelistId FROM PanelistCampaign pc WHERE pc.ID = PanelistCampaignId));
    CALL PanelistProfilingDataSave(NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, Result, NULL, COALESCE(PanelistProfilingData, '[]'));
END //

-- The registration's answer: the panelist (table 0), then the campaign's follow-up flag, the PanelistCampaign ID,
-- the panelist's language and the app settings of the panelist's country (table 1).
CREATE PROCEDURE RegisteredPanelistGet(PanelistId INT, PanelistCampaignId INT)
BEGIN
    SELECT p.* FROM Panelist p WHERE p.ID = PanelistId;
    SELECT COALESCE(c.QualityFollowUp, 0) AS ISQUALITYFOLLOWUP, pc.ID AS PANELISTCAMPAIGNID, p.LanguagePreference AS LANGUAGEID,
        s.ISDCode, s.CountryCode, s.FBLink, s.TandCLink, s.PPLink, s.MobileNumberMaxLength
    FROM PanelistCampaign pc JOIN Panelist p ON p.ID = pc.PanelistId LEFT JOIN Campaign c ON c.ID = pc.CampaignId
    LEFT JOIN MobileAppSettings s ON s.ID = (SELECT MIN(m.ID) FROM MobileAppSettings m WHERE m.CountryId = p.CountryId)
    WHERE pc.ID = PanelistCampaignId;
END //

CREATE PROCEDURE spWebAPIRegisterPanelist(CampaignId INT, Email VARCHAR(200), FirstName VARCHAR(100), LastName VARCHAR(100), LanguageId INT,
    PanelistProfilingData LONGTEXT)
BEGIN
    CALL PanelistCampaignDataSave(CampaignId, Email, FirstName, LastName, LanguageId, NULL, PanelistProfilingData, @wPanelist, @wPanelistCampaign);
    CALL RegisteredPanelistGet(@wPanelist, @wPanelistCampaign);
END //

-- The newer app registration also sends the mobile number.
CREATE PROCEDURE spWebAPIRegisterPanelist_new(CampaignId INT, Email VARCHAR(200), FirstName VARCHAR(100), LastName VARCHAR(100), LanguageId INT,
    MobileNo VARCHAR(20), PanelistProfilingData LONGTEXT)
BEGIN
    CALL PanelistCampaignDataSave(CampaignId, Email, FirstName, LastName, LanguageId, MobileNo, PanelistProfilingData, @wPanelist, @wPanelistCampaign);
    CALL RegisteredPanelistGet(@wPanelist, @wPanelistCampaign);
END //

-- The car campaign form: registers as above and keeps gender, birth date, city, zip, the car flag and the history ID.
CREATE PROCEDURE spRegisterPanelistregistrationwithcar(FirstName VARCHAR(100), LastName VARCHAR(100), EmailId VARCHAR(200), Gender VARCHAR(20),
    DateOfBirth VARCHAR(30), CampaignId INT, City VARCHAR(100), Zip VARCHAR(20), ishavecar BOOLEAN, Historyid INT)
BEGIN
    CALL PanelistCampaignDataSave(CampaignId, EmailId, FirstName, LastName, NULL, NULL, NULL, @wPanelist, @wPanelistCampaign);
    UPDATE Panelist p SET p.Gender = Gender, p.DateOfBirth = NULLIF(DateOfBirth, ''), p.City = City, p.Zip = Zip, p.IsHaveCar = ishavecar
    WHERE p.ID = @wPanelist;
    UPDATE PanelistCampaign pc SET pc.HistoryId = NULLIF(Historyid, 0) WHERE pc.ID = @wPanelistCampaign;
    CALL RegisteredPanelistGet(@wPanelist, @wPanelistCampaign);
END //

-- The co-registration partner's sub-ID of the panelist.
CREATE PROCEDURE spSubidsave(panelistid INT, subid INT)
BEGIN
    UPDATE Panelist p SET p.SubId = subid, p.ModifiedDate = NOW() WHERE p.ID = panelistid;
END //
DELIMITER ;
