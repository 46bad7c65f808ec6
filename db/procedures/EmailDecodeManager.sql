DELIMITER //
CREATE PROCEDURE sp_SaveDecodedMail(IN Email VARCHAR(200), IN EncodedMail LONGTEXT, IN ThirtyDaysRetention BOOLEAN, IN sixtyDaysRetention BOOLEAN,
    IN ninetyDaysRetention BOOLEAN)
BEGIN
    INSERT INTO EmailDecode (Email, EncodedMail, ThirtyDaysRetention, SixtyDaysRetention, NinetyDaysRetention, CreatedDate, IsActive)
    VALUES (Email, EncodedMail, ThirtyDaysRetention, sixtyDaysRetention, ninetyDaysRetention, NOW(), 1);
END //
DELIMITER ;
