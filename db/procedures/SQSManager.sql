DELIMITER //
CREATE PROCEDURE GETSQS()
BEGIN
    SELECT q.ID, q.Name, q.URL, q.ARN, q.Region, q.IsActive FROM SQS q ORDER BY q.ID;
END //

-- Records the message ids that the bounce queue reported (rows of @MessageIdTable carry MessageId).
CREATE PROCEDURE BounceUpdate(IN MessageIdTable LONGTEXT)
BEGIN
    INSERT INTO EmailBounce (MessageId, CreatedDate)
    SELECT j.MessageId, NOW() FROM JSON_TABLE(MessageIdTable, '$[*]' COLUMNS(MessageId VARCHAR(200) PATH '$.MessageId')) j;
END //
DELIMITER ;
