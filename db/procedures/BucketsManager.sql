DELIMITER //
CREATE PROCEDURE BucketsGet(ID INT, BucketName VARCHAR(200), BucketGroupID INT)
BEGIN
    SELECT b.* FROM Buckets b
    WHERE (ID IS NULL OR b.ID = ID) AND (BucketName IS NULL OR b.BucketName = BucketName) AND (BucketGroupID IS NULL OR b.BucketGroupID = BucketGroupID)
    ORDER BY b.Priority, b.ID;
END //

CREATE PROCEDURE BucketsGetbyBucketGroupID(BucketGroupID INT)
BEGIN
    CALL BucketsGet(NULL, NULL, BucketGroupID);
END //

CREATE PROCEDURE BucketGroupGet()
BEGIN
    SELECT g.* FROM BucketGroup g ORDER BY g.ID;
END //

-- Inserts the rows with ID 0 or NULL and updates the others.
CREATE PROCEDURE BucketsSave(BucketTable LONGTEXT)
BEGIN
    UPDATE Buckets b JOIN JSON_TABLE(BucketTable, '$[*]' COLUMNS(ID INT PATH '$.ID', BucketName VARCHAR(200) PATH '$.BucketName', Criteria TEXT PATH '$.Criteria',
        IsIncluded VARCHAR(10) PATH '$.IsIncluded', IsActive VARCHAR(10) PATH '$.IsActive', Priority SMALLINT PATH '$.Priority',
        ModifiedBy INT PATH '$.ModifiedBy', ModifiedDate DATETIME PATH '$.ModifiedDate')) j ON j.ID = b.ID
    SET b.BucketName = j.BucketName, b.Criteria = j.Criteria, b.IsIncluded = TextBit(j.IsIncluded), b.IsActive = TextBit(j.IsActive), b.Priority = j.Priority,
        b.ModifiedBy = j.ModifiedBy, b.ModifiedDate = COALESCE(j.ModifiedDate, NOW());
    INSERT INTO Buckets (BucketName, Criteria, IsIncluded, IsActive, Priority, CreatedBy, CreatedDate)
    SELECT j.BucketName, j.Criteria, TextBit(j.IsIncluded), COALESCE(TextBit(j.IsActive), 1), j.Priority, j.CreatedBy, COALESCE(j.CreatedDate, NOW())
    FROM JSON_TABLE(BucketTable, '$[*]' COLUMNS(ID INT PATH '$.ID', BucketName VARCHAR(200) PATH '$.BucketName', Criteria TEXT PATH '$.Criteria',
        IsIncluded VARCHAR(10) PATH '$.IsIncluded', IsActive VARCHAR(10) PATH '$.IsActive', Priority SMALLINT PATH '$.Priority',
        CreatedBy INT PATH '$.CreatedBy', CreatedDate DATETIME PATH '$.CreatedDate')) j
    WHERE COALESCE(j.ID, 0) = 0;
END //

CREATE PROCEDURE BucketsNewSave(BucketTable LONGTEXT)
BEGIN
    CALL BucketsSave(BucketTable);
END //
DELIMITER ;
