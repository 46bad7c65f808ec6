DELIMITER //
CREATE PROCEDURE InsertClosure(IN Pid INT, IN Invnum VARCHAR(100), IN InvDate DATETIME, IN Invamt DOUBLE, IN InvCurr VARCHAR(20), IN completes INT,
    IN LOI DOUBLE, IN notes TEXT, IN Tcost DOUBLE, IN TCurr VARCHAR(20), IN Pcost DOUBLE, IN PCurr VARCHAR(20), IN Hcost DOUBLE, IN HCurr VARCHAR(20),
    IN Dcost DOUBLE, IN DCurr VARCHAR(20), IN Ocost DOUBLE, IN OCurr VARCHAR(20), IN created INT, IN cdate DATETIME)
BEGIN
    INSERT INTO ProjectClosure (Pid, Invnum, InvDate, Invamt, InvCurr, Completes, LOI, Notes, Tcost, TCurr, Pcost, PCurr, Hcost, HCurr,
        Dcost, DCurr, Ocost, OCurr, CreatedBy, CreatedDate, IsActive)
    VALUES (Pid, Invnum, InvDate, Invamt, InvCurr, completes, LOI, notes, Tcost, TCurr, Pcost, PCurr, Hcost, HCurr, Dcost, DCurr, Ocost, OCurr, created, cdate, 1);
    SELECT LAST_INSERT_ID();
END //

CREATE PROCEDURE InsertVendorCost(IN PCid INT, IN Pid INT, IN Vid INT, IN CPI DOUBLE, IN CPIcurr VARCHAR(20), IN Completes INT, IN cost DOUBLE,
    IN created INT, IN cdate DATETIME)
BEGIN
    INSERT INTO ProjectVendorCost (PCid, Pid, Vid, CPI, CPIcurr, Completes, Cost, CreatedBy, CreatedDate, IsActive)
    VALUES (PCid, Pid, Vid, CPI, CPIcurr, Completes, cost, created, cdate, 1);
    SELECT LAST_INSERT_ID();
END //

CREATE PROCEDURE GetClosureId(IN Invnumber VARCHAR(100))
BEGIN
    SELECT c.ID FROM ProjectClosure c WHERE c.Invnum = Invnumber ORDER BY c.ID DESC LIMIT 1;
END //

CREATE PROCEDURE SpgetProjectclosuredetails(IN Projectid INT)
BEGIN
    SELECT c.* FROM ProjectClosure c WHERE c.Pid = Projectid ORDER BY c.ID;
END //

CREATE PROCEDURE SpgetVendorcostdetails(IN Projectid INT)
BEGIN
    SELECT v.*, c.Invnum FROM ProjectVendorCost v LEFT JOIN ProjectClosure c ON c.ID = v.PCid WHERE v.Pid = Projectid ORDER BY v.ID;
END //
DELIMITER ;
