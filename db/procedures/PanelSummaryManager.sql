DELIMITER //
-- Per market: its panelists and projects.
CREATE PROCEDURE SurveyPanelSummary()
BEGIN
    SELECT m.ID AS MarketId, m.MarketName AS Market,
        (SELECT COUNT(*) FROM Panelist p WHERE p.MarketId = m.ID) AS PanelistCount,
        (SELECT COUNT(*) FROM Project pr WHERE pr.MarketId = m.ID) AS NumberOfProject,
        (SELECT COUNT(*) FROM Project pr WHERE pr.MarketId = m.ID AND IFNULL(pr.IsActive, 0) = 1) AS NumberOfLiveProject
    FROM Market m ORDER BY m.ID;
END //
-- Per market: its panelists and their campaign (PE) responses.
CREATE PROCEDURE PEPanelSummary()
BEGIN
    SELECT m.ID AS MarketId, m.MarketName AS Market,
        (SELECT COUNT(*) FROM Panelist p WHERE p.MarketId = m.ID) AS PanelistCount,
        (SELECT COUNT(*) FROM PanelistCampaign pc JOIN Panelist p ON p.ID = pc.PanelistId WHERE p.MarketId = m.ID) AS NoOfResponse
    FROM Market m ORDER BY m.ID;
END //
DELIMITER ;
