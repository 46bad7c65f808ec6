DELIMITER //
CREATE PROCEDURE EmailSenderGet(IN ID INT, IN SenderName VARCHAR(200), IN SenderEmail VARCHAR(200))
BEGIN
    SELECT s.ID, s.UserName, s.SenderName, s.SenderEmail, s.Password, s.Host, IFNULL(s.Port, 0) AS Port,
        IFNULL(s.EnableSSL, 0) AS EnableSSL, IFNULL(s.UseDefaultCredentials, 0) AS UseDefaultCredentials,
        s.CreatedDate, s.ModifiedDate, s.CreatedBy, s.ModifiedBy, s.IsActive
    FROM EmailSender s
    WHERE (ID IS NULL OR s.ID = ID) AND (SenderName IS NULL OR s.SenderName = SenderName) AND (SenderEmail IS NULL OR s.SenderEmail = SenderEmail)
    ORDER BY s.ID;
END //
DELIMITER ;
