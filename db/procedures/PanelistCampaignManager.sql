DELIMITER //
CREATE PROCEDURE PanelistCampaignGet(IN ID INT, IN PanelistId INT, IN CampaignId INT)
BEGIN
    SELECT pc.ID, pc.PanelistId, pc.CampaignId, pc.CreatedDate, pc.ModifiedDate, pc.CreatedBy, pc.ModifiedBy, pc.IsActive
    FROM PanelistCampaign pc
    WHERE (ID IS NULL OR pc.ID = ID) AND (PanelistId IS NULL OR pc.PanelistId = PanelistId) AND (CampaignId IS NULL OR pc.CampaignId = CampaignId)
    ORDER BY pc.ID;
END //
CREATE PROCEDURE PanelistCampaignSave(IN ID INT, IN PanelistId INT, IN CampaignId INT, IN CreatedDate DATETIME, IN ModifiedDate DATETIME,
    IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN)
BEGIN
    DECLARE savedId INT DEFAULT ID;
    IF ID IS NULL OR ID = 0 THEN
        INSERT INTO PanelistCampaign (PanelistId, CampaignId, CreatedDate, ModifiedDate, CreatedBy, ModifiedBy, IsActive)
        VALUES (PanelistId, CampaignId, COALESCE(CreatedDate, NOW()), ModifiedDate, CreatedBy, ModifiedBy, COALESCE(IsActive, 1));
        SET savedId = LAST_INSERT_ID();
    ELSE
        UPDATE PanelistCampaign pc SET pc.PanelistId = PanelistId, pc.CampaignId = CampaignId, pc.ModifiedDate = COALESCE(ModifiedDate, NOW()),
            pc.ModifiedBy = ModifiedBy, pc.IsActive = COALESCE(IsActive, pc.IsActive)
        WHERE pc.ID = ID;
    END IF;
    CALL PanelistCampaignGet(savedId, NULL, NULL);
END //
-- Panelists who signed up but have not confirmed (no DOI) yet; @PortalUrl from the setting PortalUrl.
CREATE PROCEDURE spGetDOIReminderMailsData(OUT PortalUrl VARCHAR(400))
BEGIN
    SET PortalUrl = (SELECT s.Value FROM Settings s WHERE s.`Key` = 'PortalUrl' ORDER BY s.ID DESC LIMIT 1);
    SELECT p.ID AS PanelistId, p.FirstName, p.LastName, p.Email, p.MarketId, p.CreatedDate FROM Panelist p
    WHERE COALESCE(p.IsDOI, 0) = 0 AND p.Email IS NOT NULL AND COALESCE(p.IsActive, 1) = 1
    ORDER BY p.ID;
END //
DELIMITER ;
