DELIMITER //
CREATE PROCEDURE API_SaveIntegrationInputInfo(IN InputZipFileName VARCHAR(250), IN ExtractFilePath VARCHAR(500), IN IsProceed BIGINT, IN IsDiscarded BIGINT)
BEGIN
    INSERT INTO Integration_InputInfo (InputZipFileName, ExtractFilePath, IsProceed, IsDiscarded, CreatedDate, IsActive)
    VALUES (InputZipFileName, ExtractFilePath, IFNULL(IsProceed, 0), IFNULL(IsDiscarded, 0), NOW(), 1);
END //
CREATE PROCEDURE API_ApilistGet(IN SampleID VARCHAR(20))
BEGIN
    SELECT a.ID, a.SampleID, a.ApiName, a.ApiUrl FROM Integration_Apilist a WHERE a.SampleID = SampleID AND IFNULL(a.IsActive, 1) = 1 ORDER BY a.ID;
END //
-- API_GetProjectIdByUniqueId (also called here) is in CintManager.sql: the survey entry's unique id gives its project.
DELIMITER ;
