DELIMITER //
CREATE PROCEDURE ClientGet(IN ID INT, IN MarketId INT, IN ClientName VARCHAR(250), IN IsActive BOOLEAN)
BEGIN
    SELECT c.* FROM Client c
    WHERE (ID IS NULL OR c.ID = ID) AND (MarketId IS NULL OR c.MarketId = MarketId)
      AND (ClientName IS NULL OR c.ClientName = ClientName) AND (IsActive IS NULL OR c.IsActive = IsActive)
    ORDER BY c.ClientName;
END //
CREATE PROCEDURE ClientSave(IN ID INT, IN ClientName VARCHAR(250), IN MarketId INT, IN CreatedDate DATETIME, IN ModifiedDate DATETIME,
    IN CreatedBy INT, IN ModifiedBy INT, IN IsActive BOOLEAN)
BEGIN
    DECLARE newId INT DEFAULT ID;
    IF IFNULL(ID, 0) = 0 THEN
        INSERT INTO Client (ClientName, MarketId, CreatedDate, CreatedBy, IsActive)
        VALUES (ClientName, MarketId, IFNULL(CreatedDate, NOW()), CreatedBy, IFNULL(IsActive, 1));
        SET newId = LAST_INSERT_ID();
    ELSE
        UPDATE Client c SET c.ClientName = ClientName, c.MarketId = MarketId, c.ModifiedDate = IFNULL(ModifiedDate, NOW()),
            c.ModifiedBy = ModifiedBy, c.IsActive = IFNULL(IsActive, c.IsActive) WHERE c.ID = ID;
    END IF;
    SELECT c.* FROM Client c WHERE c.ID = newId;
END //
CREATE PROCEDURE ClientIDNameGet()
BEGIN
    SELECT c.ID, c.ClientName FROM Client c WHERE IFNULL(c.IsActive, 1) = 1 ORDER BY c.ClientName;
END //
CREATE PROCEDURE ClientGetSeedValues(IN MarketId INT)
BEGIN
    SELECT c.ID, c.ClientName FROM Client c WHERE c.MarketId = MarketId AND IFNULL(c.IsActive, 1) = 1 ORDER BY c.ClientName;
END //
CREATE PROCEDURE ClientGetNew()
BEGIN
    SELECT c.ID, c.ClientName, c.MarketId, m.MarketName, c.IsActive FROM Client c LEFT JOIN Market m ON m.ID = c.MarketId ORDER BY c.ClientName;
END //
-- 1 when the client was there and is deleted, else 0.
CREATE PROCEDURE ClientDelete(IN ID INT)
BEGIN
    DELETE c FROM Client c WHERE c.ID = ID;
    SELECT ROW_COUNT() AS Flag;
END //
DELIMITER ;
