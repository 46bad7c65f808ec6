-- Procedures of EmailTemplateManager. Templates live in EmailTemplate; Category and
-- Market are the filters the code sends, CampaignId links a template to a campaign.
DELIMITER //
CREATE PROCEDURE EmailTemplateGet(IN ID INT, IN Category VARCHAR(100), IN Market INT, IN TemplateName VARCHAR(200))
BEGIN
    SELECT t.* FROM EmailTemplate t
    WHERE (ID IS NULL OR t.ID = ID) AND (Category IS NULL OR t.Category = Category) AND (Market IS NULL OR t.Market = Market)
      AND (TemplateName IS NULL OR t.TemplateName = TemplateName)
    ORDER BY t.ID;
END //
CREATE PROCEDURE EmailTemplateSave(IN ID INT, IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN,
    IN Content TEXT, IN Sender VARCHAR(200), IN Subject VARCHAR(500), IN TemplateName VARCHAR(200), IN TextContent TEXT,
    IN Category VARCHAR(100), IN Market INT, IN CampaignId INT)
BEGIN
    IF IFNULL(ID, 0) = 0 THEN
        INSERT INTO EmailTemplate (CreatedDate, ModifiedDate, CreatedBy, ModifiedBy, IsActive, Content, Sender, Subject, TemplateName, TextContent,
            Category, Market, CampaignId)
        VALUES (CreatedDate, ModifiedDate, CreatedBy, ModifiedBy, IsActive, Content, Sender, Subject, TemplateName, TextContent,
            Category, Market, CampaignId);
        SET ID = LAST_INSERT_ID();
    ELSE
        UPDATE EmailTemplate t SET t.ModifiedDate = ModifiedDate, t.ModifiedBy = ModifiedBy, t.IsActive = IsActive, t.Content = Content,
            t.Sender = Sender, t.Subject = Subject, t.TemplateName = TemplateName, t.TextContent = TextContent,
            t.Category = Category, t.Market = Market, t.CampaignId = CampaignId
        WHERE t.ID = ID;
    END IF;
    SELECT t.* FROM EmailTemplate t WHERE t.ID = ID;
END //
CREATE PROCEDURE EmailTemplateDelete(IN ID INT)
BEGIN
    DELETE t FROM EmailTemplate t WHERE t.ID = ID;
END //
CREATE PROCEDURE EmailtemplateBySampleget(IN ProjectId INT, IN SampleId INT)
BEGIN
    SELECT t.* FROM EmailTemplate t JOIN SampleEmailTemplate st ON st.TemplateId = t.ID
    WHERE st.SampleId = SampleId ORDER BY t.ID;
END //
CREATE PROCEDURE EmailtemplateByCampaignget(IN CampaignId INT)
BEGIN
    SELECT t.* FROM EmailTemplate t WHERE t.CampaignId = CampaignId ORDER BY t.ID;
END //
CREATE PROCEDURE EmailTemplateGetMarketwise(IN Category VARCHAR(100), IN Marketid INT)
BEGIN
    SELECT t.* FROM EmailTemplate t
    WHERE t.Category = Category AND (IFNULL(Marketid, 0) = 0 OR t.Market = Marketid) ORDER BY t.ID;
END //
CREATE PROCEDURE GetEmailTemplateForRedemption(IN Category VARCHAR(100), IN Market INT)
BEGIN
    SELECT t.* FROM EmailTemplate t
    WHERE t.Category = IFNULL(Category, 'Redemption') AND (Market IS NULL OR t.Market = Market) ORDER BY t.ID;
END //
CREATE PROCEDURE GetEmailTemplateForPoints_Expirynew(IN MarketId INT)
BEGIN
    SELECT t.* FROM EmailTemplate t WHERE t.Category = 'PointsExpiry' AND t.Market = MarketId ORDER BY t.ID;
END //
CREATE PROCEDURE GetEmailTemplateForPoints_Expiry(IN `Key` VARCHAR(200))
BEGIN
    SELECT t.* FROM EmailTemplate t WHERE t.TemplateName = `Key` ORDER BY t.ID;
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpiryIndia(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpiryArgentina(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpiryBrazil(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpiryChina(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpiryIndonesia(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpiryMexico(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpiryPH(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpiryPL(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpiryRussia(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpirySK(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpirySA(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpiryTA(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpiryTR(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpiryCO(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpiryCL(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpiryTH(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpiryNG(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpirySG(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpiryAU(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE GetEmailTemplateForPoints_ExpiryNZ(IN `Key` VARCHAR(200))
BEGIN
    CALL GetEmailTemplateForPoints_Expiry(`Key`);
END //
CREATE PROCEDURE EmailTemplateCategoryGet()
BEGIN
    SELECT c.ID, c.Category FROM EmailTemplateCategory c ORDER BY c.Category;
END //
CREATE PROCEDURE EmailTemplateCategorySave(IN ID INT, IN Category VARCHAR(100))
BEGIN
    IF IFNULL(ID, 0) = 0 THEN
        INSERT INTO EmailTemplateCategory (Category, CreatedDate, IsActive) VALUES (Category, NOW(), 1);
        SET ID = LAST_INSERT_ID();
    ELSE
        UPDATE EmailTemplateCategory c SET c.Category = Category, c.ModifiedDate = NOW() WHERE c.ID = ID;
        IF ROW_COUNT() = 0 THEN SET ID = 0; END IF;
    END IF;
    SELECT ID;
END //
CREATE PROCEDURE EmailTemplateCategoryDelete(IN ID INT)
BEGIN
    DELETE c FROM EmailTemplateCategory c WHERE c.ID = ID;
END //
CREATE PROCEDURE GetPortalName()
BEGIN
    SELECT p.ID, p.PortalName FROM Portal p ORDER BY p.PortalName;
END //
CREATE PROCEDURE SampleEmailTemplateSave(IN SampleId INT, IN TemplateId INT)
BEGIN
    INSERT INTO SampleEmailTemplate (SampleId, TemplateId, CreatedDate, IsActive) VALUES (SampleId, TemplateId, NOW(), 1);
    SELECT LAST_INSERT_ID();
END //
CREATE PROCEDURE EmailTemplateSampleGet(IN Sampleid INT)
BEGIN
    SELECT st.ID, st.SampleId, st.TemplateId, t.TemplateName FROM SampleEmailTemplate st JOIN EmailTemplate t ON t.ID = st.TemplateId
    WHERE st.SampleId = Sampleid ORDER BY st.ID;
END //
-- Mails already sent: e-mail rows that SampleStatusUpdate marked sent.
CREATE PROCEDURE Sp_SentMailsForSampleGet(IN sampleid INT)
BEGIN
    SELECT e.ID, e.Name, e.Subject, e.TemplateId, e.ModifiedDate FROM Emails e WHERE e.SampleId = sampleid AND e.IsSent = 1 ORDER BY e.ID;
END //
CREATE PROCEDURE Sp_SentMailsForCampaignGet(IN CampaignID INT)
BEGIN
    SELECT e.ID, e.Name, e.Subject, e.TemplateId, e.ModifiedDate FROM Emails e WHERE e.CampaignId = CampaignID AND e.IsSent = 1 ORDER BY e.ID;
END //
DELIMITER ;
