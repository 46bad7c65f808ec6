DELIMITER //
CREATE PROCEDURE API_SaveIntegrationInputInfo(IN InputZipFileName VARCHAR(250), IN ExtractFilePath VARCHAR(500), IN IsProceed BIGINT, IN IsDiscarded BIGINT)
BEGIN
    INSERT INTO Integration_InputInfo (InputZipFileName, ExtractFilePath, IsProceed, IsDiscarded, CreatedDate, IsActive)
    VALUES (InputZipFileName, ExtractFilePath, IFNULL(IsProceed, 0), IFNULL(IsDiscarded, 0), NOW(), 1);
END //
CREATE PROCEDURE API_ApilistGet(IN SampleID VARCHAR(20))
BEGIN
    SELECT a.* FROM Integration_Apilist a WHERE a.SampleID = SampleID AND IFNULL(a.IsActive, 1) = 1 ORDER BY a.ID;
END //
-- Also called by CintManager: created here only if not there already.
CREATE PROCEDURE IF NOT EXISTS API_GetProjectIdByUniqueId(IN UniqueId VARCHAR(50))
BEGIN
    SELECT p.ID FROM Project p WHERE p.UniqueId = UniqueId;
END //
DELIMITER ;
