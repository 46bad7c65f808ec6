-- The PMS database on MariaDB: one table per entity or per table a procedure needs.
-- Columns are named as the entity's properties; BaseEntity gives ID and the audit columns.

CREATE TABLE IF NOT EXISTS Country (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT, ModifiedBy INT, IsActive BOOLEAN
);
ALTER TABLE Country ADD COLUMN IF NOT EXISTS CountryName VARCHAR(100);
