DELIMITER //
-- Dates arrive as the caller's DateTime.ToString() text: US/invariant forms (with or without AM/PM) or ISO.
CREATE PROCEDURE CampaignDashboardGet(IN CampaignId VARCHAR(20), IN StartDate VARCHAR(50), IN EndDate VARCHAR(50))
BEGIN
    DECLARE fromDate DATETIME DEFAULT CASE WHEN StartDate LIKE '%M' THEN STR_TO_DATE(StartDate, '%m/%d/%Y %h:%i:%s %p')
        WHEN StartDate LIKE '%/%' THEN STR_TO_DATE(StartDate, '%m/%d/%Y %H:%i:%s') ELSE CAST(StartDate AS DATETIME) END;
    DECLARE toDate DATETIME DEFAULT CASE WHEN EndDate LIKE '%M' THEN STR_TO_DATE(EndDate, '%m/%d/%Y %h:%i:%s %p')
        WHEN EndDate LIKE '%/%' THEN STR_TO_DATE(EndDate, '%m/%d/%Y %H:%i:%s') ELSE CAST(EndDate AS DATETIME) END;
    SELECT c.ID AS CampaignId, c.CampaignName, c.MarketId, m.MarketName, c.RecruitmentType, c.CampaignTypeId,
        ELT(c.CampaignTypeId, 'PanelBuilding', 'RiverSamplingInternal', 'RiverSamplingExternal', 'CustomPanels', 'PanelAugmentation', 'PopUpAProfiler') AS CampaignType,
        c.VendorId, v.VendorName, c.LeadsRequired, c.Cpa, c.Loi, c.CreatedDate, c.Status,
        s.SOI, s.DOI, s.TOI, s.Screened, s.NoOfClicks, s.UniqueClicks, s.StartedNotCompleted, s.Completed, s.`Terminated`, s.QoutaFull,
        c.TotalBudget, s.Completed * c.Cpa AS BudgetUtilisationInMoney,
        s.Completed * c.Cpa * 100 / NULLIF(c.TotalBudget, 0) AS BudgetUtilisationInPercent,
        NULL AS CTR, (s.SOI - s.DOI) * 100 / NULLIF(s.SOI, 0) AS SoiDoiDifrencePercentage,
        (s.Completed + s.`Terminated` + s.QoutaFull) * 100 / NULLIF(s.NoOfClicks, 0) AS RR,
        s.Completed * 100 / NULLIF(s.NoOfClicks, 0) AS CR, s.Completed * c.Cpa / NULLIF(s.NoOfClicks, 0) AS EPCA,
        (a.Completed + a.`Terminated` + a.QoutaFull) * 100 / NULLIF(a.NoOfClicks, 0) AS CumulativeRR,
        a.Completed * 100 / NULLIF(a.NoOfClicks, 0) AS CumulativeCR, a.Completed * c.Cpa / NULLIF(a.NoOfClicks, 0) AS CumulativeEPCA,
        a.StartedNotCompleted AS CumulativeStartedNotCompleted, a.Completed AS CumulativeCompleted, a.`Terminated` AS CumulativeTerminated,
        a.QoutaFull AS CumulativeQuotaFull, a.Completed * c.Cpa AS CumulativeTotalBudgetUtilised,
        c.PreScreener, c.CampaignDescription, c.UTMSource, c.UTMMedium
    FROM Campaign c
    LEFT JOIN Market m ON m.ID = c.MarketId
    LEFT JOIN Vendor v ON v.ID = c.VendorId
    CROSS JOIN (SELECT SUM(pc.Status = 'SOI') AS SOI, SUM(pc.Status = 'DOI') AS DOI, SUM(pc.Status = 'TOI') AS TOI,
            SUM(pc.Status = 'Screened') AS Screened, COUNT(pc.ID) AS NoOfClicks, COUNT(DISTINCT pc.PanelistId) AS UniqueClicks,
            SUM(pc.Status = 'Started') AS StartedNotCompleted, SUM(pc.Status = 'Completed') AS Completed,
            SUM(pc.Status = 'Terminated') AS `Terminated`, SUM(pc.Status = 'QuotaFull') AS QoutaFull
        FROM PanelistCampaign pc WHERE pc.CampaignId = CampaignId
            AND (fromDate IS NULL OR pc.CreatedDate >= fromDate) AND (toDate IS NULL OR pc.CreatedDate <= toDate)) s
    CROSS JOIN (SELECT COUNT(pc.ID) AS NoOfClicks, SUM(pc.Status = 'Started') AS StartedNotCompleted, SUM(pc.Status = 'Completed') AS Completed,
            SUM(pc.Status = 'Terminated') AS `Terminated`, SUM(pc.Status = 'QuotaFull') AS QoutaFull
        FROM PanelistCampaign pc WHERE pc.CampaignId = CampaignId) a
    WHERE c.ID = CampaignId;
END //
DELIMITER ;
