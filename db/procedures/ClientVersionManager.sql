DELIMITER //
CREATE PROCEDURE spBindClientVersionDetails(IN UniqueId VARCHAR(36), OUT typeofstudy INT)
BEGIN
    SELECT b.TypeOfStudyID INTO typeofstudy FROM Bid b WHERE b.UniqueId = UniqueId LIMIT 1;
    SELECT b.BidID AS ID, b.TypeOfStudyID, b.RfpDescription AS RFPDescription FROM Bid b WHERE b.UniqueId = UniqueId;
END //
DELIMITER ;
