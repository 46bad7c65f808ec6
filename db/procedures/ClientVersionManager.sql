DELIMITER //
-- The client-version page of a bid: the bid with its costing row per market, then its translation,
-- coding and tool costs, its roles and responsibilities, and its documents.
CREATE PROCEDURE spBindClientVersionDetails(IN UniqueId VARCHAR(36), OUT typeofstudy INT)
BEGIN
    DECLARE vBid INT;
    SELECT b.BidID, b.TypeOfStudyID INTO vBid, typeofstudy FROM Bid b WHERE b.UniqueId = UniqueId LIMIT 1;
    SELECT b.BidID AS ID, b.TypeOfStudyID, b.RfpDescription AS RFPDescription, m.MarketName AS Market, s.AudienceSegment AS AudienceorSegment,
        s.IR, s.CompletesRequired, s.Feasibility, s.LOIinminutes, s.CPI, s.TotalCosts, s.FieldTime
    FROM Bid b LEFT JOIN BidStandardTemplate s ON s.BidID = b.BidID LEFT JOIN Market m ON m.ID = s.MarketID
    WHERE b.BidID = vBid ORDER BY s.ID;
    SELECT o.CostID AS costid, o.NumberOfMarkets, o.NumberOfWords, o.CostPerMarket AS TranslationCostPerMarket, o.ToolID AS toolID,
        x.ComplexityName AS Complexity, o.TranslationText, o.NoOfCompletes, o.PerCompleteCost, o.NoOfOpenEnds, o.CostPerCodeOrOpenEnd,
        o.TotalCost, o.FieldTime
    FROM BidOtherCost o LEFT JOIN Complexity x ON x.ID = o.ComplexityID WHERE o.BidID = vBid ORDER BY o.ID;
    SELECT r.RolesAndResponsibilities FROM BidRolesAndResponsibilities br JOIN RolesandResponsibilities r ON r.ID = br.RolesAndResponsibilitiesID
    WHERE br.BidID = vBid ORDER BY br.ID;
    SELECT d.DocumentsLink FROM BidDocumentLibrary bd JOIN DocumentsLibrary d ON d.ID = bd.DocumentsLinkID WHERE bd.BidID = vBid ORDER BY bd.ID;
END //
DELIMITER ;
