DELIMITER //
CREATE PROCEDURE VendorCount()
BEGIN
    SELECT COUNT(*) AS VendorCount FROM Vendor v WHERE IFNULL(v.IsActive, 1) = 1;
END //
CREATE PROCEDURE GetCountryList()
BEGIN
    SELECT c.ID, c.CountryName FROM Country c ORDER BY c.CountryName;
END //
CREATE PROCEDURE GetStatusforVendor()
BEGIN
    SELECT s.ID, s.StatusName FROM VendorStatus s WHERE IFNULL(s.IsActive, 1) = 1 ORDER BY s.StatusName;
END //
CREATE PROCEDURE GetVendorDetails()
BEGIN
    SELECT v.ID, v.VendorName, v.VenderAdress, v.Tier, v.Vendorstatus, v.Country, v.Audience, v.Methodolgy, v.Remarks
    FROM Vendor v WHERE IFNULL(v.IsActive, 1) = 1 ORDER BY v.VendorName;
END //
CREATE PROCEDURE InsertVendorDetails(IN VendorName VARCHAR(250), IN VenderAdress VARCHAR(500), IN Tier INT, IN Vendorstatus VARCHAR(50),
    IN Country VARCHAR(100), IN Audience VARCHAR(250), IN Methodolgy VARCHAR(250), IN Remarks TEXT, IN E28Path VARCHAR(250),
    IN PanelBookPath VARCHAR(250), IN RateCardPath VARCHAR(250), IN CreatedBy INT, OUT status VARCHAR(250))
BEGIN
    IF EXISTS (SELECT 1 FROM Vendor v WHERE v.VendorName = VendorName AND IFNULL(v.IsActive, 1) = 1) THEN
        SET status = 'Vendor already exists';
    ELSE
        INSERT INTO Vendor (VendorName, VenderAdress, Tier, Vendorstatus, Country, Audience, Methodolgy, Remarks, E28Path, PanelBookPath,
            RateCardPath, CreatedBy, CreatedDate, IsActive)
        VALUES (VendorName, VenderAdress, Tier, Vendorstatus, Country, Audience, Methodolgy, Remarks, E28Path, PanelBookPath,
            RateCardPath, CreatedBy, NOW(), 1);
        SET status = 'Vendor added successfully';
    END IF;
END //
CREATE PROCEDURE UpdateVendor(IN ID INT, IN VendorName VARCHAR(250), IN VenderAdress VARCHAR(500), IN Tier INT, IN Vendorstatus VARCHAR(50),
    IN Country VARCHAR(100), IN Audience VARCHAR(250), IN Methodolgy VARCHAR(250), IN Remarks TEXT, IN ModifiedBy INT, OUT status VARCHAR(250))
BEGIN
    UPDATE Vendor v SET v.VendorName = VendorName, v.VenderAdress = VenderAdress, v.Tier = Tier, v.Vendorstatus = Vendorstatus,
        v.Country = Country, v.Audience = Audience, v.Methodolgy = Methodolgy, v.Remarks = Remarks, v.ModifiedBy = ModifiedBy, v.ModifiedDate = NOW()
    WHERE v.ID = ID;
    SET status = IF(ROW_COUNT() > 0, 'Vendor updated successfully', 'Vendor not found');
END //
CREATE PROCEDURE UpdateVendorDetails(IN ID INT, IN VendorName VARCHAR(250), IN VenderAdress VARCHAR(500), IN Tier INT, IN Vendorstatus VARCHAR(50),
    IN Country VARCHAR(100), IN Audience VARCHAR(250), IN Methodolgy VARCHAR(250), IN Remarks TEXT, IN E28Path VARCHAR(250),
    IN PanelBookPath VARCHAR(250), IN RateCardPath VARCHAR(250), IN ModifiedBy INT, OUT status VARCHAR(250))
BEGIN
    UPDATE Vendor v SET v.VendorName = VendorName, v.VenderAdress = VenderAdress, v.Tier = Tier, v.Vendorstatus = Vendorstatus,
        v.Country = Country, v.Audience = Audience, v.Methodolgy = Methodolgy, v.Remarks = Remarks, v.E28Path = E28Path,
        v.PanelBookPath = PanelBookPath, v.RateCardPath = RateCardPath, v.ModifiedBy = ModifiedBy, v.ModifiedDate = NOW()
    WHERE v.ID = ID;
    SET status = IF(ROW_COUNT() > 0, 'Vendor updated successfully', 'Vendor not found');
END //
CREATE PROCEDURE DeleteVendorDetails(IN ID INT, IN UserID INT, OUT status VARCHAR(250))
BEGIN
    UPDATE Vendor v SET v.IsActive = 0, v.ModifiedBy = UserID, v.ModifiedDate = NOW() WHERE v.ID = ID;
    SET status = IF(ROW_COUNT() > 0, 'Vendor deleted successfully', 'Vendor not found');
END //
CREATE PROCEDURE SearchBasedonName(IN VendorName VARCHAR(250))
BEGIN
    SELECT v.ID, v.VendorName, v.Country, v.Tier, v.Vendorstatus FROM Vendor v
    WHERE IFNULL(v.IsActive, 1) = 1 AND v.VendorName LIKE CONCAT('%', VendorName, '%') ORDER BY v.VendorName;
END //
CREATE PROCEDURE SearchBasedonCountry(IN Country VARCHAR(100))
BEGIN
    SELECT v.ID, v.VendorName, v.Country, v.Tier, v.Vendorstatus FROM Vendor v
    WHERE IFNULL(v.IsActive, 1) = 1 AND v.Country = Country ORDER BY v.VendorName;
END //
CREATE PROCEDURE SearchVendorDetails(IN VendorName VARCHAR(250), IN Country VARCHAR(100))
BEGIN
    SELECT v.ID, v.VendorName, v.Country, v.Tier, v.Vendorstatus FROM Vendor v
    WHERE IFNULL(v.IsActive, 1) = 1 AND v.VendorName LIKE CONCAT('%', VendorName, '%') AND v.Country = Country ORDER BY v.VendorName;
END //
CREATE PROCEDURE GetDataonEdit(IN ID INT)
BEGIN
    SELECT v.ID, v.VendorName, v.VenderAdress, v.Tier, v.Vendorstatus, v.Country, v.Audience, v.Methodolgy, v.Remarks FROM Vendor v WHERE v.ID = ID;
END //
CREATE PROCEDURE GetDataonEditlink(IN ID INT)
BEGIN
    SELECT v.ID, v.E28Path, v.PanelBookPath, v.RateCardPath FROM Vendor v WHERE v.ID = ID;
END //
CREATE PROCEDURE GetFilepath(IN ID INT, OUT status VARCHAR(250))
BEGIN
    SELECT v.PanelBookPath INTO status FROM Vendor v WHERE v.ID = ID;
END //
CREATE PROCEDURE GetRatepath(IN ID INT, OUT status VARCHAR(250))
BEGIN
    SELECT v.RateCardPath INTO status FROM Vendor v WHERE v.ID = ID;
END //
CREATE PROCEDURE GetEpath(IN ID INT, OUT status VARCHAR(250))
BEGIN
    SELECT v.E28Path INTO status FROM Vendor v WHERE v.ID = ID;
END //
CREATE PROCEDURE InsertRating(IN ProjectId INT, IN VendorId INT, IN Feasibility DECIMAL(18,2), IN PriceCompetiveness DECIMAL(18,2),
    IN QualityOfSamples DECIMAL(18,2), IN Delivery DECIMAL(18,2), IN PositiveComments TEXT, IN NegativeComments TEXT, IN Rating DECIMAL(18,2),
    IN CreatedBy INT, OUT status VARCHAR(250))
BEGIN
    IF EXISTS (SELECT 1 FROM VendorRating r WHERE r.ProjectId = ProjectId AND r.VendorId = VendorId) THEN
        SET status = 'Rating already exists';
    ELSE
        INSERT INTO VendorRating (ProjectId, VendorId, Feasibility, PriceCompetiveness, QualityOfSamples, Delivery, PositiveComments,
            NegativeComments, Rating, CreatedBy, CreatedDate, IsActive)
        VALUES (ProjectId, VendorId, Feasibility, PriceCompetiveness, QualityOfSamples, Delivery, PositiveComments, NegativeComments,
            Rating, CreatedBy, NOW(), 1);
        SET status = 'Rating added successfully';
    END IF;
END //
CREATE PROCEDURE CheckForRatings(IN ProjectId INT, IN VendorId INT)
BEGIN
    SELECT r.* FROM VendorRating r WHERE r.ProjectId = ProjectId AND r.VendorId = VendorId;
END //
CREATE PROCEDURE GetdetailedRatinglist(IN VendorID INT)
BEGIN
    SELECT r.ID, r.ProjectId, r.Feasibility, r.PriceCompetiveness, r.QualityOfSamples, r.Delivery, r.PositiveComments, r.NegativeComments,
        r.Rating, r.CreatedBy, r.CreatedDate
    FROM VendorRating r WHERE r.VendorId = VendorID ORDER BY r.CreatedDate DESC, r.ID DESC;
END //
CREATE PROCEDURE GetInfoText(IN VendorID VARCHAR(20))
BEGIN
    SELECT v.VendorName, COUNT(r.ID) AS NoOfRatings, AVG(r.Rating) AS AverageRating
    FROM Vendor v LEFT JOIN VendorRating r ON r.VendorId = v.ID WHERE v.ID = VendorID GROUP BY v.ID, v.VendorName;
END //
CREATE PROCEDURE GetVendorFromProject(IN ProjectID INT)
BEGIN
    SELECT v.ID, v.VendorName FROM ProjectVendor pv JOIN Vendor v ON v.ID = pv.VendorId WHERE pv.ProjectId = ProjectID ORDER BY v.VendorName;
END //
DELIMITER ;
