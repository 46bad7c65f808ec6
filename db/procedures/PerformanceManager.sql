DELIMITER //
-- Fragmentation report: one row per index of this database, its table's free space as a share of its size.
CREATE PROCEDURE Reindexingcalculation()
BEGIN
    SELECT s.TABLE_NAME AS TableName, s.INDEX_NAME AS IndexName,
           ROUND(100 * t.DATA_FREE / NULLIF(t.DATA_LENGTH + t.INDEX_LENGTH + t.DATA_FREE, 0), 2) AS Fragmentation
    FROM information_schema.STATISTICS s
    JOIN information_schema.TABLES t ON t.TABLE_SCHEMA = s.TABLE_SCHEMA AND t.TABLE_NAME = s.TABLE_NAME
    WHERE s.TABLE_SCHEMA = DATABASE() AND s.SEQ_IN_INDEX = 1
    ORDER BY Fragmentation DESC, s.TABLE_NAME, s.INDEX_NAME;
END //
-- Rebuilds the table of a known index (MariaDB rebuilds a table's indexes together).
CREATE PROCEDURE Autoreindexing(IN Tablename VARCHAR(128), IN `Index` VARCHAR(128))
BEGIN
    IF NOT EXISTS (SELECT 1 FROM information_schema.STATISTICS s
                   WHERE s.TABLE_SCHEMA = DATABASE() AND s.TABLE_NAME = Tablename AND s.INDEX_NAME = `Index`) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown table or index';
    END IF;
    EXECUTE IMMEDIATE CONCAT('OPTIMIZE TABLE `', REPLACE(Tablename, '`', '``'), '`');
END //
DELIMITER ;
