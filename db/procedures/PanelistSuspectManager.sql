DELIMITER //
-- Saves the rows whose panelist exists; returns them (table 0) and the rows left out (table 1).
CREATE PROCEDURE PanelistSuspectedListSave(PanelistSuspectedTbl LONGTEXT)
BEGIN
    INSERT INTO PanelistSuspect (PanelistId, Remark, SuspectedBy, CreatedBy, CreatedDate, IsMailSent, IsActive)
    SELECT t.Panelistid, t.remark, t.suspectedBy, t.createdby, COALESCE(t.createdDate, NOW()), 0, 1
    FROM JSON_TABLE(PanelistSuspectedTbl, '$[*]' COLUMNS (Panelistid INT PATH '$.Panelistid', remark VARCHAR(500) PATH '$.remark',
        suspectedBy VARCHAR(200) PATH '$.suspectedBy', createdby INT PATH '$.createdby', createdDate DATETIME PATH '$.createdDate')) t
    WHERE EXISTS (SELECT 1 FROM Panelist p WHERE p.ID = t.Panelistid);
    SELECT t.Panelistid, t.remark FROM JSON_TABLE(PanelistSuspectedTbl, '$[*]' COLUMNS (Panelistid INT PATH '$.Panelistid', remark VARCHAR(500) PATH '$.remark')) t
    WHERE EXISTS (SELECT 1 FROM Panelist p WHERE p.ID = t.Panelistid);
    SELECT t.Panelistid, t.remark FROM JSON_TABLE(PanelistSuspectedTbl, '$[*]' COLUMNS (Panelistid INT PATH '$.Panelistid', remark VARCHAR(500) PATH '$.remark')) t
    WHERE NOT EXISTS (SELECT 1 FROM Panelist p WHERE p.ID = t.Panelistid);
END //

CREATE PROCEDURE SendmailSuspectedPanelist()
BEGIN
    SELECT s.ID, s.PanelistId, p.Email, s.Remark, s.SuspectedBy FROM PanelistSuspect s JOIN Panelist p ON p.ID = s.PanelistId
    WHERE NOT COALESCE(s.IsMailSent, 0) ORDER BY s.ID;
END //

-- IDTable rows carry the suspect row's ID.
CREATE PROCEDURE PanelistSuspectisMaillSentStatusUpdate(IDTable LONGTEXT)
BEGIN
    UPDATE PanelistSuspect s JOIN JSON_TABLE(IDTable, '$[*]' COLUMNS (ID INT PATH '$.ID')) t ON t.ID = s.ID
    SET s.IsMailSent = 1, s.ModifiedDate = NOW();
END //
DELIMITER ;
