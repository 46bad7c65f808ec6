-- The procedure TrackRequest.cs reaches through SendOutPECampaignManager.IsEmailOpenedUpdatePE (issue 15): the open
-- of a send-out mail, seen through its tracking image. IF NOT EXISTS: the send-out manager's own file may define it too.
DELIMITER //

CREATE PROCEDURE IF NOT EXISTS IsEmailOpenedUpdatePE(IN PanelistCampaignID INT)
BEGIN
    UPDATE PanelistCampaign pc SET pc.IsEmailOpened = 1, pc.EmailOpenedDate = NOW() WHERE pc.ID = PanelistCampaignID;
END //

DELIMITER ;
