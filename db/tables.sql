-- The PMS database on MariaDB: one table per entity or per table a procedure needs.
-- Columns are named as the entity's properties; BaseEntity gives ID and the audit columns.

CREATE TABLE Country (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    CountryName VARCHAR(100),
    CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT, ModifiedBy INT, IsActive BOOLEAN
);
