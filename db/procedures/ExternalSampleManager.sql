DELIMITER //
-- An external sample is a project sample of its own: a new one (ProjectSampleId 0 or NULL) gets its
-- ProjectSample row first. Returns the project sample's ID.
CREATE PROCEDURE ExternalSampleSave(ExternalVendorId INT, SampleName VARCHAR(200), ExternalVendorCompletesLink VARCHAR(1000),
    ExternalVendorQuotaFullLink VARCHAR(1000), ExternalVendorTerminatesLink VARCHAR(1000), ExternalVendorclientqualityfaillink VARCHAR(1000),
    ExternalVendorpanelduplicatelink VARCHAR(1000), ResponseNeeded VARCHAR(50), StatusId TINYINT, CreatedDate DATETIME, CreatedBy INT,
    ModifiedDate DATETIME, ModifiedBy INT, IsActive BOOLEAN, ProjectId INT, IsReverseSampling BOOLEAN, PartnerUrl VARCHAR(1000),
    ProjectSampleId INT, UniqueidStatic VARCHAR(100), IsRedirectToPartner BOOLEAN, CostPerInterview DECIMAL(18,2))
BEGIN
    DECLARE vSample INT DEFAULT ProjectSampleId;
    IF vSample IS NULL OR vSample = 0 THEN
        INSERT INTO ProjectSample (CreatedDate, CreatedBy, IsActive, ProjectId, SampleName, IsExternal)
        VALUES (COALESCE(CreatedDate, NOW()), CreatedBy, COALESCE(IsActive, 1), ProjectId, SampleName, 1);
        SET vSample = LAST_INSERT_ID();
        INSERT INTO ExternalSample (ProjectSampleId, CreatedDate, CreatedBy, IsActive) VALUES (vSample, COALESCE(CreatedDate, NOW()), CreatedBy, COALESCE(IsActive, 1));
    ELSE
        UPDATE ProjectSample s SET s.SampleName = SampleName, s.ModifiedDate = COALESCE(ModifiedDate, NOW()), s.ModifiedBy = ModifiedBy WHERE s.ID = vSample;
    END IF;
    UPDATE ExternalSample e SET e.ExternalVendorId = ExternalVendorId, e.SampleName = SampleName, e.ExternalVendorCompletesLink = ExternalVendorCompletesLink,
        e.ExternalVendorQuotaFullLink = ExternalVendorQuotaFullLink, e.ExternalVendorTerminatesLink = ExternalVendorTerminatesLink,
        e.clientqualityfail = ExternalVendorclientqualityfaillink, e.panelduplicatelink = ExternalVendorpanelduplicatelink,
        e.ResponseNeeded = ResponseNeeded, e.StatusId = StatusId, e.ModifiedDate = ModifiedDate, e.ModifiedBy = ModifiedBy,
        e.IsActive = COALESCE(IsActive, e.IsActive), e.ProjectId = ProjectId, e.IsReverseSampling = IsReverseSampling, e.PartnerUrl = PartnerUrl,
        e.UniqueidStatic = UniqueidStatic, e.IsRedirectToPartner = IsRedirectToPartner, e.CostPerInterview = CostPerInterview
    WHERE e.ProjectSampleId = vSample;
    SELECT vSample AS ProjectSampleId;
END //

CREATE PROCEDURE ExternalSampleGet(ProjectSampleID INT)
BEGIN
    SELECT e.* FROM ExternalSample e WHERE ProjectSampleID IS NULL OR e.ProjectSampleId = ProjectSampleID ORDER BY e.ID;
END //

CREATE PROCEDURE GetExternalVendorSampleDetails(VendorID INT, ProjectId INT)
BEGIN
    SELECT e.* FROM ExternalSample e WHERE e.ExternalVendorId = VendorID AND e.ProjectId = ProjectId ORDER BY e.ID;
END //
DELIMITER ;
