DELIMITER //
CREATE PROCEDURE GetDocumentsLibrary(IN ID INT, IN DocumentsLink VARCHAR(1000))
BEGIN
    SELECT d.* FROM DocumentsLibrary d
    WHERE (ID IS NULL OR d.ID = ID) AND (DocumentsLink IS NULL OR d.DocumentsLink = DocumentsLink) ORDER BY d.ID;
END //
CREATE PROCEDURE SaveDocumentsLibrary(IN ID INT, IN DocumentsLink VARCHAR(1000), IN CreatedDate DATETIME, IN ModifiedDate DATETIME,
                                      IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN)
BEGIN
    DECLARE savedId INT DEFAULT ID;
    IF ID IS NULL OR ID = 0 THEN
        INSERT INTO DocumentsLibrary (DocumentsLink, CreatedDate, ModifiedDate, CreatedBy, ModifiedBy, IsActive)
        VALUES (DocumentsLink, COALESCE(CreatedDate, NOW()), ModifiedDate, CreatedBy, ModifiedBy, IsActive);
        SET savedId = LAST_INSERT_ID();
    ELSE
        UPDATE DocumentsLibrary d SET d.DocumentsLink = DocumentsLink, d.ModifiedDate = COALESCE(ModifiedDate, NOW()),
                                      d.ModifiedBy = ModifiedBy, d.IsActive = IsActive
        WHERE d.ID = ID;
    END IF;
    SELECT d.* FROM DocumentsLibrary d WHERE d.ID = savedId;
END //
DELIMITER ;
