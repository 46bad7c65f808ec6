DELIMITER //
CREATE PROCEDURE spbindcurrencydropdownlist()
BEGIN
    SELECT c.ID, c.ID AS CurrencyID, c.CurrencyName FROM Currency c ORDER BY c.CurrencyName;
END //
DELIMITER ;
